// Replacement of the maker's controls and tools: only the members that the program calls.
using System;
using System.Windows.Forms;

namespace Mars.Common.Controls
{
	public class MenuItemAdapter
	{
		private readonly ToolStripMenuItem item;

		public MenuItemAdapter(ToolStripMenuItem item)
		{
			this.item = item;
		}

		public string Text { get { return item.Text; } set { item.Text = value; } }

		public bool Enabled { get { return item.Enabled; } set { item.Enabled = value; } }

		public bool Checked { get { return item.Checked; } set { item.Checked = value; } }
	}

	public class CommandLink : Button
	{
		public string HeaderText { get { return Text; } set { Text = value; } }
	}
}

namespace Mars.Common.Tools
{
	public static class UnmanagedUtilities
	{
		public static void BringAppToFront(IntPtr handle)
		{
			var form = (Form)Control.FromHandle(handle);
			if (form.WindowState == FormWindowState.Minimized)
			{
				form.WindowState = FormWindowState.Normal;
			}
			form.Activate();
		}
	}
}
