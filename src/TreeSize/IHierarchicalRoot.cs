/*
 * Anchors a scanned tree with its root node, full path, path delimiter, cluster size and
 * link-following flag. The scan overloads cover the whole tree, one node or a node's items, and
 * can report to a typed event handler along with an object the caller supplies.
 */
using Cysaren.Utils;

namespace Cysaren.TreeSize
{
    public interface IHierarchicalRoot : ITraverserState
    {
	#region Properties
	IHierarchicalObject HierarchicalObject
	{
	    get;
	    set;
	}

	uint ClusterSize
	{
	    get;
	    set;
	}

	bool FollowLinks
	{
	    get;
	    set;
	}
	string FullPath
	{
	    get;
	    set;
	}
	char PathDelimiter
	{
	    get;
	}

	#endregion
	#region Methods
	void Scan();
	void Scan(IHierarchicalObject pHierarchicalObject);
	void Scan<T>(IHierarchicalObject pHierarchicalObject, TreeSizeEventHandler<T> pEventHandler, T pReferencedObject);
	void ScanItems<T>(IHierarchicalObject pItemCollection, TreeSizeEventHandler<T> pEventHandler, T pReferencedObject);
	IHierarchicalObject CreateHierarchicalObject(HierarchicalObjectType pType);
	#endregion
    }
}
