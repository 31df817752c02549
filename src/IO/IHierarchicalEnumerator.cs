/*
 * Extends IEnumerator with queries about the current entry: its kind, flags, size, names, path,
 * owner, dates and attributes. GetHierarchicalEnumerator returns an enumerator one level down, and
 * CalculateObjectSize fills a BasicSizeData using the given cluster size.
 */
using System;
using Cysaren.TreeSize;
using Cysaren.Utils;

namespace Cysaren.IO
{
    // Used for enumerating any hierarchical structure.
    public interface IHierarchicalEnumerator : System.Collections.IEnumerator
    {
        bool IsFolder();

        bool IsLink();

        bool IsHidden();

        bool IsReadOnly();

        bool IsCompressed();

        long GetSize();

        String GetObjectName();

        String GetDisplayName();

        String GetFullPath();

        String GetOwner();

        DateTime LastAccessDate();

        DateTime LastChangeDate();

        DateTime CreationDate();

        TreeSizeFileAttributes GetAttributes();

        IHierarchicalEnumerator GetHierarchicalEnumerator();

        void CalculateObjectSize(BasicSizeData pSizeData, int pClusterSize);
    }
}
