/*
 * A vertical, non-wrapping strip of flat CommandLink buttons whose border and height follow
 * BorderedButtons. ButtonInfo carries the caption, click handler and configure callback for one
 * button.
 */
using System;
using System.Windows.Forms;
using Mars.Common.Controls;

namespace Mars.inPhoto.Core.UI
{
	public class ButtonInfo
	{
		public string Caption { get; private set; }
		public Action Handler { get; private set; }
		public Action<CommandLink> Configure { get; private set; }

		public ButtonInfo(string caption, Action handler, Action<CommandLink> configure)
		{
			Caption = caption;
			Handler = handler;
			Configure = configure;
		}
	}

	public class CommandsPanel : FlowLayoutPanel
	{
		private bool borderedButtons;

		public CommandsPanel()
		{
			FlowDirection = FlowDirection.TopDown;
			WrapContents = false;
		}

		public bool BorderedButtons
		{
			get { return borderedButtons; }
			set
			{
				borderedButtons = value;
				// The foreach casts every child to CommandLink, so adding any other control type
				// would make this setter throw.
				foreach (CommandLink button in Controls)
				{
					ApplyStyle(button);
				}
			}
		}

		public void AddPanelButton(string caption, Action handler, Action<CommandLink> configure)
		{
			var button = new CommandLink { HeaderText = caption, Width = 190, FlatStyle = FlatStyle.Flat };
			button.Click += (s, e) => handler();
			ApplyStyle(button);
			Controls.Add(button);
			// configure runs after the button is styled and added, so it sees the final size and
			// can keep a reference to the button.
			configure(button);
		}

		private void ApplyStyle(CommandLink button)
		{
			button.FlatAppearance.BorderSize = borderedButtons ? 1 : 0;
			button.Height = borderedButtons ? 60 : 36;
		}
	}
}
