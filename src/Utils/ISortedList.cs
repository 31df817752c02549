/*
 * Sorted collection of IHierarchicalObject entries, each added with its parent, either from an
 * enumerator, which returns the created object, or as an existing object; InstanceChanged signals
 * changes.
 */
using System.Collections.Generic;
using Cysaren.IO;
using Cysaren.TreeSize;

namespace Cysaren.Utils
{
    // Base class for a sorted list.
    public interface ISortedList : IEnumerable<Cysaren.Utils.IHierarchicalObject>
    {
        IHierarchicalObject Add(IHierarchicalEnumerator pEnumerator, IHierarchicalObject pParent);
        void Add(IHierarchicalObject pFile, IHierarchicalObject pParent);
        void BeginUpdate();
        void EndUpdate();
        void RegisterItemsOnParents();

        event DelegateParameterless InstanceChanged;
    }
}
