/*
 * Saves and restores every module's settings as profile files. Init records the modules and
 * watches their changes; Store writes one Key=value line per setting except Profile, and Load
 * reads such a file back. Keys join the settings class name and the property name, as in
 * Settings.CaptureFolder; values use invariant conversion.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using Mars.Common;
using Mars.Common.Profiles;
using Mars.inPhoto.Core.Properties;

namespace Mars.inPhoto.Core
{
	public static class CoreSettingsProvider
	{
		private static ModuleAppSettings[] modules;
		/// <summary>
		/// Set during Load so that applying a profile does not count as modifying it.
		/// </summary>
		private static bool applying;

		public static string ProfilesFolder
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppInfo.ProductName, "Profiles"); }
		}

		public static void Init(ModuleAppSettings[] modulesSettings)
		{
			modules = modulesSettings;
			foreach (var module in modules)
			{
				var settings = module.Settings;
				settings.SettingChanging += (s, e) =>
				{
					// Reports only changes made outside Load, to settings other than Profile,
					// while a profile is active, and with a value that differs.
					if (!applying && e.SettingName != "Profile" && !string.IsNullOrEmpty(Settings.Default.Profile)
						&& !Equals(settings[e.SettingName], e.NewValue))
					{
						CoreModuleAppSettings.OnLatestProfileModified();
					}
				};
			}
		}

		public static void Store(string file)
		{
			File.WriteAllLines(file,
				from module in modules
				from SettingsProperty property in module.Settings.Properties
				where property.Name != "Profile"
				select Key(module, property) + "=" + TypeDescriptor.GetConverter(property.PropertyType).ConvertToInvariantString(module.Settings[property.Name]));
		}

		public static void Load(string file)
		{
			// Splitting at the first '=' lets values contain '='; a line without '=' or a repeated
			// key throws here, before any setting changes.
			var values = File.ReadAllLines(file).Select(line => line.Split(new[] { '=' }, 2)).ToDictionary(pair => pair[0], pair => pair[1]);
			applying = true;
			try
			{
				foreach (var module in modules)
				{
					foreach (SettingsProperty property in module.Settings.Properties)
					{
						string value;
						if (values.TryGetValue(Key(module, property), out value))
						{
							module.Settings[property.Name] = TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(value);
						}
					}
					module.Settings.Save();
				}
			}
			finally
			{
				applying = false;
			}
		}

		private static string Key(ModuleAppSettings module, SettingsProperty property)
		{
			return module.Settings.GetType().Name + "." + property.Name;
		}
	}
}
