/*
 * Shows a full-size text label over a parent control until the returned handle is disposed;
 * SetParent must come first.
 */
using System;
using System.Reactive.Disposables;
using System.Windows.Forms;

namespace Mars.inPhoto.Core.Services
{
	public interface IBusyIndicatorService
	{
		void SetParent(Control parent);

		IDisposable Show(string text);
	}

	class BusyIndicatorService : IBusyIndicatorService, IService
	{
		private Control parent;

		public void SetParent(Control parent)
		{
			this.parent = parent;
		}

		public IDisposable Show(string text)
		{
			var label = new Label { Text = text, Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter, Parent = parent };
			label.BringToFront();
			// Paints the label at once, before the caller continues on this thread.
			label.Refresh();
			return Disposable.Create(label.Dispose);
		}
	}
}
