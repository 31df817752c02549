using Cysaren.TreeSize;

namespace Cysaren.Utils
{
    // Represents the command handler - the same command list can be shown for
    // two different objects (differ in their handler).
    public interface ICommandHandler
    {
        /// <summary>
        /// The overloads without a handler pass the object itself as the handler, so commands come
        /// back to it.
        /// </summary>
        void QueryCommandList(ICommandList pCommandList);
        void QueryCommandList(ICommandList pCommandList, ICommandHandler pHandler);

        void ExecuteCommand(Command pCommand);
        void ExecuteCommand(Command pCommand, TreeSizeEventHandler<Command> pEventHandler);
    }
}
