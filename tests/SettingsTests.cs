/*
 * Tests profiles across core and voice settings, the admin password and lock, lock on exit across
 * two starts, the options dialog and the voice capture phrase, each through a full App. Dialog
 * steps are answered from the Messages queue or by a timer acting on the open modal form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autofac;
using Mars.inPhoto.Core;
using Mars.inPhoto.Core.Profiles;
using Mars.inPhoto.Core.Properties;
using Mars.inPhoto.Core.Services;
using Mars.inPhoto.Voice;
using Xunit;

public class SettingsTests
{
	[Fact]
	public void ProfileStoresAndAppliesEveryModuleAndShowsChanges()
	{
		App.Run(() =>
		{
			var app = new App();
			var profiles = app.Container.Resolve<IProfilesService>();
			var events = new List<string>();
			CoreModuleAppSettings.ProfileSaving += (s, e) => events.Add("Saving");
			CoreModuleAppSettings.ProfileChanged += (s, e) => events.Add("Changed " + e.Data);
			Settings.Default.HideToTray = true;
			VoiceSettings.Default.CountDownSeconds = 5;
			// Creating a profile saves first, then switches to it. The profile button shows the
			// name, with a trailing * once a setting differs.
			profiles.Create("Test");
			Assert.Equal(new[] { "Saving", "Changed Test" }, events);
			Assert.Equal("Profile: Test", app.Button(4).Text);
			Settings.Default.HideToTray = false;
			Assert.Equal("Profile: Test*", app.Button(4).Text);
			profiles.Update("Test");
			Assert.Equal("Profile: Test", app.Button(4).Text);
			Settings.Default.HideToTray = true;
			VoiceSettings.Default.CountDownSeconds = 2;
			// Apply brings back the last stored values: HideToTray false from Update, and five
			// seconds from Create, covering both modules.
			profiles.Apply("Test");
			Assert.False(Settings.Default.HideToTray);
			Assert.Equal(5, VoiceSettings.Default.CountDownSeconds);
			Assert.Equal("Profile: Test", app.Button(4).Text);
			profiles.Delete("Test");
			Assert.Equal("", Settings.Default.Profile);
			Assert.Equal("Profile", app.Button(4).Text);
			Assert.DoesNotContain("Test", profiles.GetProfiles());
		});
	}

	[Fact]
	public void LockNeedsThePasswordToUnlock()
	{
		App.Run(() =>
		{
			var app = new App();
			var auth = app.Container.Resolve<IAuthorizationService>();
			// Two answers go to each password change, a mismatch and then a match, and one to each
			// unlock attempt. Locking asks nothing.
			foreach (string answer in new[] { "one", "two", "secret", "secret", "wrong", "secret" })
			{
				app.Messages.Answers.Enqueue(answer);
			}
			auth.ChangePassword();
			Assert.Equal(new[] { Resources.Auth_PasswordMismatch }, app.Messages.Shown);
			auth.ChangePassword();
			Assert.NotEqual("secret", Settings.Default.AdminPassword);
			auth.ToggleLockedMode();
			Assert.False(app.Button(3).Enabled);
			auth.ToggleLockedMode();
			Assert.Equal(Resources.Auth_WrongPassword, app.Messages.Shown.Last());
			Assert.True(auth.LockedMode);
			auth.ToggleLockedMode();
			Assert.True(app.Button(3).Enabled);
		});
	}

	[Fact]
	public void LockOnExitLocksTheNextStart()
	{
		App.Run(() =>
		{
			var app = new App();
			// The test relies on Close saving settings, and Reload reads them back for the second
			// App.
			app.Container.Resolve<IAuthorizationService>().ToggleLockOnExit();
			app.Form.Close();
			Settings.Default.Reload();
			var auth = new App().Container.Resolve<IAuthorizationService>();
			Assert.True(auth.LockedMode && auth.LockOnExit);
			Settings.Default.Reset();
		});
	}

	[Fact]
	public void OptionsOkStoresEveryPageAndCancelDropsThem()
	{
		App.Run(() =>
		{
			var app = new App();
			foreach (var result in new[] { DialogResult.Cancel, DialogResult.OK })
			{
				// ShowDialog runs a modal loop on this thread, so a timer set first acts inside
				// it. It ticks an option on the first two pages and closes with the given result.
				var timer = new Timer { Interval = 100, Enabled = true };
				timer.Tick += (s, e) =>
				{
					timer.Dispose();
					var options = Application.OpenForms.Cast<Form>().Last();
					var pages = options.Controls.OfType<TabControl>().Single().TabPages;
					((CheckBox)pages[0].Controls[0].Controls[1]).Checked = true;
					((CheckBox)pages[1].Controls[0].Controls[0]).Checked = true;
					options.DialogResult = result;
				};
				((ToolStripMenuItem)app.Form.MainMenuStrip.Items[3]).DropDownItems[0].PerformClick();
				Assert.Equal(result == DialogResult.OK, Settings.Default.CloseOnCapture && VoiceSettings.Default.VoiceCommands);
			}
			Settings.Default.CloseOnCapture = VoiceSettings.Default.VoiceCommands = false;
		});
	}

	[Fact]
	public void CapturePhraseCountsDownAndCaptures()
	{
		App.Run(() =>
		{
			VoiceSettings.Default.VoiceCommands = true;
			VoiceSettings.Default.CountDownSeconds = 1;
			string folder = MainWindowTests.NewCaptureFolder();
			// The recognizer reads phrases from standard input. hello is not the capture phrase,
			// so no folder appears within 1.5 seconds.
			Console.SetIn(new StringReader("hello\n"));
			new App();
			Assert.False(App.WaitFor(() => Directory.Exists(folder), 1500));
			// The first recognizer stopped at the end of its input, so a second App reads this
			// one.
			Console.SetIn(new StringReader("Capture\n"));
			// With one second, the label shows 1 on the first tick, then hides as the capture
			// runs.
			Label countDown = new App().Form.MainPanel.Controls[0].Controls.OfType<Label>().Single();
			Assert.True(App.WaitFor(() => countDown.Visible && countDown.Text == "1"));
			Assert.True(App.WaitFor(() => Directory.Exists(folder)));
			VoiceSettings.Default.VoiceCommands = false;
		});
	}
}
