// Replacement of the maker's module settings: one module's settings as profiles see them.
using System.Configuration;

namespace Mars.Common.Profiles
{
	public class ModuleAppSettings
	{
		public ApplicationSettingsBase Settings { get; private set; }

		public ModuleAppSettings(ApplicationSettingsBase settings)
		{
			Settings = settings;
		}
	}
}
