/*
 * Presents the application's main window as a shared service and leaves the menu, buttons, main
 * panel and actual capture to subclasses. SetMainForm must be called first: it builds the controls
 * and subscribes to form, settings, TWAIN and WIA messenger events, and most other members then
 * use mainForm and the menu and button fields. Capture requests from commands, the command line or
 * the UI all go through CaptureImage with a file, clipboard or slave-application destination. The
 * current mode (standalone, slave or terminating) decides which destination is used, whether
 * capture-to-app is enabled, and whether closing the form exits the application or hides it to the
 * tray.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using ImageProcessorModule;
using Mars.Common;
using Mars.Common.Controls;
using Mars.Common.Exceptions;
using Mars.Common.Logging;
using Mars.Common.Tools;
using Mars.inPhoto.Core.CaptureDestinations;
using Mars.inPhoto.Core.Concurrency;
using Mars.inPhoto.Core.Messaging;
using Mars.inPhoto.Core.Messaging.SlaveMode;
using Mars.inPhoto.Core.Options;
using Mars.inPhoto.Core.Processing;
using Mars.inPhoto.Core.Profiles;
using Mars.inPhoto.Core.Properties;
using Mars.inPhoto.Core.Protection;
using Mars.inPhoto.Core.Services;

namespace Mars.inPhoto.Core.UI
{
	[ServiceMeta(Shared = true)]
	public abstract class CoreMainFormPresenterBase : IService, IMainFormPresenter, IMessageHandler, ICaptureCommandsHandler
	{
		#region Dependencies

		public Icon Icon { get; set; }

		public IBusyIndicatorService BusyIndicator { get; set; }

		public IScheduler UIScheduler { get; set; }

		public IMessagingService MessagingService { get; set; }

		public IAuthorizationService AuthService { get; set; }

		public IProfilesUI ProfilesUI { get; set; }

		public Func<IHelpService> HelpServiceFactory { get; set; }

		public Func<IUpdaterService> UpdaterServiceFactory { get; set; }

		public Func<IAboutService> AboutServiceFactory { get; set; }

		public Func<IOptionsService> OptionsServiceFactory { get; set; }

		public IVoiceService VoiceService { get; set; }

		public FileCaptureDestination FileCaptureDestination { get; set; }

		public ClipboardCaptureDestination ClipboardCaptureDestination { get; set; }

		#endregion

		#region Slave mode handling

		public void OnTwainStart()
		{
			EnterSlaveMode(TwainMessenger.Instance);
		}

		public void OnTwainEnd()
		{
			ExitSlaveMode();
		}

		private void OnWiaStart()
		{
			EnterSlaveMode(WiaMessenger.Instance);
		}

		private void OnWiaEnd()
		{
			ExitSlaveMode();
		}

		/// <summary>
		/// The adapter is stored before ChangeAppMode runs because ChangeAppMode reads it through
		/// CaptureToAppCaption, and because AppCaptureDestination needs it once capture-to-app
		/// becomes enabled.
		/// </summary>
		private void EnterSlaveMode(ISlaveAdapter adapter)
		{
			// The messenger events may arrive off the UI thread, so the adapter and mode change
			// together through UIScheduler. The adapter is set first, so CaptureToAppCaption can
			// read it.
			UIScheduler.Schedule(() =>
			{
				slaveAdapter = adapter;
				ChangeAppMode(ApplicationMode.Slave);
			});
		}

		private void ExitSlaveMode()
		{
			// Once the form is closing for real, an Ended event from a messenger schedules no
			// further mode change or form close.
			if (appMode == ApplicationMode.Terminating) return;

			UIScheduler.Schedule(() =>
			{
				slaveAdapter = null;
				ChangeAppMode(ApplicationMode.Standalone);
			});
		}

		/// <summary>
		/// Capture-to-app is enabled only when the mode is Slave and the subclass reports capture
		/// as enabled, so leaving slave mode always disables it. When an app started in slave mode
		/// from the command line returns to Standalone and CloseOnCapture is set, the main form is
		/// closed.
		/// </summary>
		private void ChangeAppMode(ApplicationMode mode)
		{
			appMode = mode;
			bool captureEnabled = IsSlaveMode && IsCaptureEnabled;
			miCaptureToApp.Enabled = btnCaptureToApp.Enabled = captureEnabled;
			if (captureEnabled)
			{
				miCaptureToApp.Text = btnCaptureToApp.HeaderText = CaptureToAppCaption;
			}
			if (startedMode == ApplicationMode.Slave && appMode == ApplicationMode.Standalone && Settings.Default.CloseOnCapture)
			{
				CloseMainForm();
			}
		}

		#endregion

		#region Command API

		public void Activate()
		{
			// Activate and Capture may be called from outside the UI thread, so both only queue
			// their work on UIScheduler.
			UIScheduler.Schedule(ShowMainForm);
		}

		public void Capture()
		{
			UIScheduler.Schedule(CaptureInCurrentMode);
		}

		public void Shutdown()
		{
			// Any open ImageProcessorForm is closed on its own control's thread, and this call
			// waits for that before Application.Exit runs.
			ImageProcessorForm imageProcessorForm = Application.OpenForms.OfType<ImageProcessorForm>().SingleOrDefault();
			if (imageProcessorForm != null)
			{
				new ControlScheduler(imageProcessorForm).ScheduleAndWait(imageProcessorForm.Close);
			}
			Application.Exit();
		}

		private void ShowMainForm()
		{
			if (!mainForm.Visible)
			{
				mainForm.Show();
			}
			// Showing alone may leave the window behind others, so it is also brought to the front
			// through its handle.
			UnmanagedUtilities.BringAppToFront(mainForm.Handle);
		}

		#endregion

		#region Command line handling

		public void SetTwainMode()
		{
			// startedMode records that the process was launched as a slave, which ChangeAppMode
			// later uses to close the form when slave mode ends.
			startedMode = ApplicationMode.Slave;
			EnterSlaveMode(TwainMessenger.Instance);
		}

		public void SetWiaMode()
		{
			startedMode = ApplicationMode.Slave;
			EnterSlaveMode(WiaMessenger.Instance);
		}

		public void SetShouldCapture()
		{
			Capture();
		}

		#endregion

		#region Capture commands

		public bool IsCaptureToFileEnabled { get { return miCaptureToFile.Enabled; } }

		public bool IsCaptureToAppEnabled { get { return miCaptureToApp.Enabled; } }

		/// <summary>
		/// Falls back to the TWAIN caption when no adapter is set.
		/// </summary>
		private string CaptureToAppCaption
		{
			get
			{
				if (slaveAdapter != null)
				{
					return string.Format(Resources.Main_CaptureTo, slaveAdapter.Name);
				}
				return Resources.Main_CaptureToTwain;
			}
		}

		/// <summary>
		/// Has no null check; CaptureToApp reaches it only while miCaptureToApp is enabled, which
		/// ChangeAppMode allows only in slave mode after the adapter has been set.
		/// </summary>
		private ICaptureDestination AppCaptureDestination { get { return slaveAdapter.CaptureDestination; } }

		#endregion

		#region Abstract methods

		protected abstract bool IsCaptureEnabled { get; }

		#endregion

		#region Virtual and abstract methods

		/// <summary>
		/// The order matters: controls must exist before InitTextAndIcon and the event
		/// subscriptions touch them, and form events are hooked before Load fires.
		/// </summary>
		public void SetMainForm(IMainForm form)
		{
			mainForm = form;
			InitControls();
			InitTextAndIcon();
			SubscribeToSettingsChanges();
			SubscribeToMainFormEvents();
			SubscribeToTwainEvents();
			SubscribeToWiaEvents();
		}

		protected abstract void BuildMainMenu();

		/// <summary>
		/// Builds main panel, which will be used as parent form for most of the forms layouted on it.
		/// </summary>
		/// <returns>The main panel Control.</returns>
		protected abstract Control CreateMainPanel();

		protected virtual void SubscribeToMainFormEvents()
		{
			mainForm.Load += OnLoad;
			mainForm.Shown += OnShown;
			mainForm.FormClosing += OnFormClosing;
			mainForm.FormClosed += OnFormClosed;
			mainForm.VisibleChanged += OnFormVisibleChanged;
			mainForm.SizeChanged += OnSizeChanged;
		}

		private void SubscribeToTwainEvents()
		{
			TwainMessenger.Instance.Started += (s, e) => OnTwainStart();
			TwainMessenger.Instance.Ended += (s, e) => OnTwainEnd();
		}

		private void SubscribeToWiaEvents()
		{
			WiaMessenger.Instance.Started += (s, e) => OnWiaStart();
			WiaMessenger.Instance.Ended += (s, e) => OnWiaEnd();
		}

		private void SubscribeToSettingsChanges()
		{
			// Every subscription below is moved to UIScheduler with ObserveOn because the settings
			// events may be raised on other threads and the handlers change controls.
			var profilesChanges = Observable
				.FromEventPattern<EventArgs<string>>(
				h => CoreModuleAppSettings.ProfileChanged += h,
				h => CoreModuleAppSettings.ProfileChanged -= h)
				.Select(args => args.EventArgs.Data);

			profilesChanges.ObserveOn(UIScheduler).Subscribe(ProfileChanged);

			// The Where filter runs before ObserveOn, so it compares against profileName on the
			// thread that raised the event; updates to any other profile are ignored.
			var currentProfileUpdated = Observable
				.FromEventPattern<EventArgs<string>>(
				h => CoreModuleAppSettings.ProfileUpdated += h,
				h => CoreModuleAppSettings.ProfileUpdated -= h)
				.Select(args => args.EventArgs.Data)
				.Where(name => profileName == name);

			currentProfileUpdated.ObserveOn(UIScheduler).Subscribe(_ => CurrentProfileUpdated());

			// Window location, size and state are saved before a profile is saved, so the profile
			// gets the current window properties.
			Observable.FromEventPattern(h => CoreModuleAppSettings.ProfileSaving += h, h => CoreModuleAppSettings.ProfileSaving -= h)
				.ObserveOn(UIScheduler).Subscribe(_ => ProfileSaving());

			Observable.FromEventPattern(h => CoreModuleAppSettings.LatestProfileModified += h, h => CoreModuleAppSettings.LatestProfileModified -= h)
				.ObserveOn(UIScheduler).Subscribe(_ => ProfileModified());

			var currentProfileChanges = Observable.FromEventPattern<PropertyChangedEventArgs>(Settings.Default, "PropertyChanged")
				.Where(e => e.EventArgs.PropertyName == "Profile")
				.ObserveOn(UIScheduler).Select(_ => Settings.Default.Profile);

			// Only a Profile value that becomes null or empty clears the shown name; a new profile
			// name arrives through ProfileChanged instead.
			currentProfileChanges.Where(string.IsNullOrEmpty).Subscribe(_ => CurrentProfileReset());

			Observable.FromEventPattern<PropertyChangedEventArgs>(Settings.Default, "PropertyChanged")
				.Where(e => e.EventArgs.PropertyName == "TouchscreenInterface")
				.ObserveOn(UIScheduler).Subscribe(_ => ApplyTouchscreenInterface());
		}

		/// <summary>
		/// Builds the tray menu.
		/// </summary>
		private void BuildTrayMenu()
		{
			// Restore is wired both to the menu item and to double-clicking the tray icon.
			mainForm.TrayMenu.Items.Add(Resources.Tray_Restore, null, OnRestoreClick);
			mainForm.TrayMenu.Items.Add(new ToolStripSeparator());
			mainForm.TrayMenu.Items.Add(Resources.Tray_Close, null, OnExitClick);
			mainForm.TrayIcon.DoubleClick += OnRestoreClick;
		}

		protected virtual void CustomizeUI(IMainForm mainForm)
		{
		}

		protected abstract List<ButtonInfo> GetButtons();

		protected abstract void Start();

		protected abstract void OnOptionsClick(object sender, EventArgs e);

		protected abstract void CompactModeChanged();

		protected abstract void UpdateInterface(bool enable);

		#endregion

		#region Application methods

		/// <summary>
		/// windowState feeds WindowStateChanged and isCapturing feeds IsCapturing and
		/// CaptureCompleted; subclasses push values into both.
		/// </summary>
		protected readonly Subject<FormWindowState> windowState = new Subject<FormWindowState>();
		protected readonly Subject<bool> isCapturing = new Subject<bool>();
		protected List<MenuItemAdapter> menuItems;
		protected MenuItemAdapter miAdminLockSettings;
		protected MenuItemAdapter miAdminPassword;
		protected MenuItemAdapter miCaptureToApp;
		protected MenuItemAdapter miCaptureToFile;
		protected MenuItemAdapter miCaptureToClipboard;
		protected MenuItemAdapter miWindowMode;
		protected MenuItemAdapter miCompactMode;
		protected MenuItemAdapter miNewProfile;
		protected MenuItemAdapter miUpdateProfile;
		protected MenuItemAdapter miProfileManager;
		protected MenuItemAdapter miOptions;
		protected MenuItemAdapter miProcessingSettings;
		protected MenuItemAdapter miLockOnExit;
		protected CommandLink btnCaptureToApp;
		protected CommandLink btnCaptureToFile;
		protected CommandLink btnProcessingSettings;
		protected CommandLink btnClose;
		protected CommandLink btnSelectProfile;
		protected CommandLink btnCaptureToClipboard;
		protected CommandsPanel commandsPanel;
		protected IMainForm mainForm;
		protected Control mainPanel;
		protected Size sizeWithoutMainPanel;
		/// <summary>
		/// appMode is the live mode; startedMode stays Standalone unless SetTwainMode or SetWiaMode
		/// ran.
		/// </summary>
		private ApplicationMode startedMode = ApplicationMode.Standalone, appMode = ApplicationMode.Standalone;
		protected bool isCompactMode;
		private string profileName;
		private readonly IObservable<Unit> captureCompleted;
		private ISlaveAdapter slaveAdapter;

		protected CoreMainFormPresenterBase()
		{
			// Emits once each time the capturing flag turns false. For pushed values true, true,
			// false, false, true, false it emits twice; a first value of false also emits, because
			// DistinctUntilChanged passes the first value through.
			captureCompleted = isCapturing
				.DistinctUntilChanged()
				.Where(x => !x)
				.Select(_ => Unit.Default);
		}

		protected bool IsSlaveMode
		{
			get { return appMode == ApplicationMode.Slave; }
		}

		public IObservable<bool> IsCapturing { get { return isCapturing; } }

		public IObservable<Unit> CaptureCompleted { get { return captureCompleted; } }

		protected bool IsMainFormVisible
		{
			get
			{
				// A minimized window counts as not visible even though Visible is true.
				return mainForm.Visible && mainForm.WindowState != FormWindowState.Minimized;
			}
		}

		private void InitControls()
		{
			// BuildMainMenu runs first so the subclass can fill the mi fields before the buttons
			// and CustomizeUI use them.
			BuildMainMenu();
			BuildTrayMenu();
			InitMainPanel();
			BuildButtons();
			CustomizeUI(mainForm);
		}

		protected virtual void InitMainPanel()
		{
			mainPanel = CreateMainPanel();
			mainForm.MainPanel.Controls.Add(mainPanel);
			// The voice countdown control is attached to the form's main panel area alongside the
			// panel created here.
			VoiceService.AddCountDownControl(mainForm.MainPanel, mainPanel);
		}

		private void InitTextAndIcon()
		{
			mainForm.Icon = mainForm.TrayIcon.Icon = Icon;
			string text = AppInfo.ProductName;
			if (ProtectionStatus.DemoMode) text += " - " + TxtRes.DemoMode;
			mainForm.Text = mainForm.TrayIcon.Text = text;
		}

		private void BuildButtons()
		{
			// Each ButtonInfo adds a panel button; its Configure callback can store the created
			// button in a btn field.
			commandsPanel = new CommandsPanel { Dock = DockStyle.Fill, Parent = mainForm.RightPanel };

			List<ButtonInfo> buttons = GetButtons();
			buttons.ForEach(x => commandsPanel.AddPanelButton(x.Caption, x.Handler, x.Configure));

			ApplyTouchscreenInterface();
		}

		private void ApplyTouchscreenInterface()
		{
			commandsPanel.BorderedButtons = Settings.Default.TouchscreenInterface;
		}

		protected void FixCaptureButtonsText()
		{
			// When both capture buttons are visible each shows its specific destination; when only
			// one is visible it gets the generic Capture caption.
			if (btnCaptureToApp.Visible)
				btnCaptureToApp.HeaderText = btnCaptureToFile.Visible ? CaptureToAppCaption : Resources.Main_Capture;
			if (btnCaptureToFile.Visible)
				btnCaptureToFile.HeaderText = btnCaptureToApp.Visible ? Resources.Main_CaptureToFile : Resources.Main_Capture;
		}

		protected virtual void ApplySettings()
		{
			// Saved coordinates below zero are raised to zero, so a saved location of (-8, -8)
			// becomes (0, 0).
			if (!Settings.Default.MainFormLocation.IsEmpty)
			{
				Point location = Settings.Default.MainFormLocation;
				location.X = Math.Max(location.X, 0);
				location.Y = Math.Max(location.Y, 0);
				mainForm.Location = location;
			}

			// A saved size is applied only when both sides are at least the form's minimum size,
			// which OnLoad sets before calling this method.
			if (!Settings.Default.MainFormSize.IsEmpty &&
				Settings.Default.MainFormSize.Width >= mainForm.MinimumSize.Width &&
				Settings.Default.MainFormSize.Height >= mainForm.MinimumSize.Height)
			{
				mainForm.Size = Settings.Default.MainFormSize;
			}
			// SetCompactMode does nothing when the value equals the current field, which starts
			// false.
			mainForm.WindowState = Settings.Default.MainFormWindowState;
			SetCompactMode(Settings.Default.CompactMode);
		}

		protected virtual void OnLoad(object sender, EventArgs e)
		{
			// The non-panel part of the form is measured once here. For a 800x600 form with a
			// 600x450 panel it is 200x150, giving a minimum form size of 520x390 with the 320x240
			// panel minimum.
			mainPanel.MinimumSize = new Size(320, 240);

			sizeWithoutMainPanel = new Size(
				mainForm.Size.Width - mainPanel.Width,
				mainForm.Size.Height - mainPanel.Height);
			mainForm.MinimumSize = sizeWithoutMainPanel + mainPanel.MinimumSize;

			ApplySettings();
			// Current lock values are applied once, then later changes arrive through the
			// subscriptions.
			LockedModeChanged(AuthService.LockedMode);
			LockOnExitChanged(AuthService.LockOnExit);

			AuthService.LockedModeChanged.Subscribe(LockedModeChanged);
			AuthService.LockOnExitChanged.Subscribe(LockOnExitChanged);

			BusyIndicator.SetParent(mainPanel);
		}

		protected virtual void OnShown(object sender, EventArgs e)
		{
			mainForm.UseWaitCursor = true;

			// The busy indicator and wait cursor are cleared in finally, so they go away on
			// success, on the MarsException return and on any other exception.
			IDisposable busy = BusyIndicator.Show(Resources.Main_Loading);
			try
			{
				try
				{
					VoiceService.Start();
					Start();
				}
				catch (MarsException err)
				{
					// Only MarsException is handled here; after it the update check and
					// window-state subscription are skipped, and other exceptions pass up to the
					// caller.
					Log.Error(err.ToString());
					MessagingService.Error(Resources.Main_FatalError);
					return;
				}
			}
			finally
			{
				busy.Dispose();
				mainForm.ResetWaitCursor();
			}

			// The update check is queued on UIScheduler instead of running inside the Shown
			// handler.
			Observable.Start(() => UpdaterServiceFactory().CheckUpdate(true), UIScheduler);

			// Window states pushed by OnSizeChanged before this subscription are not replayed;
			// repeats of the same state never reach WindowStateChanged.
			windowState
				.DistinctUntilChanged()
				.Subscribe(WindowStateChanged);
		}

		protected void OnExitClick(object sender, EventArgs eventArgs)
		{
			ExitApplication();
		}

		private void ExitApplication()
		{
			// Marking Terminating first makes OnFormClosing exit instead of hiding to the tray.
			appMode = ApplicationMode.Terminating;
			CloseMainForm();
		}

		protected void CloseMainForm()
		{
			mainForm.Close();
		}

		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing hides to the tray only for a user close with HideToTray on and no exit in
			// progress; system shutdown, Application.Exit and the Exit menu item all exit.
			bool shouldExit = e.CloseReason != CloseReason.UserClosing
				|| !Settings.Default.HideToTray
				|| appMode == ApplicationMode.Terminating;
			if (shouldExit)
			{
				// Setting Terminating here also makes ExitSlaveMode ignore later messenger Ended
				// events.
				appMode = ApplicationMode.Terminating;
				return;
			}

			e.Cancel = true;
			mainForm.TrayIcon.Visible = true;
			mainForm.Hide();
		}

		protected virtual void OnFormClosed(object sender, FormClosedEventArgs e)
		{
			// The auth service is told about the exit before the window properties and settings
			// are saved.
			AuthService.HandleApplicationExit();
			SaveSettings();
		}

		protected void SaveSettings()
		{
			StoreWindowProperties();
			Settings.Default.Save();
		}

		private void OnRestoreClick(object sender, EventArgs e)
		{
			mainForm.Show();
		}

		protected virtual void OnFormVisibleChanged(object sender, EventArgs e)
		{
			// The tray icon is shown exactly while the form is hidden; hiding the form in slave
			// mode also notifies the slave adapter.
			mainForm.TrayIcon.Visible = !mainForm.Visible;
			if (!mainForm.Visible && IsSlaveMode)
			{
				slaveAdapter.NotifyClose();
			}
		}

		protected virtual void WindowStateChanged(FormWindowState state)
		{
		}

		private void OnSizeChanged(object sender, EventArgs e)
		{
			windowState.OnNext(mainForm.WindowState);
			SizeChanged();
		}

		protected virtual void SizeChanged()
		{
		}

		protected void StoreWindowProperties()
		{
			// A maximized window keeps the previously stored normal location and size, so
			// restoring it later gives a normal window.
			if (mainForm.WindowState != FormWindowState.Maximized)
			{
				Settings.Default.MainFormLocation = mainForm.Location;
				Settings.Default.MainFormSize = mainForm.Size;
			}
			// Minimized is stored as Normal, so the next start never opens minimized.
			Settings.Default.MainFormWindowState = mainForm.WindowState == FormWindowState.Minimized ? FormWindowState.Normal : mainForm.WindowState;
		}

		protected void ShowProcessingSettings()
		{
			ImageProcessor.Configure();
		}

		private void ProfileChanged(string profileName)
		{
			// Settings of the new profile are applied before its name is shown, without the
			// modified mark.
			ApplySettings();
			this.profileName = profileName;
			ShowProfileName(false);
		}

		private void ShowProfileName(bool isModified)
		{
			if (string.IsNullOrEmpty(profileName))
			{
				btnSelectProfile.HeaderText = Resources.Main_Profile;
				return;
			}

			// Produces the profile caption, colon and name, with a trailing '*' when the profile
			// has unsaved changes.
			btnSelectProfile.HeaderText = string.Format("{0}: {1}", Resources.Main_Profile, profileName);

			if (isModified)
			{
				btnSelectProfile.HeaderText += '*';
			}
		}

		private void CurrentProfileUpdated()
		{
			ShowProfileName(false);
		}

		private void ProfileSaving()
		{
			SaveSettings();
		}

		private void ProfileModified()
		{
			ShowProfileName(true);
		}

		private void CurrentProfileReset()
		{
			// An empty name also makes the ProfileUpdated filter match no named profile until
			// ProfileChanged sets a new one.
			profileName = string.Empty;

			ShowProfileName(false);
		}

		public virtual void SetCompactMode(bool isCompactMode)
		{
			if (this.isCompactMode == isCompactMode) return;

			this.isCompactMode = isCompactMode;
			miWindowMode.Checked = !isCompactMode;
			miCompactMode.Checked = isCompactMode;

			mainForm.SetCompactMode(isCompactMode);

			// Settings are saved only when the stored value differs, so calls from ApplySettings
			// that load the saved value do not save again.
			if (Settings.Default.CompactMode != isCompactMode)
			{
				Settings.Default.CompactMode = isCompactMode;
				Settings.Default.Save();
			}

			CompactModeChanged();
		}

		protected void NewProfile()
		{
			ProfilesUI.NewProfile();
		}

		protected void ShowSelectProfileMenu()
		{
			// The menu opens directly below the profile button, at its left edge.
			Point location = new Point(btnSelectProfile.Location.X,
				btnSelectProfile.Location.Y + btnSelectProfile.Height);
			ProfilesUI.ShowSelectProfileMenu(location);
		}

		protected void UpdateProfile()
		{
			ProfilesUI.ShowUpdateProfile();
		}

		protected void ShowProfileManager()
		{
			ProfilesUI.ShowManager();
		}

		protected void ChangePassword()
		{
			AuthService.ChangePassword();
		}

		protected void ToggleLockedMode()
		{
			AuthService.ToggleLockedMode();
		}

		/// <summary>
		/// While locked, the password, lock-on-exit, profile, options and processing-settings
		/// commands are disabled and the lock item's caption switches to unblock.
		/// </summary>
		protected virtual void LockedModeChanged(bool value)
		{
			mainForm.SetLocked(value);
			string lockCaption = value ? Resources.Main_UnblockParameters : Resources.Main_BlockParameters;
			miAdminLockSettings.Text = lockCaption;
			miAdminPassword.Enabled = !value;
			miLockOnExit.Enabled = !value;
			miNewProfile.Enabled = !value;
			miUpdateProfile.Enabled = !value;
			miProfileManager.Enabled = !value;
			miOptions.Enabled = !value;
			miProcessingSettings.Enabled = !value;
			btnProcessingSettings.Enabled = !value;
			UpdateInterface();
			ImageProcessor.LockedMode = value;
		}

		protected void ToggleLockOnExit()
		{
			AuthService.ToggleLockOnExit();
		}

		protected void LockOnExitChanged(bool lockOnExit)
		{
			miLockOnExit.Checked = lockOnExit;
		}

		protected void UpdateInterface()
		{
			UpdateInterface(true);
		}

		protected abstract void CaptureImage(ICaptureDestination destination);

		public void CaptureToFile()
		{
			// Each capture command checks the enabled state of its menu item, so the menu state is
			// the one gate for commands from the UI, the command line and other callers alike.
			if (!IsCaptureToFileEnabled) return;

			CaptureImage(FileCaptureDestination);
		}

		public void CaptureToApp()
		{
			if (!IsCaptureToAppEnabled) return;

			CaptureImage(AppCaptureDestination);
		}

		public void CaptureToClipboard()
		{
			if (!miCaptureToClipboard.Enabled) return;

			CaptureImage(ClipboardCaptureDestination);
		}

		protected void CaptureInCurrentMode()
		{
			// Slave mode sends the image to the calling application; otherwise it goes to a file.
			if (IsSlaveMode)
			{
				CaptureToApp();
			}
			else
			{
				CaptureToFile();
			}
		}

		protected abstract void OnCaptureBefore();

		protected abstract void OnCaptureAfter();

		protected void OnCaptureCompleted(CaptureResult result)
		{
			OnCaptureAfter();

			// The form closes after a successful capture when CloseOnCapture is set, or whenever
			// the result is CloseApp regardless of that setting.
			if ((Settings.Default.CloseOnCapture && result.IsSuccessful()) || result == CaptureResult.CloseApp)
			{
				CloseMainForm();
			}
		}

		#endregion
	}
}
