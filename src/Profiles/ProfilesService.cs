/*
 * Manages named profiles as .profile files in the profiles folder. Create and Update store the
 * current settings and raise the matching profile event; Apply loads a stored file and makes it
 * current; Delete removes a file and clears the current profile if it was that one.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mars.inPhoto.Core.Properties;
using Mars.inPhoto.Core.Services;

namespace Mars.inPhoto.Core.Profiles
{
	public interface IProfilesService
	{
		IEnumerable<string> GetProfiles();

		void Create(string name);

		void Update(string name);

		void Apply(string name);

		void Delete(string name);
	}

	class ProfilesService : IProfilesService, IService
	{
		private readonly IMessagingService messagingService;

		public ProfilesService(IMessagingService messagingService)
		{
			this.messagingService = messagingService;
		}

		private static string FileOf(string name)
		{
			return Path.Combine(CoreSettingsProvider.ProfilesFolder, name + ".profile");
		}

		public IEnumerable<string> GetProfiles()
		{
			// Creating the folder first keeps GetFiles from failing on first use.
			Directory.CreateDirectory(CoreSettingsProvider.ProfilesFolder);
			return Directory.GetFiles(CoreSettingsProvider.ProfilesFolder, "*.profile").Select(Path.GetFileNameWithoutExtension);
		}

		public void Create(string name)
		{
			Store(name);
			Settings.Default.Profile = name;
			Settings.Default.Save();
			CoreModuleAppSettings.OnProfileChanged(name);
		}

		public void Update(string name)
		{
			Store(name);
			CoreModuleAppSettings.OnProfileUpdated(name);
		}

		public void Apply(string name)
		{
			if (!File.Exists(FileOf(name)))
			{
				messagingService.Error(string.Format(Resources.Profiles_NotFound, name));
				return;
			}
			// Set before Load, whose per-module Save then persists it; profile files never hold
			// Profile, so Load cannot overwrite it.
			Settings.Default.Profile = name;
			CoreSettingsProvider.Load(FileOf(name));
			CoreModuleAppSettings.OnProfileChanged(name);
		}

		public void Delete(string name)
		{
			File.Delete(FileOf(name));
			if (Settings.Default.Profile == name)
			{
				Settings.Default.Profile = string.Empty;
				Settings.Default.Save();
			}
		}

		private static void Store(string name)
		{
			// Raised before writing, so listeners can push their state into the settings first.
			CoreModuleAppSettings.OnProfileSaving();
			Directory.CreateDirectory(CoreSettingsProvider.ProfilesFolder);
			CoreSettingsProvider.Store(FileOf(name));
		}
	}
}
