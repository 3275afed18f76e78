/*
 * Envelope for command-line options; serializable because it crosses the named pipe to a running
 * instance, where a handler acts on it.
 */
using System;
using Mars.inPhoto.Core.CommandLine;

namespace Mars.inPhoto.Core.Messaging
{
	[Serializable]
	public class CommandLineMessage
	{
		public CommandLineOptions CmdLine { get; private set; }

		public CommandLineMessage(CommandLineOptions cmdLine)
		{
			CmdLine = cmdLine;
		}
	}

	public interface ICommandLineMessageHandler
	{
		void Handle(CommandLineMessage message);
	}
}
