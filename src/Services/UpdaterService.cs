/*
 * Checks the version reported by UpdateServer against this assembly's version and reports the
 * result through the messaging service. With silent set, only a newer version produces a message.
 */
using System;
using Mars.Common;
using Mars.inPhoto.Core.Properties;

namespace Mars.inPhoto.Core.Services
{
	public interface IUpdaterService
	{
		void CheckUpdate(bool silent);
	}

	class UpdaterService : IUpdaterService, IService
	{
		private readonly IMessagingService messagingService;

		public UpdaterService(IMessagingService messagingService)
		{
			this.messagingService = messagingService;
		}

		public void CheckUpdate(bool silent)
		{
			Version latest = UpdateServer.GetLatestVersion();
			// A null latest counts as no update, so a non-silent check still reports Update_None.
			if (latest != null && latest > GetType().Assembly.GetName().Version)
			{
				messagingService.Info(string.Format(Resources.Update_Available, latest));
			}
			else if (!silent)
			{
				messagingService.Info(Resources.Update_None);
			}
		}
	}
}
