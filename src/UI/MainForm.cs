/*
 * Builds the main window in code, with empty panels, menu bar and tray menu for the presenter to
 * fill. Only the locked label, compact mode and the wait cursor are handled here.
 */
using System.Drawing;
using System.Windows.Forms;
using Mars.inPhoto.Core.Properties;

namespace Mars.inPhoto.Core.UI
{
	public class MainForm : Form, IMainForm
	{
		private readonly ToolStripStatusLabel lockedLabel = new ToolStripStatusLabel(Resources.Main_Locked) { Visible = false };

		public MainForm()
		{
			MainMenuStrip = new MenuStrip();
			RightPanel = new Panel { Dock = DockStyle.Right, Width = 200 };
			MainPanel = new Panel { Dock = DockStyle.Fill };
			TrayMenu = new ContextMenuStrip();
			TrayIcon = new NotifyIcon { ContextMenuStrip = TrayMenu };
			var statusStrip = new StatusStrip();
			statusStrip.Items.Add(lockedLabel);
			// WinForms docks the controls added last first. The status strip and menu therefore
			// take the edges, then the right panel, and the main panel fills what remains.
			Controls.AddRange(new Control[] { MainPanel, RightPanel, MainMenuStrip, statusStrip });
			Size = new Size(860, 560);
		}

		public Panel RightPanel { get; private set; }

		public Panel MainPanel { get; private set; }

		public NotifyIcon TrayIcon { get; private set; }

		public ContextMenuStrip TrayMenu { get; private set; }

		public void SetCompactMode(bool isCompactMode)
		{
			RightPanel.Visible = !isCompactMode;
		}

		public void SetLocked(bool locked)
		{
			lockedLabel.Visible = locked;
		}

		public void ResetWaitCursor()
		{
			UseWaitCursor = false;
			Cursor = Cursors.Default;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The tray icon is not in Controls, so base.Dispose does not dispose it.
				TrayIcon.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
