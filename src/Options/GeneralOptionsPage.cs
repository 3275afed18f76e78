/*
 * Options tab for general behavior and the capture folder. The controls are filled from the
 * settings when the page is built, and Save copies them back and persists them; OptionsService
 * calls Save only after the options dialog closes with OK.
 */
using System.Windows.Forms;
using Mars.Common;
using Mars.inPhoto.Core.Properties;

namespace Mars.inPhoto.Core.Options
{
	class GeneralOptionsPage : TabPage, IOptionsPage
	{
		private readonly CheckBox hideToTray = NewCheckBox(Resources.Options_HideToTray, Settings.Default.HideToTray);
		private readonly CheckBox closeOnCapture = NewCheckBox(Resources.Options_CloseOnCapture, Settings.Default.CloseOnCapture);
		private readonly CheckBox touchscreenInterface = NewCheckBox(Resources.Options_Touchscreen, Settings.Default.TouchscreenInterface);
		/// <summary>
		/// An empty folder sends captures to My Pictures.
		/// </summary>
		private readonly TextBox captureFolder = new TextBox { Width = 360, Text = Settings.Default.CaptureFolder };

		public GeneralOptionsPage() : base(Resources.Options_General)
		{
			// Top-down flow stacks the controls in the order they are added.
			var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
			panel.Controls.AddRange(new Control[] { hideToTray, closeOnCapture, touchscreenInterface, new Label { Text = Resources.Options_CaptureFolder, AutoSize = true }, captureFolder });
			Controls.Add(panel);
		}

		public void Save()
		{
			Settings.Default.HideToTray = hideToTray.Checked;
			Settings.Default.CloseOnCapture = closeOnCapture.Checked;
			Settings.Default.TouchscreenInterface = touchscreenInterface.Checked;
			Settings.Default.CaptureFolder = captureFolder.Text;
			// Persists all settings at once, including values changed elsewhere.
			Settings.Default.Save();
		}

		private static CheckBox NewCheckBox(string text, bool value)
		{
			return new CheckBox { Text = text, Checked = value, AutoSize = true };
		}
	}
}
