/*
 * Gives the presenter the main window as an interface. The form events and Form properties it
 * needs keep their Form names, alongside the panels, menus and tray parts it fills and three state
 * setters that MainForm implements.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mars.inPhoto.Core.UI
{
	public interface IMainForm
	{
		event EventHandler Load, Shown, VisibleChanged, SizeChanged;
		event FormClosingEventHandler FormClosing;
		event FormClosedEventHandler FormClosed;

		MenuStrip MainMenuStrip { get; }
		Panel RightPanel { get; }
		Panel MainPanel { get; }
		NotifyIcon TrayIcon { get; }
		ContextMenuStrip TrayMenu { get; }

		Icon Icon { get; set; }
		string Text { get; set; }
		bool Visible { get; }
		bool UseWaitCursor { get; set; }
		IntPtr Handle { get; }
		Point Location { get; set; }
		Size Size { get; set; }
		Size MinimumSize { get; set; }
		FormWindowState WindowState { get; set; }

		void Show();
		void Hide();
		void Close();
		void SetCompactMode(bool isCompactMode);
		void SetLocked(bool locked);
		void ResetWaitCursor();
	}
}
