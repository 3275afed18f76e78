/*
 * Options parsed from the command line, serializable so they can travel inside a message to a
 * running instance. WindowMode defaults to Keep.
 */
using System;

namespace Mars.inPhoto.Core.CommandLine
{
	public enum WindowMode
	{
		Keep,
		Normal,
		Compact
	}

	[Serializable]
	public class CommandLineOptions
	{
		public bool Shutdown { get; set; }
		public bool Activate { get; set; }
		public string Profile { get; set; }
		public WindowMode WindowMode { get; set; }
		public bool Twain { get; set; }
		public bool Wia { get; set; }
		public bool Capture { get; set; }
	}
}
