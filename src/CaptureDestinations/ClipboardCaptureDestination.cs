using System.Drawing;
using System.Windows.Forms;

namespace Mars.inPhoto.Core.CaptureDestinations
{
	public class ClipboardCaptureDestination : ICaptureDestination, IService
	{
		public CaptureResult Save(Bitmap picture)
		{
			Clipboard.SetImage(new Bitmap(picture));
			return CaptureResult.Success;
		}
	}
}
