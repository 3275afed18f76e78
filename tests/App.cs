/*
 * Each App builds the container from Program.Start, replaces IMessagingService with a Messages
 * recorder, and waits for the form's Shown event. Run marshals a test body onto the shared
 * message-loop thread. WaitFor polls while pumping messages so timers and UI-scheduled work
 * progress there.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Autofac;
using Mars.inPhoto.Core;
using Mars.inPhoto.Core.Properties;
using Mars.inPhoto.Core.Services;
using Mars.inPhoto.Core.UI;
using Mars.inPhoto.Voice;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The main window as the program starts it; every test runs on one UI thread.
/// </summary>
class App
{
	private static readonly Control ui = StartUiThread();
	public readonly Messages Messages = new Messages();
	public readonly IContainer Container;
	public readonly MainForm Form;
	public readonly MainFormPresenter Presenter;

	public App()
	{
		ContainerBuilder builder = Program.Start(new string[0]);
		// Autofac lets the last registration win, so messages are recorded instead of shown.
		builder.RegisterInstance(Messages).As<IMessagingService>();
		Container = builder.Build();
		Form = (MainForm)Container.Resolve<Form>();
		Presenter = Container.Resolve<MainFormPresenter>();
		Presenter.SetMainForm(Form);
		bool shown = false;
		Form.Shown += (s, e) => shown = true;
		Form.Show();
		WaitFor(() => shown);
	}

	public Control Button(int index)
	{
		return Form.RightPanel.Controls[0].Controls[index];
	}

	private static Control StartUiThread()
	{
		// Mono's Reset clears only the values already read from the last run's user settings.
		Settings.Default.CloseOnCapture.ToString();
		VoiceSettings.Default.VoiceCommands.ToString();
		Settings.Default.Reset();
		VoiceSettings.Default.Reset();
		// The handle is created on the new thread, so Invoke on this control runs code there.
		var control = new Control();
		var ready = new ManualResetEvent(false);
		new Thread(() =>
		{
			control.CreateControl();
			ready.Set();
			Application.Run();
		}) { IsBackground = true }.Start();
		ready.WaitOne();
		return control;
	}

	public static void Run(Action test)
	{
		ui.Invoke(test);
	}

	public static bool WaitFor(Func<bool> condition, int milliseconds = 10000)
	{
		// The condition is checked every 20 ms, and only sleeps are counted. With the default it
		// gives up after 10000 ms of sleeps, which is 501 checks.
		for (int waited = 0; !condition(); waited += 20)
		{
			if (waited >= milliseconds)
			{
				return false;
			}
			Application.DoEvents();
			Thread.Sleep(20);
		}
		return true;
	}
}

/// <summary>
/// Records every message instead of showing it. Confirm always agrees, and AskPassword returns
/// queued answers in order, throwing once the queue is empty.
/// </summary>
class Messages : IMessagingService
{
	public readonly List<string> Shown = new List<string>();
	public readonly Queue<string> Answers = new Queue<string>();

	public void Error(string text) { Shown.Add(text); }
	public void Info(string text) { Shown.Add(text); }
	public bool Confirm(string text) { Shown.Add(text); return true; }
	public string AskPassword(string text) { return Answers.Dequeue(); }
}
