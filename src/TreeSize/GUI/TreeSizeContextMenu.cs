/*
 * Context menu that lists commands as menu items, each bound to its handler.
 */
using System.Windows.Forms;
using Cysaren.Utils;

namespace Cysaren.TreeSize.GUI
{
	public class TreeSizeContextMenu : ContextMenu, ICommandList
	{
		#region ICommandList Members

		public void AddCommand(string pCaption, Command pCommand, ICommandHandler pCommandHandler)
		{
			 MenuItems.Add(new CommandMenuItem(pCaption, pCommand, pCommandHandler));
		}

		#endregion
	}
}
