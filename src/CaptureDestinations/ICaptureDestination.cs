/*
 * Contract for where a captured bitmap goes; IsSuccessful counts CloseApp as success, since only
 * Failed is not.
 */
using System.Drawing;

namespace Mars.inPhoto.Core.CaptureDestinations
{
	public interface ICaptureDestination
	{
		CaptureResult Save(Bitmap picture);
	}

	public enum CaptureResult
	{
		Success,
		Failed,
		CloseApp
	}

	public static class CaptureResultExtensions
	{
		public static bool IsSuccessful(this CaptureResult result)
		{
			return result != CaptureResult.Failed;
		}
	}
}
