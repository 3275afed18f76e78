/*
 * User interface for profiles: a wizard to name a new profile, a context menu to apply one, a
 * confirmation to overwrite the current one, and a small manager to delete profiles. All actual
 * work goes through IProfilesService.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mars.Common.Wizard;
using Mars.inPhoto.Core.Properties;
using Mars.inPhoto.Core.Services;
using Mars.inPhoto.Core.UI;

namespace Mars.inPhoto.Core.Profiles
{
	public interface IProfilesUI
	{
		void NewProfile();

		void ShowSelectProfileMenu(Point location);

		void ShowUpdateProfile();

		void ShowManager();
	}

	class ProfilesUI : IProfilesUI, IService
	{
		private readonly IProfilesService profilesService;
		private readonly IMessagingService messagingService;
		private readonly Func<IMasterForm> wizardFactory;
		private readonly IMainForm mainForm;

		public ProfilesUI(IProfilesService profilesService, IMessagingService messagingService, Func<IMasterForm> wizardFactory, IMainForm mainForm)
		{
			this.profilesService = profilesService;
			this.messagingService = messagingService;
			this.wizardFactory = wizardFactory;
			this.mainForm = mainForm;
		}

		public void NewProfile()
		{
			using (IMasterForm wizard = wizardFactory())
			{
				var name = new TextBox { Width = 300 };
				wizard.AddPage(new Label { Text = Resources.Profiles_Name, AutoSize = true });
				wizard.AddPage(name);
				wizard.Finishing += (s, e) =>
				{
					// A name that is empty after trimming keeps the wizard open and shows an
					// error.
					e.Cancel = name.Text.Trim().Length == 0;
					if (e.Cancel)
					{
						messagingService.Error(Resources.Profiles_EmptyName);
					}
				};
				if (wizard.ShowDialog() == DialogResult.OK)
				{
					// The trimmed name becomes the file name and the current profile.
					profilesService.Create(name.Text.Trim());
				}
			}
		}

		public void ShowSelectProfileMenu(Point location)
		{
			var menu = new ContextMenuStrip();
			foreach (string name in profilesService.GetProfiles())
			{
				// Each item captures its own name, so clicking it applies that profile.
				menu.Items.Add(name, null, (s, e) => profilesService.Apply(name));
			}
			// The location is relative to the main form's right panel.
			menu.Show(mainForm.RightPanel, location);
		}

		public void ShowUpdateProfile()
		{
			string name = Settings.Default.Profile;
			// With no current profile, updating means creating a new one.
			if (string.IsNullOrEmpty(name))
			{
				NewProfile();
			}
			else if (messagingService.Confirm(string.Format(Resources.Profiles_ConfirmUpdate, name)))
			{
				profilesService.Update(name);
			}
		}

		public void ShowManager()
		{
			// The form is disposed, with its list and button, when the dialog closes.
			using (var form = new Form { Text = Resources.Main_ProfileManager.TrimEnd('.'), StartPosition = FormStartPosition.CenterParent })
			{
				var list = new ListBox { Dock = DockStyle.Fill, DataSource = profilesService.GetProfiles().ToList() };
				var delete = new Button { Text = Resources.Profiles_Delete, Dock = DockStyle.Bottom };
				delete.Click += (s, e) =>
				{
					// Clicking with nothing selected does nothing.
					if (list.SelectedItem != null)
					{
						profilesService.Delete((string)list.SelectedItem);
						// Rebinding reloads the names from disk so the deleted one disappears.
						list.DataSource = profilesService.GetProfiles().ToList();
					}
				};
				form.Controls.Add(list);
				form.Controls.Add(delete);
				form.ShowDialog();
			}
		}
	}
}
