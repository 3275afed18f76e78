/*
 * Stores the voice settings per user through .NET application settings and exposes one shared,
 * synchronized instance that the options page reads and saves. The countdown starts at 3 seconds.
 */
using System.Configuration;

namespace Mars.inPhoto.Voice
{
	public sealed class VoiceSettings : ApplicationSettingsBase
	{
		public static readonly VoiceSettings Default = (VoiceSettings)Synchronized(new VoiceSettings());

		[UserScopedSetting]
		public bool VoiceCommands { get { return (bool)this["VoiceCommands"]; } set { this["VoiceCommands"] = value; } }

		[UserScopedSetting, DefaultSettingValue("3")]
		public int CountDownSeconds { get { return (int)this["CountDownSeconds"]; } set { this["CountDownSeconds"] = value; } }
	}
}
