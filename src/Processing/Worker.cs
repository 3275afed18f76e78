/*
 * Takes one camera frame, applies color processing in place and hands it to a destination; the
 * frame is disposed afterwards, and any exception is logged and reported as Failed.
 */
using System;
using ImageProcessorModule;
using Mars.Common;
using Mars.Common.Logging;
using Mars.inPhoto.Core.CaptureDestinations;

namespace Mars.inPhoto.Core.Processing
{
	public class Worker
	{
		public CaptureResult Capture(ICaptureDestination destination)
		{
			try
			{
				using (var frame = Camera.Instance.GetFrame())
				{
					ImageProcessor.Apply(frame);
					return destination.Save(frame);
				}
			}
			catch (Exception e)
			{
				Log.Error(e.ToString());
				return CaptureResult.Failed;
			}
		}
	}
}
