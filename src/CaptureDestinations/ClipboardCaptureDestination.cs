using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Mars.inPhoto.Core.CaptureDestinations
{
	public class ClipboardCaptureDestination : ICaptureDestination, IService
	{
		/// <summary>
		/// The clipboard takes data only from a single-threaded apartment.
		/// </summary>
		public CaptureResult Save(Bitmap picture)
		{
			var copy = new Bitmap(picture);
			var thread = new Thread(() => Clipboard.SetImage(copy));
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			thread.Join();
			return CaptureResult.Success;
		}
	}
}
