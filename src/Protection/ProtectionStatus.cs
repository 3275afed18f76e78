/*
 * DemoMode is true when the protection key check fails for the given code.
 */
using Mars.Common;

namespace Mars.inPhoto.Core.Protection
{
	public static class ProtectionStatus
	{
		public static bool DemoMode { get; private set; }

		public static void Check(byte protectionCode)
		{
			DemoMode = !ProtectionKey.Check(protectionCode);
		}
	}
}
