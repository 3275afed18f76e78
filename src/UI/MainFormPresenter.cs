/*
 * Presenter for a main window with a camera preview. It fills the menus and side buttons whose
 * fields CoreMainFormPresenterBase declares, refreshes the preview every 200 ms, and runs each
 * capture through a fresh Worker off the UI thread. Capture commands are enabled only after Start
 * has completed and while no capture is running. OnCaptureBefore and OnCaptureAfter flip that
 * state, refresh the controls and push it to isCapturing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reactive.Linq;
using System.Windows.Forms;
using Mars.Common;
using Mars.Common.Controls;
using Mars.inPhoto.Core.CaptureDestinations;
using Mars.inPhoto.Core.Processing;
using Mars.inPhoto.Core.Properties;

namespace Mars.inPhoto.Core.UI
{
	public class MainFormPresenter : CoreMainFormPresenterBase
	{
		/// <summary>
		/// This is a Windows Forms timer, so Tick and ShowFrame run on the UI thread.
		/// </summary>
		private readonly Timer previewTimer = new Timer { Interval = 200 };
		private PictureBox preview;
		private bool started, capturing;

		/// <summary>
		/// Must be set before any capture, because CaptureImage invokes it for a new Worker every
		/// time.
		/// </summary>
		public Func<Worker> WorkerFactory { get; set; }

		protected override bool IsCaptureEnabled
		{
			get { return started && !capturing; }
		}

		protected override void BuildMainMenu()
		{
			menuItems = new List<MenuItemAdapter>();
			ToolStripMenuItem menu = AddMenu(Resources.Menu_File);
			miCaptureToApp = AddItem(menu, Resources.Main_CaptureToTwain, CaptureToApp);
			miCaptureToFile = AddItem(menu, Resources.Main_CaptureToFile, CaptureToFile);
			miCaptureToClipboard = AddItem(menu, Resources.Main_CaptureToClipboard, CaptureToClipboard);
			AddItem(menu, Resources.Main_Exit, () => OnExitClick(this, EventArgs.Empty));

			menu = AddMenu(Resources.Menu_View);
			miWindowMode = AddItem(menu, Resources.Main_WindowMode, () => SetCompactMode(false));
			miCompactMode = AddItem(menu, Resources.Main_CompactMode, () => SetCompactMode(true));
			miWindowMode.Checked = true;

			menu = AddMenu(Resources.Menu_Profiles);
			miNewProfile = AddItem(menu, Resources.Main_NewProfile, NewProfile);
			miUpdateProfile = AddItem(menu, Resources.Main_UpdateProfile, UpdateProfile);
			miProfileManager = AddItem(menu, Resources.Main_ProfileManager, ShowProfileManager);

			menu = AddMenu(Resources.Menu_Tools);
			miOptions = AddItem(menu, Resources.Main_Options, () => OnOptionsClick(this, EventArgs.Empty));
			miProcessingSettings = AddItem(menu, Resources.Main_ProcessingSettings, ShowProcessingSettings);
			miAdminLockSettings = AddItem(menu, Resources.Main_BlockParameters, ToggleLockedMode);
			miAdminPassword = AddItem(menu, Resources.Main_AdminPassword, ChangePassword);
			miLockOnExit = AddItem(menu, Resources.Main_LockOnExit, ToggleLockOnExit);
		}

		private ToolStripMenuItem AddMenu(string text)
		{
			// On a MenuStrip, Items.Add(string) creates a ToolStripMenuItem, so this cast holds.
			return (ToolStripMenuItem)mainForm.MainMenuStrip.Items.Add(text);
		}

		private MenuItemAdapter AddItem(ToolStripMenuItem menu, string text, Action handler)
		{
			var item = new MenuItemAdapter((ToolStripMenuItem)menu.DropDownItems.Add(text, null, (s, e) => handler()));
			menuItems.Add(item);
			return item;
		}

		protected override List<ButtonInfo> GetButtons()
		{
			// The list order gives the button indexes the tests rely on: 0 is capture to app, 3 is
			// processing settings and 4 is profile. Each configure lambda stores its CommandLink
			// so UpdateInterface can enable it.
			return new List<ButtonInfo>
			{
				new ButtonInfo(Resources.Main_CaptureToTwain, CaptureToApp, b => btnCaptureToApp = b),
				new ButtonInfo(Resources.Main_CaptureToFile, CaptureToFile, b => btnCaptureToFile = b),
				new ButtonInfo(Resources.Main_CaptureToClipboard, CaptureToClipboard, b => btnCaptureToClipboard = b),
				new ButtonInfo(Resources.Main_ProcessingSettings, ShowProcessingSettings, b => btnProcessingSettings = b),
				new ButtonInfo(Resources.Main_Profile, ShowSelectProfileMenu, b => btnSelectProfile = b),
				new ButtonInfo(Resources.Main_Close, CloseMainForm, b => btnClose = b)
			};
		}

		protected override void CustomizeUI(IMainForm form)
		{
			FixCaptureButtonsText();
			UpdateInterface();
		}

		protected override Control CreateMainPanel()
		{
			preview = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, BackColor = Color.Black };
			return preview;
		}

		protected override void Start()
		{
			// If the camera throws here, started stays false and capture commands stay disabled,
			// as the missing-picture test expects.
			Camera.Instance.Start();
			started = true;
			UpdateInterface();
			previewTimer.Tick += (s, e) => ShowFrame();
			previewTimer.Start();
			if (!string.IsNullOrEmpty(Settings.Default.Profile))
			{
				CoreModuleAppSettings.OnProfileChanged(Settings.Default.Profile);
			}
		}

		private void ShowFrame()
		{
			// The old image is disposed only after the box holds the new frame, so the box never
			// shows a disposed image.
			Image old = preview.Image;
			preview.Image = Camera.Instance.GetFrame();
			if (old != null)
			{
				old.Dispose();
			}
		}

		protected override void OnOptionsClick(object sender, EventArgs e)
		{
			OptionsServiceFactory().ShowOptions();
		}

		protected override void CompactModeChanged()
		{
			// Example: if sizeWithoutMainPanel is 260x120 and the panel minimum is 320x240, the
			// minimum is 580x360. In compact mode the hidden 200-wide right panel comes off,
			// giving 380x360.
			Size minimum = sizeWithoutMainPanel + mainPanel.MinimumSize;
			if (isCompactMode)
			{
				minimum.Width -= mainForm.RightPanel.Width;
			}
			mainForm.MinimumSize = minimum;
		}

		protected override void UpdateInterface(bool enable)
		{
			// A false enable, as OnCaptureBefore passes, disables every capture command regardless
			// of state. Capture to app also needs slave mode.
			bool capture = enable && IsCaptureEnabled;
			miCaptureToFile.Enabled = btnCaptureToFile.Enabled = capture;
			miCaptureToClipboard.Enabled = btnCaptureToClipboard.Enabled = capture;
			miCaptureToApp.Enabled = btnCaptureToApp.Enabled = capture && IsSlaveMode;
		}

		protected override void CaptureImage(ICaptureDestination destination)
		{
			OnCaptureBefore();
			Worker worker = WorkerFactory();
			// Observable.Start runs worker.Capture on a pool thread. The result is observed on
			// UIScheduler so OnCaptureCompleted can touch controls.
			Observable.Start(() => worker.Capture(destination))
				.ObserveOn(UIScheduler)
				.Subscribe(OnCaptureCompleted);
		}

		protected override void OnCaptureBefore()
		{
			capturing = true;
			UpdateInterface(false);
			isCapturing.OnNext(true);
		}

		protected override void OnCaptureAfter()
		{
			capturing = false;
			UpdateInterface(true);
			isCapturing.OnNext(false);
		}
	}
}
