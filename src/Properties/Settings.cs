/*
 * User-scoped application settings of the core module, reached through one shared Default
 * instance. Each property reads and writes the entry of the same name, and those names are what
 * CoreSettingsProvider stores in profiles and what SettingChanging reports.
 */
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using ImageProcessorModule;

namespace Mars.inPhoto.Core.Properties
{
	internal sealed class Settings : ApplicationSettingsBase
	{
		public static readonly Settings Default = (Settings)Synchronized(new Settings());

		/// <summary>
		/// Name of the current profile; empty means none is active, which also stops modification
		/// notices.
		/// </summary>
		[UserScopedSetting, DefaultSettingValue("")]
		public string Profile { get { return (string)this["Profile"]; } set { this["Profile"] = value; } }

		[UserScopedSetting]
		public Point MainFormLocation { get { return (Point)this["MainFormLocation"]; } set { this["MainFormLocation"] = value; } }

		[UserScopedSetting]
		public Size MainFormSize { get { return (Size)this["MainFormSize"]; } set { this["MainFormSize"] = value; } }

		[UserScopedSetting]
		public FormWindowState MainFormWindowState { get { return (FormWindowState)this["MainFormWindowState"]; } set { this["MainFormWindowState"] = value; } }

		[UserScopedSetting]
		public bool CompactMode { get { return (bool)this["CompactMode"]; } set { this["CompactMode"] = value; } }

		/// <summary>
		/// Edited on the General options page, as are the next two.
		/// </summary>
		[UserScopedSetting]
		public bool HideToTray { get { return (bool)this["HideToTray"]; } set { this["HideToTray"] = value; } }

		[UserScopedSetting]
		public bool CloseOnCapture { get { return (bool)this["CloseOnCapture"]; } set { this["CloseOnCapture"] = value; } }

		[UserScopedSetting]
		public bool TouchscreenInterface { get { return (bool)this["TouchscreenInterface"]; } set { this["TouchscreenInterface"] = value; } }

		/// <summary>
		/// Empty sends captures to My Pictures.
		/// </summary>
		[UserScopedSetting, DefaultSettingValue("")]
		public string CaptureFolder { get { return (string)this["CaptureFolder"]; } set { this["CaptureFolder"] = value; } }

		/// <summary>
		/// Read by ImageProcessor.Apply for every capture; Color leaves frames untouched.
		/// </summary>
		[UserScopedSetting]
		public ColorMode ColorMode { get { return (ColorMode)this["ColorMode"]; } set { this["ColorMode"] = value; } }

		/// <summary>
		/// Base64 SHA-256 of the admin password, or empty; an empty value is matched by an empty
		/// entry.
		/// </summary>
		[UserScopedSetting, DefaultSettingValue("")]
		public string AdminPassword { get { return (string)this["AdminPassword"]; } set { this["AdminPassword"] = value; } }

		[UserScopedSetting]
		public bool LockedMode { get { return (bool)this["LockedMode"]; } set { this["LockedMode"] = value; } }

		/// <summary>
		/// HandleApplicationExit switches LockedMode on when this is set.
		/// </summary>
		[UserScopedSetting]
		public bool LockOnExit { get { return (bool)this["LockOnExit"]; } set { this["LockOnExit"] = value; } }
	}
}
