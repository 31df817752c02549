/*
 * Collects commands as a caption, the command, and the handler whose ExecuteCommand will receive
 * it.
 */
using Cysaren.TreeSize;

namespace Cysaren.Utils
{
    public interface ICommandList
    {
        void AddCommand(string pCaption, Command pCommand, ICommandHandler pCommandHandler);
    }
}
