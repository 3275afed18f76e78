// Replacement of the maker's logger: writes each line to standard error.
using System;

namespace Mars.Common.Logging
{
	public static class Log
	{
		public static void Error(string message)
		{
			Console.Error.WriteLine("ERROR " + message);
		}

		public static void InfoFormat(string format, params object[] args)
		{
			Console.Error.WriteLine("INFO " + format, args);
		}

		public static void DebugFormat(string format, params object[] args)
		{
			Console.Error.WriteLine("DEBUG " + format, args);
		}
	}
}

namespace Mars.Common.Exceptions
{
	public class MarsException : Exception
	{
		public MarsException(string message) : base(message)
		{
		}
	}
}
