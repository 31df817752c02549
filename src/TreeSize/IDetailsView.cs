/*
 * Shows the details of a given hierarchical object.
 */
namespace Cysaren.TreeSize
{
    public interface IDetailsView
    {
	void ShowFor(IHierarchicalObject pHierarchicalObject);
    }
}
