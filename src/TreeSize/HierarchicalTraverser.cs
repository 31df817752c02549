using System;
using Cysaren.IO;

namespace Cysaren.TreeSize
{
    /// <summary>
    /// Able to build the hierarchical tree
    /// </summary>
    public class HierarchicalTraverser
    {
        private IHierarchicalRoot m_Root;

        //A HierarchicalTraverser always has to know the root
        //to add new hierarchicalobjects. The root doesn't has 
        //to be a folder node, thats why it has its own property here
        private IHierarchicalRoot Root
        {
            get { return m_Root; }
            set { m_Root = value; }
        }

        /// <summary>
        /// Reads the items of an existing item collection again.
        /// </summary>
        /// <param name="pItemCollection">The item collection to refresh.</param>
        /// <param name="pEnumerator">The enumerator for the items.</param>
        /// <param name="pClusterSize">The cluster size used to calculate the allocated size.</param>
        public void GetItemCollection(IHierarchicalObject pItemCollection, IHierarchicalEnumerator pEnumerator, uint pClusterSize)
        {
            GetItemCollectionDoWork(pItemCollection, pEnumerator, pClusterSize);
        }

        /// <summary>
        /// Refreshes only the files of one level. The ancestors are marked busy, the old totals are
        /// removed, and the new totals are pushed back into the parent.
        /// </summary>
        private void GetItemCollectionDoWork(IHierarchicalObject pItemCollection, IHierarchicalEnumerator pEnumerator, uint pClusterSize)
        {
            // Marks the collection and every ancestor as traversing until the refresh ends.
            SetTraversingPropertyRecursively(pItemCollection, true);

            //Remove the old values before the items are read again
            pItemCollection.Parent.Substract(pItemCollection, true);
            // The parent must be reduced while the collection still holds its old totals, so this
            // call comes after the parent's.
            pItemCollection.Substract(pItemCollection, false);

            // One size object is reused for every file and reset before each one.
            BasicSizeData currentItemSize = new BasicSizeData();

            while (pEnumerator.MoveNext())
            {
                try
                {
                    // Folders are skipped, so a refresh re-reads only this level's files.
                    if (!pEnumerator.IsFolder())
                    {
                        currentItemSize.Reset();
                        pEnumerator.CalculateObjectSize(currentItemSize, pClusterSize);
                        pItemCollection.Compression = pEnumerator.IsCompressed() ? CompressionStates.Compression : CompressionStates.NoCompression;
                        pItemCollection.Add(currentItemSize, false);
                        pItemCollection.LastAccessDate = pEnumerator.LastAccessDate();
                        pItemCollection.LastChangeDate = pEnumerator.LastChangeDate();
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    //Inaccessible items are skipped
                }
                catch (System.IO.IOException)
                {
                    // So are locked or unreadable ones
                }
            }

            // The re-read totals are added back into the parent.
            if (pItemCollection.Parent != null)
                pItemCollection.Parent.Update(pItemCollection, true, true);

            SetTraversingPropertyRecursively(pItemCollection, false);
        }

        private void SetTraversingPropertyRecursively(IHierarchicalObject pHierarchicalObject, bool pValue)
        {
            if (pHierarchicalObject == null)
                return;

            pHierarchicalObject.IsCurrentlyTraversing = pValue;

            if (pHierarchicalObject.Parent != null)
                SetTraversingPropertyRecursively(pHierarchicalObject.Parent, pValue);
        }

        /// <summary>
        /// Build the <see cref="IHierarchicalObject"/>-tree iteratively.
        /// Uses several techiques to increase performance.
        /// </summary>
        /// <param name="pHierarchicalObject">The underlying <see cref="IHierarchicalObject"/>.</param>
        public void Start(IHierarchicalObject pHierarchicalObject)
        {
            // The root is needed to create item collections, so a tree without one is rejected.
            if (pHierarchicalObject.Root == null) throw new ArgumentException("Root is missing.");
            Root = pHierarchicalObject.Root;
            // Start marks only the ancestors. ReadTree marks the object itself.
            SetTraversingPropertyRecursively(pHierarchicalObject.Parent, true);
            ReadTree((IHierarchicalEnumerator)pHierarchicalObject.GetEnumerator(), pHierarchicalObject);
            SetTraversingPropertyRecursively(pHierarchicalObject.Parent, false);
        }

        private void ReadTree(IHierarchicalEnumerator pEnumerator, IHierarchicalObject pCurrentObject)
        {
            //We are on the job
            pCurrentObject.IsCurrentlyTraversing = true;

            //For performance reasons, childless items like files are added to an itemcollection.
            IHierarchicalObject itemCollection = Root.CreateHierarchicalObject(HierarchicalObjectType.ItemCollection);
            // Starts with the folder's compression state. Each file overwrites it before its size
            // is added.
            itemCollection.Compression = pCurrentObject.Compression;

            ProcessEnumerator(pEnumerator, pCurrentObject, itemCollection);

            AddItemCollectionNodeIfRequired(pCurrentObject, itemCollection);

            //The jobs done :)
            pCurrentObject.IsCurrentlyTraversing = false;
        }

        private void ProcessEnumerator(IHierarchicalEnumerator pEnumerator, IHierarchicalObject pCurrentObject, IHierarchicalObject pItemCollection)
        {
            //The size of the current item
            BasicSizeData currentItemSize = new BasicSizeData();

            // A subfolder is read completely, depth-first, before the next entry of this folder.
            while (pEnumerator.MoveNext())
            {
                try
                {
                    if (pEnumerator.IsFolder())
                    {
                        //add a new Folder
                        ProcessContainer(pEnumerator, pCurrentObject);
                    }
                    else
                    {
                        //add a new file
                        ProcessItem(pEnumerator, pItemCollection, currentItemSize);
                    }
                }
                catch (UnauthorizedAccessException ex)
                {
                    // An inaccessible entry becomes a child that carries the error message, and
                    // the scan goes on.
                    pCurrentObject.CreateChild(pEnumerator, ex.Message);
                }
            }
        }

        private void ProcessContainer(IHierarchicalEnumerator pEnumerator, IHierarchicalObject pCurrentObject)
        {
            // The child folder is created first and then read through its own enumerator.
            ReadTree(pEnumerator.GetHierarchicalEnumerator(), pCurrentObject.CreateChild(HierarchicalObjectType.Folder, pEnumerator));
        }

        private static void ProcessItem(IHierarchicalEnumerator pEnumerator, IHierarchicalObject pItemCollection, BasicSizeData pCurrentItemSize)
        {
            pCurrentItemSize.Reset();
            // The root's cluster size drives the allocated-size calculation for every file.
            pEnumerator.CalculateObjectSize(pCurrentItemSize, pItemCollection.Root.ClusterSize);
            pItemCollection.Compression = pEnumerator.IsCompressed() ? CompressionStates.Compression : CompressionStates.NoCompression;
            pItemCollection.Add(pCurrentItemSize, false);
            pItemCollection.LastAccessDate = pEnumerator.LastAccessDate();
            pItemCollection.LastChangeDate = pEnumerator.LastChangeDate();
        }

        private static void AddItemCollectionNodeIfRequired(IHierarchicalObject pCurrentObject, IHierarchicalObject pItemCollection)
        {
            //It's important to add the child after traversing to show all items
            //after building the containerTree during traversing process.
            if (pItemCollection.GetPlainSizeValue(ViewType.Files) > 0)
                pCurrentObject.AddChild(pItemCollection, false);

            //Now it's time to update the full summary informations of this item
            if (pCurrentObject.Parent != null)
                pCurrentObject.Parent.Update(pItemCollection, true, true);
        }
    }
}
