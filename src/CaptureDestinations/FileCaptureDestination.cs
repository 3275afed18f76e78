/*
 * Saves a capture as a JPEG named by the current local time, in the configured folder or in My
 * Pictures when none is set.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Mars.inPhoto.Core.Properties;

namespace Mars.inPhoto.Core.CaptureDestinations
{
	public class FileCaptureDestination : ICaptureDestination, IService
	{
		public CaptureResult Save(Bitmap picture)
		{
			string folder = Settings.Default.CaptureFolder;
			if (string.IsNullOrEmpty(folder))
			{
				folder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
			}
			Directory.CreateDirectory(folder);
			// Millisecond precision keeps the names of rapid captures apart.
			picture.Save(Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".jpg"), ImageFormat.Jpeg);
			return CaptureResult.Success;
		}
	}
}
