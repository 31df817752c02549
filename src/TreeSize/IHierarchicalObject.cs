/*
 * Describes one node of a scanned size tree: its timestamps, attributes, compression state,
 * display name, full path and error text, plus links to its parent and its owning root. Sizes are
 * read per view type, either as a raw long or scaled to a unit and then formatted as text.
 * Children are added, created from an enumerator (the error-message overload takes the error
 * text), listed, subtracted or merged through the methods here. Listeners learn of new children
 * and other changes through the two events.
 */
using System;
using System.Collections.Generic;
using Cysaren.Utils;
using Cysaren.IO;

namespace Cysaren.TreeSize
{
    /// <summary>
    /// Adds its tree-node link, ordering by view type, command handling, the traversal flag and
    /// non-generic enumeration, so every node can be sorted, asked for commands and walked.
    /// </summary>
    public interface IHierarchicalObject : IKnowsGTreeNode<IHierarchicalObject>, ITreeSizeComparable<IHierarchicalObject>, ICommandHandler, ITraverserState, System.Collections.IEnumerable
    {
	#region Properties
	TreeSizeFileAttributes Attributes
	{
	    get;
	    set;
	}
	CompressionStates Compression
	{
	    get;
	    set;
	}
	DateTime CreationDate
	{
	    get;
	    set;
	}
	HierarchicalObjectType ObjectType
	{
	    get;
	}
	string DisplayName
	{
	    get;
	    set;
	}
	string ErrorMessage
	{
	    get;
	}
	string FullPath
	{
	    get;
	}
	bool HasChanged
	{
	    get;
	    set;
	}
	DateTime LastAccessDate
	{
	    get;
	    set;
	}
	DateTime LastChangeDate
	{
	    get;
	    set;
	}
	IHierarchicalObject Parent
	{
	    get;
	}
	IHierarchicalRoot Root
	{
	    get;
	    set;
	}

	#endregion
	#region Events
	event EventHandler NewChild;
	event TreeSizeEventHandler<ChangedCause> InstanceChanged;
	#endregion
	#region Methods
	void AddChild(IHierarchicalObject pChildObject, bool pNotifyParent);
	void Add(BasicSizeData pSizeData, bool pNotifyParent);
	void BeginUpdate();
	IHierarchicalObject CreateChild(HierarchicalObjectType pType, IHierarchicalEnumerator pEnumerator);
	IHierarchicalObject CreateChild(IHierarchicalEnumerator pEnumerator, string pErrorMessage);
	void EndUpdate();
	List<IHierarchicalObject> GetChildrenList();
	long GetPlainSizeValue(ViewType pViewType);
	double GetFormattedSizeValue(ViewType pViewType, UnitType pUnitType);
	string GetFormattedString(ViewType pViewType);
	string GetFormattedString(ViewType pViewType, UnitType pUnitType, int pDecimals);
	string GetFormattedString(ViewType pViewType, UnitType pUnitType, int pDecimalPlaces, ICysarenFont pFont, bool pDisplayName, bool pWithAlignment);
	bool IsRoot();
	void RemoveFromStructure();
	void Substract(IHierarchicalObject pSubtrahendObject, bool pRecursive);
	void Update(IHierarchicalObject pSource, bool pUpdateSize, bool pNotifyAllParents);

	#endregion
    }
}
