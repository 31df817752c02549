/*
 * Turns each added command into a CommandMenuItem that holds its caption, command and handler, and
 * appends it to the context menu.
 */
namespace Cysaren.TreeSize
{
    public class TreeSizeContextMenu : System.Windows.Forms.ContextMenu, ICommandList
    {
	#region ICommandList Members

	public void AddCommand(string pCaption, Command pCommand, ICommandHandler pCommandHandler)
	{
	    this.MenuItems.Add(new CommandMenuItem(pCaption, pCommand, pCommandHandler));

	}
	#endregion
    }
}
