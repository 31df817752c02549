/*
 * A view exposes the command handler behind its current selection.
 */
namespace Cysaren.Utils
{
    // Shows an IHierarchicalObject.
    public interface IHierarchicalObjectView
    {        
        ICommandHandler SelectedCommandHandler { get; }
    }
}
