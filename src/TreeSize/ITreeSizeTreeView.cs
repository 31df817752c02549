/*
 * Adds sort direction, root insertion and node-name refresh, for all nodes or for one node
 * collection, to a selectable tree view.
 */
namespace Cysaren.TreeSize
{
    public interface ITreeSizeTreeView : IHierarchicalObjectView
    {
	#region Properties
	SortDirection Sorting
	{
	    get;
	    set;
	}
	#endregion
	#region Methods
	void AddRoot(IHierarchicalRoot pHierarchicalRoot);
	void RefreshNodeNames();
	void RefreshNodeNames(System.Windows.Forms.TreeNodeCollection pNodes);
	#endregion
    }
}
