/*
 * Autofac module that wires up the application's main window, UI scheduler, bootstrapper,
 * command-line service, wizard and image processor forms, messenger, worker and options pages. The
 * MainForm singleton is also the Form that the scheduler is built over, and the command-line
 * arguments given to the module constructor reach the container through the CommandLineService
 * registration.
 */
using System.Reflection;
using System.Windows.Forms;
using Autofac;
using ImageProcessorModule;
using Mars.Common;
using Mars.Common.Wizard;
using Mars.inPhoto.Core.Messaging;
using Mars.inPhoto.Core.Messaging.SlaveMode;
using Mars.inPhoto.Core.Processing;
using Mars.inPhoto.Core.Properties;
using Mars.Common.Logging;
using Mars.inPhoto.Core.UI;
using Mars.inPhoto.Voice;
using Mars.inPhoto.Core.Concurrency;
using Mars.inPhoto.Core.CommandLine;
using Mars.inPhoto.Core.Services;

namespace Mars.inPhoto.Core
{
	public class CoreModule : ModuleBase
	{
		private readonly string[] _args;

		public CoreModule(string[] args)
		{
			_args = args;
		}

		protected override void Load(ContainerBuilder builder)
		{
			base.Load(builder);

			// Main windows
 			var icon = Resources.inphotoid;
 			builder.RegisterInstance(icon).AsSelf();
			
			// MainForm as System.Windows.Forms.Form: 
			builder.RegisterType<MainForm>()
				.AsImplementedInterfaces()
				.As<Form>()
				.SingleInstance();

			// Use the Form for control scheduler
			builder.Register(c => new ControlScheduler(c.Resolve<Form>()))
				.As<System.Reactive.Concurrency.IScheduler>()
				.SingleInstance();


			builder.RegisterType<Bootstrapper>().AsSelf().SingleInstance();

			// The args captured by the module constructor go to the one shared CommandLineService.
			builder.Register(c => new CommandLineService(_args, c.Resolve<IMessagingService>()))
				.As<ICommandLineService>()
				.SingleInstance();

			// No lifetime is given, so Autofac's default applies and each resolve builds a new
			// MasterForm.
			builder.Register(c => new MasterForm { Text = Resources.NewProfileWizard }).As<IMasterForm>();
			builder.RegisterType<ImageProcessorForm>().AsSelf();

			// Msg processing messenger
			builder.Register(c => new InphotoMessenger(AppInfo.ProductName, c.Resolve<ICommandLineMessageHandler>()))
				.AsImplementedInterfaces();

			// worker
			builder.RegisterType<Worker>().AsSelf();

			// Options pages come from this assembly and from the one that contains
			// VoiceOptionsPage.
			RegisterOptionsPages(builder, Assembly.GetExecutingAssembly());
			RegisterOptionsPages(builder, Assembly.GetAssembly(typeof(VoiceOptionsPage)));
		}
	}
}
