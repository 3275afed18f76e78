/*
 * Optional color processing of captures. Configure opens the settings form on its own STA thread,
 * or activates it if it is already open, and Apply converts a bitmap in place to grayscale or
 * black and white according to the ColorMode setting.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading;
using System.Windows.Forms;
using Mars.inPhoto.Core.Concurrency;
using Mars.inPhoto.Core.Properties;

namespace ImageProcessorModule
{
	public enum ColorMode
	{
		[Description("ColorMode_Color")]
		Color,
		[Description("ColorMode_Grayscale")]
		Grayscale,
		[Description("ColorMode_BlackWhite")]
		BlackWhite
	}

	public static class ImageProcessor
	{
		public static bool LockedMode { get; set; }

		public static void Configure()
		{
			ImageProcessorForm openForm = Application.OpenForms.OfType<ImageProcessorForm>().SingleOrDefault();
			if (openForm != null)
			{
				// The form lives on another thread, so activation is scheduled onto that thread.
				new ControlScheduler(openForm).Schedule(openForm.Activate);
				return;
			}
			var thread = new Thread(() =>
			{
				using (var form = new ImageProcessorForm())
				{
					form.ShowDialog();
				}
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
		}

		public static void Apply(Bitmap picture)
		{
			ColorMode mode = Settings.Default.ColorMode;
			if (mode == ColorMode.Color)
			{
				return;
			}
			for (int y = 0; y < picture.Height; y++)
			{
				for (int x = 0; x < picture.Width; x++)
				{
					Color c = picture.GetPixel(x, y);
					// Integer luma with weights of 299, 587 and 114 per thousand; pure red gives
					// 255*299/1000 = 76, which black and white mode turns into 0. Alpha is kept.
					int level = (c.R * 299 + c.G * 587 + c.B * 114) / 1000;
					if (mode == ColorMode.BlackWhite)
					{
						level = level < 128 ? 0 : 255;
					}
					picture.SetPixel(x, y, Color.FromArgb(c.A, level, level, level));
				}
			}
		}
	}
}
