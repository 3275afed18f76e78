/*
 * Watches recognized phrases once voice commands are enabled. On the capture phrase it runs a
 * count-down in a label over the main panel, then captures to the app if that is enabled,
 * otherwise to a file. The listening flag blocks further phrases from the start of a count-down
 * until the presenter's next CaptureCompleted.
 */
using System;
using System.Drawing;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows.Forms;
using Mars.Common;
using Mars.inPhoto.Core.Properties;
using Mars.inPhoto.Core.UI;
using Mars.inPhoto.Voice;

namespace Mars.inPhoto.Core.Services
{
	public interface IVoiceService
	{
		void AddCountDownControl(Control parent, Control mainPanel);

		void Start();
	}

	[ServiceMeta(Shared = true)]
	class VoiceService : IVoiceService, IService
	{
		private readonly Label countDown = new Label
		{
			Dock = DockStyle.Fill,
			BackColor = Color.Transparent,
			ForeColor = Color.White,
			Font = new Font(FontFamily.GenericSansSerif, 72),
			TextAlign = ContentAlignment.MiddleCenter,
			Visible = false
		};
		private readonly Lazy<ICaptureCommandsHandler> commands;
		private readonly Lazy<IMainFormPresenter> presenter;
		private readonly IScheduler scheduler;
		private bool listening = true;

		public VoiceService(Lazy<ICaptureCommandsHandler> commands, Lazy<IMainFormPresenter> presenter, IScheduler scheduler)
		{
			this.commands = commands;
			this.presenter = presenter;
			this.scheduler = scheduler;
		}

		public void AddCountDownControl(Control parent, Control mainPanel)
		{
			mainPanel.Controls.Add(countDown);
		}

		public void Start()
		{
			if (!VoiceSettings.Default.VoiceCommands)
			{
				return;
			}
			var recognizer = new SpeechRecognizer();
			recognizer.Recognized += (s, e) => scheduler.Schedule(() => OnPhrase(e.Data));
			recognizer.Start();
		}

		private void OnPhrase(string phrase)
		{
			ICaptureCommandsHandler handler = commands.Value;
			// A phrase is ignored while a count-down or capture is pending, when it does not match
			// the capture phrase (ignoring case), or when neither capture target is enabled.
			if (!listening || !string.Equals(phrase, Resources.Voice_Capture, StringComparison.OrdinalIgnoreCase)
				|| !(handler.IsCaptureToAppEnabled || handler.IsCaptureToFileEnabled))
			{
				return;
			}
			listening = false;
			int seconds = VoiceSettings.Default.CountDownSeconds;
			// With CountDownSeconds 3 the timer fires at once and then every second, for four
			// ticks, 0 to 3. The label shows 3, 2 and 1, hides on the tick that writes 0, and then
			// the completion handler captures.
			Observable.Timer(TimeSpan.Zero, TimeSpan.FromSeconds(1), scheduler).Take(seconds + 1).Subscribe(
				tick =>
				{
					countDown.Text = (seconds - tick).ToString();
					countDown.Visible = tick < seconds;
				},
				() =>
				{
					// This subscription is made before the capture call, and listening resumes
					// after that single completion.
					presenter.Value.CaptureCompleted.Take(1).Subscribe(_ => listening = true);
					if (handler.IsCaptureToAppEnabled)
					{
						handler.CaptureToApp();
					}
					else
					{
						handler.CaptureToFile();
					}
				});
		}
	}
}
