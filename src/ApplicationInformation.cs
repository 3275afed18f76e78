/*
 * Initializes process-wide application state from the values given to the constructor, which only
 * stores them. Initialize first passes the name, device type, product type and an empty config
 * file list to AppInfo, then loads customized strings, and only then hands the module settings to
 * CoreSettingsProvider.
 */
using System.Collections.Generic;
using System.Linq;

using Mars.Common;
using Mars.Common.Logging;
using Mars.Common.Profiles;
using Mars.inPhoto.Core.Properties;

namespace Mars.inPhoto.Core
{
	public class ApplicationInformation
	{
		private readonly string _name;

		public DeviceType DeviceType { get; private set; }
		public ProductType ProductType { get; private set; }
		public byte ProtectionCode { get; private set; }
		public ModuleAppSettings[] ModulesSettings { get; private set; }

		public IEnumerable<string> ConfigFiles { get; private set; }

		public ApplicationInformation(string name, DeviceType deviceType, ProductType productType, 
			byte protectionCode, ModuleAppSettings[] modulesSettings)
		{
			ProtectionCode = protectionCode;
			ProductType = productType;
			DeviceType = deviceType;
			ModulesSettings = modulesSettings;
			_name = name;
		}

		/// <summary>
		/// Application info is set up before the settings provider, so settings initialization runs
		/// after AppInfo.Init and the customized strings are in place.
		/// </summary>
		internal void Initialize()
		{
			InitAppInfo();
			InitSettings();
		}

		void InitSettings()
		{
			CoreSettingsProvider.Init(this.ModulesSettings);
		}

		void InitAppInfo()
		{
			// setup list of config files
			ConfigFiles = Enumerable.Empty<string>();

			// initialize the application info
			AppInfo.Init(
				_name,
				DeviceType,
				ProductType,
				ConfigFiles.ToArray());

			// load customized strings
			AppInfo.LoadCustomizedStrings();
		}
	}
}
