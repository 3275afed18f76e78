/*
 * Rx scheduler that runs work on the thread that owns a WinForms control.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Windows.Forms;

namespace Mars.inPhoto.Core.Concurrency
{
	public class ControlScheduler : LocalScheduler
	{
		private readonly Control control;

		public ControlScheduler(Control control)
		{
			this.control = control;
		}

		public override IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
		{
			// Delayed work waits on the default scheduler, then comes back here with no delay to
			// reach the control's thread.
			if (dueTime > TimeSpan.Zero)
			{
				return Scheduler.Default.Schedule(state, dueTime, (s, st) => Schedule(st, action));
			}
			if (control.IsDisposed)
			{
				return Disposable.Empty;
			}
			// Already on the control's thread, so the action runs inline.
			if (!control.InvokeRequired)
			{
				return action(this, state);
			}
			var result = new SingleAssignmentDisposable();
			control.BeginInvoke(new Action(() =>
			{
				// Disposing the result before the queued call runs cancels it.
				if (!result.IsDisposed)
				{
					result.Disposable = action(this, state);
				}
			}));
			return result;
		}

		public void ScheduleAndWait(Action action)
		{
			control.Invoke(action);
		}
	}
}
