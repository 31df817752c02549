using System;
using System.Collections.Generic;
using System.Collections;
using Cysaren.IO;
using Cysaren.TreeSize;

namespace Cysaren.Utils
{
    // Represents an item/folder - anything hierarchical in the system.
    public interface IHierarchicalObject : IKnowsGTreeNode<IHierarchicalObject>, ITreeSizeComparable<IHierarchicalObject>, ICommandHandler, ITraverserState, IEnumerable
    {
        /// <summary>
        /// The Add and Substract overloads add to or take away from the sizes and counts;
        /// pRecursive carries the change up to the ancestors.
        /// </summary>
        void Add(Cysaren.IO.IHierarchicalEnumerator pEnumerator, bool pRecursive);

        void Add(BasicSizeData pSizeData, bool pRecursive);

        void Add(IHierarchicalObject pChildObject, bool pRecursive);

        /// <summary>
        /// BeginUpdate and EndUpdate come in pairs around batch changes.
        /// </summary>
        void BeginUpdate(bool pRecursive);

        // Creates a child-object with the same type as the current object.
        IHierarchicalObject CreateChild(Cysaren.IO.IHierarchicalEnumerator pEnumerator);

        // Creates a new object explicitly
        IHierarchicalObject CreateChild(Cysaren.TreeSize.HierarchicalObjectType pType, String pDisplayName, String pErrorMessage);

        void EndUpdate(bool pRecursive);


        event EventHandler NewChild;
        
        event Cysaren.TreeSize.TreeSizeEventHandler<Cysaren.TreeSize.ChangedCause> InstanceChanged;

        // Gets a list of all child objects
        List<IHierarchicalObject> GetChildrenList();

        // Gets the current value according to the passed ViewType.
        long GetPlainSizeValue(Cysaren.TreeSize.ViewType pViewType);

        double GetFormattedSizeValue(Cysaren.TreeSize.ViewType pViewType, Cysaren.TreeSize.UnitType pUnitType);

        string GetFormattedString(Cysaren.TreeSize.ViewType pViewType);
        string GetFormattedString(Cysaren.TreeSize.ViewType pViewType, Cysaren.TreeSize.UnitType pUnitType, int pDecimals);

        // Gets the value according to the passed data.
        string GetFormattedString(Cysaren.TreeSize.ViewType pViewType, Cysaren.TreeSize.UnitType pUnitType, int pDecimalPlaces, Cysaren.IO.ICysarenFont pFont, bool pDisplayName, bool pWithAlignment);

        // Returns true, if the object is a folder.
        bool IsFolder();

        // Returns true, if the object is a root object.
        bool IsRoot();

        // Removes the object from underlying physical structure.
        void RemoveFromStructure();

        void Substract(IHierarchicalObject pSubtrahendObject, bool pRecursive);

        void Substract(long pSize, long pAllocatedSize, int pFolders, int pFiles, bool pRecursive);

        /// <summary>
        /// Brings this object's values into line with those of pSource.
        /// </summary>
        void UpdateDelta(IHierarchicalObject pSource);

        // Gets the attributes associated with the underlying physical object.
        Cysaren.TreeSize.TreeSizeFileAttributes Attributes { get; set; }

        Cysaren.TreeSize.CompressionStates Compression { get; set; }

        DateTime CreationDate { get; set; }

        // Gets/sets the name of the displayed IHierarchicalObject object.
        String DisplayName { get; set; }

        String FullPath { get; }

        // Gets true, if this file/folder has changed (used for refreshing a partial scanned IHierarchicalObject).
    	bool HasChanged { get; set; }

        DateTime LastAccessDate { get; set; }

        DateTime LastChangeDate { get; set; }

        Cysaren.TreeSize.HierarchicalObjectType ObjectType { get; }

        String Owner { get; set; }

        IHierarchicalObject Parent { get; }

        IHierarchicalRoot Root { get; set; }
    }
}
