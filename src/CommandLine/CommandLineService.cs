/*
 * Turns arguments into CommandLineOptions. Each switch is matched case-insensitively, and any
 * argument that is neither a known switch nor a /profile: prefix stops parsing with an error
 * message and a null result.
 */
using Mars.inPhoto.Core.Properties;
using Mars.inPhoto.Core.Services;

namespace Mars.inPhoto.Core.CommandLine
{
	public interface ICommandLineService
	{
		CommandLineOptions Parse();
	}

	public class CommandLineService : ICommandLineService
	{
		private const string ProfileOption = "/profile:";
		private readonly string[] args;
		private readonly IMessagingService messagingService;

		public CommandLineService(string[] args, IMessagingService messagingService)
		{
			this.args = args;
			this.messagingService = messagingService;
		}

		public CommandLineOptions Parse()
		{
			var options = new CommandLineOptions();
			foreach (string arg in args)
			{
				switch (arg.ToLowerInvariant())
				{
					case "/shutdown": options.Shutdown = true; break;
					case "/activate": options.Activate = true; break;
					// When both /compact and /normal appear, the later one wins.
					case "/compact": options.WindowMode = WindowMode.Compact; break;
					case "/normal": options.WindowMode = WindowMode.Normal; break;
					case "/twain": options.Twain = true; break;
					case "/wia": options.Wia = true; break;
					case "/capture": options.Capture = true; break;
					default:
						if (!arg.ToLowerInvariant().StartsWith(ProfileOption))
						{
							messagingService.Error(string.Format(Resources.CommandLine_Unknown, arg));
							return null;
						}
						// The name keeps its original case; for example /PROFILE:Studio gives
						// Studio, and a bare /profile: gives an empty name.
						options.Profile = arg.Substring(ProfileOption.Length);
						break;
				}
			}
			return options;
		}
	}
}
