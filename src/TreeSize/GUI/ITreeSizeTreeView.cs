using System.Windows.Forms;
using Cysaren.Utils;

namespace Cysaren.TreeSize.GUI
{
    // A specialized IHierarchicalObjectView that shows the structure of
    // an IHierarchicalObject in a tree - a node of a tree represents
    // a hierarchical object or a collection of hierarchical objects.
    public interface ITreeSizeTreeView : Cysaren.Utils.IHierarchicalObjectView
    {
    	/// <summary>
    	/// The sort order applied to sibling nodes.
    	/// </summary>
    	SortDirection Sorting { get; set; }
        void AddRoot(IHierarchicalRoot pHierarchicalRoot);
        void RefreshNodeNames();
        /// <summary>
        /// This overload refreshes only the given nodes; the parameterless one refreshes the whole
        /// tree.
        /// </summary>
        void RefreshNodeNames(System.Windows.Forms.TreeNodeCollection pNodes);
    }
}
