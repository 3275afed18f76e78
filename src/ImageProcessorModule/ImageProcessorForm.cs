/*
 * Dialog for choosing the color mode. The list shows ColorMode names looked up through the
 * resources, is disabled in locked mode, takes the stored mode when the form loads, and saves the
 * choice on close only after OK and outside locked mode.
 */
using System.Windows.Forms;
using Mars.inPhoto.Core.Options;
using Mars.inPhoto.Core.Properties;
using Mars.inPhoto.Core.UI;

namespace ImageProcessorModule
{
	public class ImageProcessorForm : Form
	{
		private readonly ComboBox colorMode = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };

		public ImageProcessorForm()
		{
			Text = Resources.Main_ProcessingSettings.TrimEnd('.');
			colorMode.DisplayMember = "Description";
			colorMode.ValueMember = "EnumParameter";
			colorMode.DataSource = EnumList<ColorMode>.GetEnumItemList(Resources.ResourceManager);
			colorMode.Enabled = !ImageProcessor.LockedMode;
			Controls.Add(colorMode);
			// Docked controls added later sit above earlier ones, so the label ends up over the
			// list.
			Controls.Add(new Label { Text = Resources.Processing_ColorMode, Dock = DockStyle.Top });
			DialogButtons.Add(this);
			Load += (s, e) => colorMode.SelectedValue = Settings.Default.ColorMode;
			FormClosed += (s, e) => Store();
		}

		private void Store()
		{
			if (DialogResult == DialogResult.OK && !ImageProcessor.LockedMode)
			{
				Settings.Default.ColorMode = (ColorMode)colorMode.SelectedValue;
				Settings.Default.Save();
			}
		}
	}
}
