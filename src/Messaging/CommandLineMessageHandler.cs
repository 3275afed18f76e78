/*
 * Turns a parsed command line into calls on the message handler and the profiles service. Shutdown
 * ends processing at once. Otherwise activation, profile, window mode, Twain or WIA mode and
 * capture run in that order.
 */
using System;
using Mars.Common.Logging;
using Mars.inPhoto.Core.CommandLine;
using Mars.inPhoto.Core.Profiles;
using Mars.inPhoto.Core.UI;

namespace Mars.inPhoto.Core.Messaging
{
	class CommandLineMessageHandler : ICommandLineMessageHandler, IService
	{
		/// <summary>
		/// Lazy wrappers delay creating the handler and profiles service until a flag first needs
		/// them.
		/// </summary>
		private readonly Lazy<IMessageHandler> _handler;
		private readonly Lazy<IProfilesService> _profilesService;

		public CommandLineMessageHandler(
			Lazy<IMessageHandler> handler,
			Lazy<IProfilesService> profilesService)
		{
			this._handler = handler;
			this._profilesService = profilesService;
		}

		public void Handle(CommandLineMessage message)
		{
			if (message.CmdLine.Shutdown)
			{
				_handler.Value.Shutdown();
				return;
			}

			if (message.CmdLine.Activate)
			{
				_handler.Value.Activate();
			}

			if (!String.IsNullOrEmpty(message.CmdLine.Profile))
			{
				_profilesService.Value.Apply(message.CmdLine.Profile);
			}

			// Keep leaves the window alone. Compact passes true, and any other mode passes false.
			if (message.CmdLine.WindowMode != CommandLine.WindowMode.Keep)
			{
				bool compact = (message.CmdLine.WindowMode == CommandLine.WindowMode.Compact);
				_handler.Value.SetCompactMode(compact);
			}

			// if activate not used, twain and wia can set after app initialized
			bool activateNotUsed = !message.CmdLine.Activate;

			if (message.CmdLine.Twain)
			{
				if (activateNotUsed)
				{
					_handler.Value.SetTwainMode();
				}
			}

			if (message.CmdLine.Wia)
			{
				if (activateNotUsed)
				{
					_handler.Value.SetWiaMode();
				}
			}

			if (message.CmdLine.Capture)
			{
				_handler.Value.Capture();
			}
		}
	}
}
