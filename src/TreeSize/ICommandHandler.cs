/*
 * Declares how an object lists the commands it offers to a command list and runs a chosen command,
 * optionally reporting to an event handler.
 */
namespace Cysaren.TreeSize
{
    public interface ICommandHandler
    {
	#region Methods
	void QueryCommandList(ICommandList pCommandList);
	void QueryCommandList(ICommandList pCommandList, ICommandHandler pHandler);
	void ExecuteCommand(Command pCommand);
	void ExecuteCommand(Command pCommand, TreeSizeEventHandler<Command> pEventHandler);
	#endregion
    }
}
