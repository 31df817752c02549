/*
 * Describes a tree node bound to a hierarchical object that can load its next level and refresh
 * its text.
 */
namespace Cysaren.TreeSize
{
    public interface ITreeSizeTreeNode
    {
	#region Properties
	bool HasChildren
	{
	    get;
	    set;
	}
	IHierarchicalObject ReferencedObject
	{
	    get;
	    set;
	}
	#endregion
	#region Methods
	void ProcessNextLevel();
	void RefreshNodeText();
	#endregion
    }
}
