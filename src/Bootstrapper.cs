/*
 * Decides whether this process becomes the running instance. The parsed command line is first sent
 * to an instance that may already run; only when that fails does this process build the main form,
 * listen for later messages, start the TWAIN and WIA adapters and run the message loop. The lazy
 * presenter and form mean a forwarding process never creates them.
 */
using System;
using System.Windows.Forms;
using Mars.inPhoto.Core.CommandLine;
using Mars.inPhoto.Core.Messaging;
using Mars.inPhoto.Core.Messaging.SlaveMode;
using Mars.inPhoto.Core.UI;

namespace Mars.inPhoto.Core
{
	public class Bootstrapper
	{
		private readonly ICommandLineService commandLineService;
		private readonly IInphotoMessenger messenger;
		private readonly ICommandLineMessageHandler messageHandler;
		private readonly Lazy<IMainFormPresenter> presenter;
		private readonly Lazy<Form> form;

		public Bootstrapper(ICommandLineService commandLineService, IInphotoMessenger messenger,
			ICommandLineMessageHandler messageHandler, Lazy<IMainFormPresenter> presenter, Lazy<Form> form)
		{
			this.commandLineService = commandLineService;
			this.messenger = messenger;
			this.messageHandler = messageHandler;
			this.presenter = presenter;
			this.form = form;
		}

		public void Run()
		{
			CommandLineOptions options = commandLineService.Parse();
			if (options == null)
			{
				return;
			}
			var message = new CommandLineMessage(options);
			// True means another instance took the message, so this one exits.
			if (messenger.Send(message))
			{
				return;
			}

			Form mainForm = form.Value;
			presenter.Value.SetMainForm((IMainForm)mainForm);
			mainForm.Shown += (s, e) => messageHandler.Handle(message);
			messenger.Start();
			TwainMessenger.Instance.Start();
			WiaMessenger.Instance.Start();
			Application.Run(mainForm);
			TwainMessenger.Instance.Stop();
			WiaMessenger.Instance.Stop();
		}
	}
}
