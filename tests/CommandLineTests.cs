/*
 * Tests how command-line switches are parsed, how CommandLineMessageHandler turns options into
 * calls on the message handler, and how options pass between two InphotoMessenger objects by name.
 * Recorder takes the window's place and logs each call as a string.
 */
using System;
using System.Collections.Generic;
using Mars.inPhoto.Core.CommandLine;
using Mars.inPhoto.Core.Messaging;
using Mars.inPhoto.Core.Profiles;
using Mars.inPhoto.Core.Properties;
using Mars.inPhoto.Core.UI;
using Xunit;

public class CommandLineTests
{
	class Recorder : IMessageHandler
	{
		public readonly List<string> Calls = new List<string>();

		public void Shutdown() { Calls.Add("Shutdown"); }
		public void Activate() { Calls.Add("Activate"); }
		public void SetCompactMode(bool isCompactMode) { Calls.Add("Compact " + isCompactMode); }
		public void SetTwainMode() { Calls.Add("Twain"); }
		public void SetWiaMode() { Calls.Add("Wia"); }
		public void Capture() { Calls.Add("Capture"); }
	}

	static CommandLineMessageHandler NewHandler(Recorder recorder)
	{
		return new CommandLineMessageHandler(new Lazy<IMessageHandler>(() => recorder), new Lazy<IProfilesService>(() => null));
	}

	static List<string> Handle(CommandLineOptions options)
	{
		var recorder = new Recorder();
		NewHandler(recorder).Handle(new CommandLineMessage(options));
		return recorder.Calls;
	}

	[Fact]
	public void ParseReadsEachOptionAndRefusesAnUnknownOne()
	{
		var messages = new Messages();
		// Switches match regardless of case, as /ACTIVATE shows, and /profile takes the value
		// after its colon.
		CommandLineOptions options = new CommandLineService(new[] { "/shutdown", "/ACTIVATE", "/profile:Home", "/compact", "/twain", "/wia", "/capture" }, messages).Parse();
		Assert.True(options.Shutdown && options.Activate && options.Twain && options.Wia && options.Capture);
		Assert.Equal("Home", options.Profile);
		Assert.Equal(WindowMode.Compact, options.WindowMode);
		Assert.Equal(WindowMode.Normal, new CommandLineService(new[] { "/normal" }, messages).Parse().WindowMode);
		// An unknown switch makes Parse return null and is reported. Shown holds only that
		// message, so the valid parses reported nothing.
		Assert.Null(new CommandLineService(new[] { "/bogus" }, messages).Parse());
		Assert.Equal(new[] { string.Format(Resources.CommandLine_Unknown, "/bogus") }, messages.Shown);
	}

	[Fact]
	public void HandlerGivesShutdownPrecedenceAndIgnoresScannerModesOnActivate()
	{
		// With Shutdown set, no other call is made even though Activate and Capture are also set.
		Assert.Equal(new[] { "Shutdown" }, Handle(new CommandLineOptions { Shutdown = true, Activate = true, Capture = true }));
		// With Activate, Twain and Wia are dropped, but Capture still follows.
		Assert.Equal(new[] { "Activate", "Capture" }, Handle(new CommandLineOptions { Activate = true, Twain = true, Wia = true, Capture = true }));
		// Without Activate, the window mode comes first, then Twain, then Wia. Empty options call
		// nothing.
		Assert.Equal(new[] { "Compact False", "Twain", "Wia" }, Handle(new CommandLineOptions { WindowMode = WindowMode.Normal, Twain = true, Wia = true }));
		Assert.Empty(Handle(new CommandLineOptions()));
	}

	[Fact]
	public void SecondStartHandsItsCommandLineToTheRunningOne()
	{
		App.Run(() =>
		{
			var recorder = new Recorder();
			// The recorded call arrives after Send returns, so the test polls with WaitFor.
			new InphotoMessenger("Test Messenger", NewHandler(recorder)).Start();
			var message = new CommandLineMessage(new CommandLineOptions { Capture = true });
			// Send gives true to a running listener of that name, and false below when no listener
			// has the name.
			Assert.True(new InphotoMessenger("Test Messenger", null).Send(message));
			Assert.True(App.WaitFor(() => recorder.Calls.Count == 1));
			Assert.Equal("Capture", recorder.Calls[0]);
			Assert.False(new InphotoMessenger("No Messenger", null).Send(message));
		});
	}
}
