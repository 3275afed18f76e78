/*
 * Hands captures to a slave adapter: the bitmap is written as a BMP to a temp file named after the
 * adapter, then the adapter is notified. The TWAIN and WIA variants bind to the adapters'
 * singletons.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Mars.inPhoto.Core.Messaging.SlaveMode;

namespace Mars.inPhoto.Core.CaptureDestinations
{
	public abstract class SlaveCaptureDestination : ICaptureDestination
	{
		private readonly ISlaveAdapter adapter;

		protected SlaveCaptureDestination(ISlaveAdapter adapter)
		{
			this.adapter = adapter;
		}

		/// <summary>
		/// The path depends only on the adapter name, so every capture for one adapter reuses it.
		/// </summary>
		public static string PicturePath(ISlaveAdapter adapter)
		{
			return Path.Combine(Path.GetTempPath(), adapter.Name + ".bmp");
		}

		public CaptureResult Save(Bitmap picture)
		{
			picture.Save(PicturePath(adapter), ImageFormat.Bmp);
			adapter.NotifyTransfer();
			return CaptureResult.Success;
		}
	}

	class TwainCaptureDestination : SlaveCaptureDestination
	{
		public TwainCaptureDestination() : base(TwainMessenger.Instance)
		{
		}
	}

	class WiaCaptureDestination : SlaveCaptureDestination
	{
		public WiaCaptureDestination() : base(WiaMessenger.Instance)
		{
		}
	}
}
