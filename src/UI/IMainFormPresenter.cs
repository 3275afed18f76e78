/*
 * Contracts around the main window presenter: capture state published as observables,
 * IMessageHandler for window and capture commands, and ICaptureCommandsHandler for capture targets
 * and whether each one is enabled.
 */
using System;
using System.Reactive;

namespace Mars.inPhoto.Core.UI
{
	public enum ApplicationMode
	{
		Standalone,
		Slave,
		Terminating
	}

	public interface IMainFormPresenter
	{
		void SetMainForm(IMainForm form);

		IObservable<bool> IsCapturing { get; }

		IObservable<Unit> CaptureCompleted { get; }
	}

	public interface IMessageHandler
	{
		void Shutdown();

		void Activate();

		void SetCompactMode(bool isCompactMode);

		void SetTwainMode();

		void SetWiaMode();

		void Capture();
	}

	public interface ICaptureCommandsHandler
	{
		bool IsCaptureToFileEnabled { get; }

		bool IsCaptureToAppEnabled { get; }

		void CaptureToFile();

		void CaptureToApp();

		void CaptureToClipboard();
	}
}
