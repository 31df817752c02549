/*
 * Lets a menu-like list take a caption, a command and its handler.
 */
namespace Cysaren.TreeSize
{
    public interface ICommandList
    {
	void AddCommand(string pCaption, Command pCommand, ICommandHandler pCommandHandler);
    }
}
