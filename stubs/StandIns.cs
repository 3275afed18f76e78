// Stand-ins for what the program talks to: the camera, the protection key, the speech recognizer
// and the update server (see the README).
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using Mars.Common.Exceptions;

namespace Mars.Common
{
	public class Camera
	{
		public static readonly Camera Instance = new Camera();
		private Bitmap picture;

		public void Start()
		{
			string file = Environment.GetEnvironmentVariable("CAMERA_IMAGE");
			if (!string.IsNullOrEmpty(file))
			{
				if (!File.Exists(file))
				{
					throw new MarsException("No camera picture at " + file);
				}
				using (var image = Image.FromFile(file))
				{
					picture = new Bitmap(image);
				}
				return;
			}
			picture = new Bitmap(640, 480);
			using (var g = Graphics.FromImage(picture))
			{
				for (int i = 0; i < 8; i++)
				{
					using (var brush = new SolidBrush(Color.FromArgb((i & 1) * 255, (i >> 1 & 1) * 255, (i >> 2 & 1) * 255)))
					{
						g.FillRectangle(brush, i * 80, 0, 80, 480);
					}
				}
			}
		}

		public Bitmap GetFrame()
		{
			lock (this)
			{
				return new Bitmap(picture);
			}
		}
	}

	public static class ProtectionKey
	{
		public static bool Check(byte protectionCode)
		{
			return false;
		}
	}

	public class SpeechRecognizer
	{
		public event EventHandler<EventArgs<string>> Recognized = delegate { };

		public void Start()
		{
			new Thread(() =>
			{
				string line;
				while ((line = Console.In.ReadLine()) != null)
				{
					Recognized(this, new EventArgs<string>(line.Trim()));
				}
			}) { IsBackground = true }.Start();
		}
	}

	public static class UpdateServer
	{
		public static Version GetLatestVersion()
		{
			Version version;
			Version.TryParse(Environment.GetEnvironmentVariable("UPDATE_VERSION"), out version);
			return version;
		}
	}
}
