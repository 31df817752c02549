/*
 * Root of a scanned hierarchy: it holds the top object, cluster size, link setting, path and
 * delimiter, and the TopXXX file list. The Scan overloads scan the whole root or a given object,
 * the generic ones passing pReferencedObject to the event handler; it also serves as
 * ITraverserState, which SingleFileData consults before offering Refresh.
 */
using System;
using Cysaren.IO;
using Cysaren.TreeSize;

namespace Cysaren.Utils
{
    public interface IHierarchicalRoot : ITraverserState
    {
        // Associated Object
        IHierarchicalObject HierarchicalObject { get; set; }

        int ClusterSize { get; set; }
        /// <summary>
        /// SingleFileData passes this flag to FileSystemEnumerator when enumerating its own path.
        /// </summary>
        bool FollowLinks { get; set; }
        String FullPath { get; set; }
        Char PathDelimiter { get; }
        ISortedList TopXXXFileList { get; set; }

        void Scan();
        void Scan(IHierarchicalObject pHierarchicalObject);
 
        void Scan<T>(IHierarchicalObject pHierarchicalObject, TreeSizeEventHandler<T> pEventHandler, T pReferencedObject);

        // Scans only one level and creates item objects
        void ScanItems<T>(IHierarchicalObject pItemCollection, TreeSizeEventHandler<T> pEventHandler, T pReferencedObject);

        IHierarchicalObject CreateHierarchicalObject(Cysaren.TreeSize.HierarchicalObjectType pType);
    }
}
