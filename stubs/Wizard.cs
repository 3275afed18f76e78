// Replacement of the maker's wizard form: its pages over a Finish button that asks Finishing first.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mars.Common.Wizard
{
	public interface IMasterForm : IDisposable
	{
		string Text { get; set; }

		event CancelEventHandler Finishing;

		void AddPage(Control page);

		DialogResult ShowDialog();
	}

	public class MasterForm : Form, IMasterForm
	{
		private readonly FlowLayoutPanel pages = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };

		public event CancelEventHandler Finishing = delegate { };

		public MasterForm()
		{
			var finish = new Button { Text = "Finish", Dock = DockStyle.Bottom };
			finish.Click += (s, e) =>
			{
				var args = new CancelEventArgs();
				Finishing(this, args);
				if (!args.Cancel)
				{
					DialogResult = DialogResult.OK;
				}
			};
			Controls.Add(pages);
			Controls.Add(finish);
			AcceptButton = finish;
			StartPosition = FormStartPosition.CenterParent;
		}

		public void AddPage(Control page)
		{
			pages.Controls.Add(page);
		}
	}
}
