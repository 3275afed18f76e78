/*
 * Module settings for the core, plus static profile events raised through the internal On methods
 * by the profile and settings code. Each event starts with an empty handler, so raising it never
 * meets null; the sender is always null.
 */
using System;
using System.Configuration;
using Mars.Common;
using Mars.Common.Profiles;

namespace Mars.inPhoto.Core
{
	public class CoreModuleAppSettings : ModuleAppSettings
	{
		public static event EventHandler<EventArgs<string>> ProfileChanged = delegate { };
		public static event EventHandler<EventArgs<string>> ProfileUpdated = delegate { };
		public static event EventHandler ProfileSaving = delegate { };
		public static event EventHandler LatestProfileModified = delegate { };

		public CoreModuleAppSettings(ApplicationSettingsBase settings) : base(settings)
		{
		}

		internal static void OnProfileChanged(string name)
		{
			ProfileChanged(null, new EventArgs<string>(name));
		}

		internal static void OnProfileUpdated(string name)
		{
			ProfileUpdated(null, new EventArgs<string>(name));
		}

		internal static void OnProfileSaving()
		{
			ProfileSaving(null, EventArgs.Empty);
		}

		/// <summary>
		/// Raised by CoreSettingsProvider when an edit changes a setting while a profile is active.
		/// </summary>
		internal static void OnLatestProfileModified()
		{
			LatestProfileModified(null, EventArgs.Empty);
		}
	}
}
