/*
 * Shows all registered options pages as tabs in one dialog and, on OK, lets each page save itself;
 * any other result discards the edits.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mars.Common;
using Mars.inPhoto.Core.Properties;
using Mars.inPhoto.Core.UI;

namespace Mars.inPhoto.Core.Services
{
	public interface IOptionsService
	{
		void ShowOptions();
	}

	class OptionsService : IOptionsService, IService
	{
		private readonly IEnumerable<IOptionsPage> pages;

		public OptionsService(IEnumerable<IOptionsPage> pages)
		{
			this.pages = pages;
		}

		public void ShowOptions()
		{
			using (var form = new Form { Text = Resources.Main_Options.TrimEnd('.'), Size = new Size(420, 320), StartPosition = FormStartPosition.CenterParent })
			{
				var tabs = new TabControl { Dock = DockStyle.Fill };
				// Every page must be a TabPage, or this cast throws.
				tabs.TabPages.AddRange(pages.Cast<TabPage>().ToArray());
				form.Controls.Add(tabs);
				DialogButtons.Add(form);
				if (form.ShowDialog() == DialogResult.OK)
				{
					foreach (IOptionsPage page in pages)
					{
						// Pages save in the order they were injected.
						page.Save();
					}
				}
			}
		}
	}
}
