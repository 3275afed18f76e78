/*
 * Adds a row with OK and Cancel docked at the bottom of a form and makes them its accept and
 * cancel buttons.
 */
using System.Windows.Forms;
using Mars.inPhoto.Core.Properties;

namespace Mars.inPhoto.Core.UI
{
	static class DialogButtons
	{
		public static void Add(Form form)
		{
			var ok = new Button { Text = Resources.Button_OK, DialogResult = DialogResult.OK };
			var cancel = new Button { Text = Resources.Button_Cancel, DialogResult = DialogResult.Cancel };
			var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
			// The right-to-left flow puts cancel, added first, at the right edge with OK to its
			// left.
			panel.Controls.AddRange(new Control[] { cancel, ok });
			form.Controls.Add(panel);
			form.AcceptButton = ok;
			form.CancelButton = cancel;
		}
	}
}
