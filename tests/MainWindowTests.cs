/*
 * Drives the whole program through App on the UI thread: start-up state, window placement and
 * compact mode, tray closing, captures to file, clipboard and a TWAIN session, the threaded
 * processing form, and enum captions. Environment variables supply the camera picture and update
 * version. Because tests share one process, they set these and several settings back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ImageProcessorModule;
using Mars.Common;
using Mars.inPhoto.Core.CaptureDestinations;
using Mars.inPhoto.Core.Concurrency;
using Mars.inPhoto.Core.Messaging.SlaveMode;
using Mars.inPhoto.Core.Options;
using Mars.inPhoto.Core.Properties;
using Xunit;

public class MainWindowTests
{
	[Fact]
	public void StartShowsTheMainWindow()
	{
		App.Run(() =>
		{
			var app = new App();
			Assert.Equal(4, app.Form.MainMenuStrip.Items.Count);
			Assert.Equal(6, app.Form.RightPanel.Controls[0].Controls.Count);
			Assert.Equal(3, app.Form.TrayMenu.Items.Count);
			Assert.EndsWith(" - " + TxtRes.DemoMode, app.Form.Text);
			Assert.True(app.Presenter.IsCaptureToFileEnabled);
			// Capture to app stays off outside slave mode, which the TWAIN test below turns on
			// with a driver session.
			Assert.False(app.Presenter.IsCaptureToAppEnabled);
		});
	}

	[Fact]
	public void WindowStateIsRestoredAndCompactModeSavedOnce()
	{
		App.Run(() =>
		{
			Settings.Default.MainFormLocation = new Point(-20, 30);
			Settings.Default.MainFormSize = new Size(10, 10);
			var app = new App();
			// The stored x of -20 is restored as 0 while y stays 30, and the 10x10 size is
			// replaced.
			Assert.Equal(new Point(0, 30), app.Form.Location);
			Assert.NotEqual(new Size(10, 10), app.Form.Size);
			int saves = 0;
			Settings.Default.SettingsSaving += (s, e) => saves++;
			app.Presenter.SetCompactMode(true);
			app.Presenter.SetCompactMode(true);
			Assert.Equal(1, saves);
			Assert.False(app.Form.RightPanel.Visible);
			app.Presenter.SetCompactMode(false);
		});
	}

	[Fact]
	public void CloseHidesToTrayOrExitsStoringTheWindow()
	{
		App.Run(() =>
		{
			Settings.Default.HideToTray = true;
			var app = new App();
			// With HideToTray set, Close hides the form and shows the tray icon. The first tray
			// item brings the form back.
			app.Form.Close();
			Assert.False(app.Form.Visible);
			Assert.True(app.Form.TrayIcon.Visible);
			app.Form.TrayMenu.Items[0].PerformClick();
			Assert.True(app.Form.Visible);
			Settings.Default.HideToTray = false;
			app.Form.Size = new Size(700, 500);
			app.Form.Close();
			Assert.True(app.Form.IsDisposed);
			Assert.Equal(new Size(700, 500), Settings.Default.MainFormSize);
		});
	}

	[Fact]
	public void MissingCameraPictureIsAFatalError()
	{
		App.Run(() =>
		{
			// A missing picture makes camera start fail. The user sees only the fatal error, and
			// capture stays disabled.
			Environment.SetEnvironmentVariable("CAMERA_IMAGE", "/no/such/picture.png");
			var app = new App();
			// Cleared before the asserts so a failing assert cannot leave the bad path for later
			// tests.
			Environment.SetEnvironmentVariable("CAMERA_IMAGE", null);
			Assert.Equal(new[] { Resources.Main_FatalError }, app.Messages.Shown);
			Assert.False(app.Presenter.IsCaptureToFileEnabled);
		});
	}

	[Fact]
	public void StartTellsOnlyOfANewerVersion()
	{
		App.Run(() =>
		{
			Environment.SetEnvironmentVariable("UPDATE_VERSION", "0.9");
			// An older version shows nothing, while a newer one below is shown, so the start-up
			// check runs silent.
			Assert.Empty(new App().Messages.Shown);
			Environment.SetEnvironmentVariable("UPDATE_VERSION", "99.0");
			Assert.Equal(new[] { string.Format(Resources.Update_Available, "99.0") }, new App().Messages.Shown);
			Environment.SetEnvironmentVariable("UPDATE_VERSION", null);
		});
	}

	internal static string NewCaptureFolder()
	{
		// A new folder under temp that does not exist yet, so its appearance proves a capture
		// happened.
		string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		Settings.Default.CaptureFolder = folder;
		return folder;
	}

	[Fact]
	public void CaptureFlagWritesTheProcessedPictureToAFile()
	{
		App.Run(() =>
		{
			string picture = Path.Combine(Path.GetTempPath(), "red.png");
			using (var red = new Bitmap(4, 4))
			{
				Graphics.FromImage(red).Clear(Color.Red);
				red.Save(picture);
			}
			Environment.SetEnvironmentVariable("CAMERA_IMAGE", picture);
			Settings.Default.ColorMode = ColorMode.Grayscale;
			string folder = NewCaptureFolder();
			var app = new App();
			bool completed = false;
			app.Presenter.CaptureCompleted.Subscribe(_ => completed = true);
			app.Presenter.Capture();
			Assert.True(App.WaitFor(() => completed));
			Environment.SetEnvironmentVariable("CAMERA_IMAGE", null);
			Settings.Default.ColorMode = ColorMode.Color;
			using (var saved = new Bitmap(Directory.GetFiles(folder).Single()))
			{
				Color pixel = saved.GetPixel(1, 1);
				// A pure red pixel has blue 0, so red and blue both falling in this band shows
				// grayscale processing was applied.
				Assert.InRange(pixel.R, 66, 86);
				Assert.InRange(pixel.B, 66, 86);
			}
			Assert.True(app.Presenter.IsCaptureToFileEnabled);
		});
	}

	[Fact]
	public void CaptureToClipboardThenClosesWhenSet()
	{
		App.Run(() =>
		{
			// CloseOnCapture makes the form dispose after the capture. The clipboard starts with
			// text so ContainsImage proves the picture arrived.
			Settings.Default.CloseOnCapture = true;
			Clipboard.SetText("none");
			var app = new App();
			app.Presenter.CaptureToClipboard();
			Assert.True(App.WaitFor(() => app.Form.IsDisposed));
			Settings.Default.CloseOnCapture = false;
			Assert.True(Clipboard.ContainsImage());
		});
	}

	[Fact]
	public void DriverSessionStartsTakesThePictureAndEnds()
	{
		App.Run(() =>
		{
			var app = new App();
			TwainMessenger twain = TwainMessenger.Instance;
			twain.Start();
			// Named system semaphores let the test see what the program releases: transfer after
			// the capture, and close after the form hides.
			using (var transfer = new Semaphore(0, 1, "inPhoto4TwainTransfer"))
			{
				// The start signal enters slave mode, which enables capture to app and renames the
				// first button.
				twain.SendSignal("inPhoto4TwainStart");
				Assert.True(App.WaitFor(() => app.Presenter.IsCaptureToAppEnabled));
				Assert.Equal(string.Format(Resources.Main_CaptureTo, "TWAIN"), app.Button(0).Text);
				File.Delete(SlaveCaptureDestination.PicturePath(twain));
				app.Presenter.CaptureToApp();
				Assert.True(App.WaitFor(() => transfer.WaitOne(0)));
				Assert.True(File.Exists(SlaveCaptureDestination.PicturePath(twain)));
				app.Form.Hide();
				using (var close = new Semaphore(0, 1, "inPhoto4TwainClose"))
				{
					Assert.True(close.WaitOne(0));
				}
				twain.SendSignal("inPhoto4TwainEnd");
				Assert.True(App.WaitFor(() => !app.Presenter.IsCaptureToAppEnabled));
			}
			twain.Stop();
		});
	}

	[Fact]
	public void ProcessingSettingsAreChosenOnTheirOwnThreadUnlessLocked()
	{
		App.Run(() =>
		{
			// Configure opens the form on its own thread, so the test finds it through OpenForms
			// and edits it through a ControlScheduler.
			ImageProcessor.Configure();
			ImageProcessorForm form = null;
			Assert.True(App.WaitFor(() => (form = Application.OpenForms.OfType<ImageProcessorForm>().SingleOrDefault()) != null));
			new ControlScheduler(form).ScheduleAndWait(() =>
			{
				form.Controls.OfType<ComboBox>().Single().SelectedValue = ColorMode.BlackWhite;
				form.DialogResult = DialogResult.OK;
			});
			// The OK result is stored from the form's thread, hence the wait.
			Assert.True(App.WaitFor(() => Settings.Default.ColorMode == ColorMode.BlackWhite));
			Settings.Default.ColorMode = ColorMode.Color;
			ImageProcessor.LockedMode = true;
			Assert.False(new ImageProcessorForm().Controls.OfType<ComboBox>().Single().Enabled);
			ImageProcessor.LockedMode = false;
		});
	}

	/// <summary>
	/// Known's key is a resource name and Unknown's is not, while Plain has no Description,
	/// covering each source of text.
	/// </summary>
	enum Sample
	{
		[Description("ColorMode_Grayscale")]
		Known,
		[Description("NoSuchKey")]
		Unknown,
		Plain
	}

	[Fact]
	public void EnumListTextsComeFromTheResourcesElseTheKeyOrName()
	{
		Assert.Equal(new[] { Resources.ColorMode_Grayscale, "NoSuchKey", "Plain" },
			EnumList<Sample>.GetEnumItemList(Resources.ResourceManager).Select(item => item.Description));
		Assert.Equal("ColorMode_Grayscale", EnumList<Sample>.GetEnumItemList(null)[0].Description);
	}
}
