/*
 * Exposes the command handler behind the current selection of a view.
 */
namespace Cysaren.TreeSize
{
    public interface IHierarchicalObjectView
    {
		ICommandHandler SelectedCommandHandler
		{
		    get;
		}
    }
}
