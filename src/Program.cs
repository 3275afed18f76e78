/*
 * Entry point: builds the Autofac container and runs the Bootstrapper inside it, disposing the
 * container when the application ends.
 */
using System;
using System.Windows.Forms;
using Autofac;
using Mars.Common;
using Mars.Common.Profiles;
using Mars.inPhoto.Core.Properties;
using Mars.inPhoto.Core.Protection;
using Mars.inPhoto.Voice;

namespace Mars.inPhoto.Core
{
	static class Program
	{
		/// <summary>
		/// WinForms needs the main thread in a single-threaded apartment.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			using (var container = Start(args).Build())
			{
				container.Resolve<Bootstrapper>().Run();
			}
		}

		/// <summary>
		/// Application information, settings and protection first, then the registrations.
		/// </summary>
		internal static ContainerBuilder Start(string[] args)
		{
			var information = new ApplicationInformation("Photo Capture", DeviceType.Camera, ProductType.Standard, 1,
				new ModuleAppSettings[] { new CoreModuleAppSettings(Settings.Default), new ModuleAppSettings(VoiceSettings.Default) });
			information.Initialize();
			// Sets the demo-mode flag from the protection code before any service is registered.
			ProtectionStatus.Check(information.ProtectionCode);
			var builder = new ContainerBuilder();
			// Registrations come from CoreModule, which receives the raw arguments.
			builder.RegisterModule(new CoreModule(args));
			return builder;
		}
	}
}
