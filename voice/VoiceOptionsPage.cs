/*
 * Builds a Voice options tab whose checkbox and number box are filled from VoiceSettings.Default
 * when the page is created. Save copies them back and persists them, so edits made without calling
 * Save are dropped.
 */
using System.Windows.Forms;
using Mars.Common;

namespace Mars.inPhoto.Voice
{
	public class VoiceOptionsPage : TabPage, IOptionsPage
	{
		private readonly CheckBox voiceCommands = new CheckBox { Text = "Voice commands", AutoSize = true, Checked = VoiceSettings.Default.VoiceCommands };
		private readonly NumericUpDown countDown = new NumericUpDown { Maximum = 10, Value = VoiceSettings.Default.CountDownSeconds };

		public VoiceOptionsPage() : base("Voice")
		{
			var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
			panel.Controls.AddRange(new Control[] { voiceCommands, new Label { Text = "Countdown, seconds", AutoSize = true }, countDown });
			Controls.Add(panel);
		}

		public void Save()
		{
			VoiceSettings.Default.VoiceCommands = voiceCommands.Checked;
			// The cast is needed because NumericUpDown.Value is a decimal, and the box allows 0 to
			// 10.
			VoiceSettings.Default.CountDownSeconds = (int)countDown.Value;
			VoiceSettings.Default.Save();
		}
	}
}
