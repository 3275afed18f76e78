/*
 * Modal dialogs titled with the product name: error and information boxes, a yes/no confirmation
 * and a masked password prompt.
 */
using System.Drawing;
using System.Windows.Forms;
using Mars.Common;
using Mars.inPhoto.Core.UI;

namespace Mars.inPhoto.Core.Services
{
	public interface IMessagingService
	{
		void Error(string text);

		void Info(string text);

		bool Confirm(string text);

		string AskPassword(string text);
	}

	class MessagingService : IMessagingService, IService
	{
		public void Error(string text)
		{
			MessageBox.Show(text, AppInfo.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public void Info(string text)
		{
			MessageBox.Show(text, AppInfo.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public bool Confirm(string text)
		{
			// Only Yes returns true.
			return MessageBox.Show(text, AppInfo.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}

		public string AskPassword(string text)
		{
			using (var form = new Form { Text = AppInfo.ProductName, ClientSize = new Size(300, 90), StartPosition = FormStartPosition.CenterParent })
			{
				var password = new TextBox { Dock = DockStyle.Top, UseSystemPasswordChar = true };
				form.Controls.Add(password);
				// Added after the text box, the docked label sits above it.
				form.Controls.Add(new Label { Text = text, Dock = DockStyle.Top });
				DialogButtons.Add(form);
				// Returns the text, possibly empty, on OK, and null for any other result, which
				// callers read as cancel.
				return form.ShowDialog() == DialogResult.OK ? password.Text : null;
			}
		}
	}
}
