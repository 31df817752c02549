using System;
using System.Collections.Generic;
using Cysaren.IO;
using Cysaren.TreeSize;

namespace Cysaren.Utils
{
    /// Represents an object which contains a single <see cref="ItemData" /> instance or multiple <see cref="ItemData" /> instances.
    internal abstract class ItemCollectionData : HierarchicalObjectData
    {
        #region Constructors
        /// Creates a new <see cref="ItemCollectionData" /> instance.
        /// The initialized <see cref="ItemCollectionData" /> instance is associated with the specified <see cref="IHierarchicalRoot" /> instance.
        /// The initialized <see cref="ItemCollectionData" /> instance might contain multiple <see cref="ItemData" /> instances in the future.
        /// <param name="pRoot">The corresponding <see cref="IHierarchicalRoot" /> instance.</param>
        protected ItemCollectionData(IHierarchicalRoot pRoot)
            : base(HierarchicalObjectType.ItemCollection, pRoot)
        {
        }

        /// Creates a new <see cref="ItemCollectionData" /> instance.
        /// The initialized <see cref="ItemCollectionData" /> instance is based on the specified <paramref name="pEnumerator" /> instance.
        /// The <paramref name="pEnumerator" /> instance and the new <see cref="ItemCollectionData" /> instance are associated with the specified <see cref="IHierarchicalRoot" /> instance.
        /// <param name="pEnumerator">The specified <see cref="IHierarchicalEnumerator" /> instance which the created <see cref="ItemCollectionData" /> instance is based upon.</param>
        /// <param name="pRoot">The corresponding <see cref="IHierarchicalRoot" /> instance.</param>
        protected ItemCollectionData(IHierarchicalEnumerator pEnumerator, IHierarchicalRoot pRoot)
            : base(HierarchicalObjectType.ItemCollection, pEnumerator, pRoot)
        {
        }

        /// Creates a new <see cref="ItemCollectionData" /> instance.
        /// The initialized <see cref="HierarchicalObjectData" /> instance is associated with the specified <see cref="IHierarchicalRoot" /> and contains an invalid <see cref="BasicSizeData" /> instance with the specified <paramref name="pErrorMessage" />.
        /// The created <see cref="HierarchicalObjectData" /> instance is will be displayed with the <paramref name="pDisplayName" /> instance.
        /// <param name="pRoot">The corresponding <see cref="IHierarchicalRoot" /> instance.</param>
        /// <param name="pDisplayName">A path instance which is used as this instance's display name.</param>
        /// <param name="pErrorMessage">The error description instance.</param>
        protected ItemCollectionData(IHierarchicalRoot pRoot, string pDisplayName, string pErrorMessage)
            : base(HierarchicalObjectType.ItemCollection, pRoot, pDisplayName, pErrorMessage)
        {
        }
        #endregion Constructors

        #region Private/Protected Methods

        /// <summary>
        /// Reloads the current <see cref="IHierarchicalObject" /> instance.
        /// </summary>
        protected virtual void Reload(TreeSizeEventHandler<Command> pEventHandler)
        {
            // Children are rescanned first; the files directly in this collection are then added
            // again by a separate traversal.
            Root.ScanItems(this, pEventHandler, Command.Refresh);
            // recursive

            HierarchicalTraverser traverser = new HierarchicalTraverser();
            traverser.AddFiles(this, (IHierarchicalEnumerator)GetEnumerator());
        }

        /// <summary>
        /// Deletes the current <see cref="IHierarchicalObject" /> instance.
        /// </summary>
        protected virtual void Delete()
        {
            if (IsRoot())
            {
                throw new InvalidOperationException("It is not possible in the current state.");
            }
            List<IHierarchicalObject> childList = GetChildrenList();
            if (childList.Count > 0)
            {
                DeleteWithExistingChildNodes(childList);
                // recursive
            }
            DeleteWithOutExistingChildNodes();
            // Unlike a folder, the collection is removed from the tree even when some of its files
            // could not be deleted.
            RemoveFromStructure();
        }

        /// <summary>
        /// Deletes the current <see cref="IHierarchicalObject" /> instance's children.
        /// </summary>
        /// <param name="pChildList"><see cref="List{T}" /> instance that contains all children <see cref="IHierarchicalObject" /> instances.</param>
        private void DeleteWithExistingChildNodes(List<IHierarchicalObject> pChildList)
        {
            foreach (IHierarchicalObject child in pChildList)
            {
                child.ExecuteCommand(Command.Delete);
                // recursive
            }
        }

        /// <summary>
        /// Deletes the <see cref="IHierarchicalObject" /> instance's underlying structure.
        /// </summary>
        private void DeleteWithOutExistingChildNodes()
        {
            IHierarchicalEnumerator enumerator = GetEnumerator() as IHierarchicalEnumerator;
            BasicSizeData currentSize = new BasicSizeData();
            // Only files are deleted here; folders returned by the enumerator are skipped.
            while (enumerator.MoveNext())
            {
                if (!enumerator.IsFolder())
                {
                    // The size is measured before deletion because it cannot be read once the file
                    // is gone.
                    enumerator.CalculateObjectSize(currentSize, Root.ClusterSize);
                    if (DeleteFileFromUnderlyingStructure(enumerator.GetFullPath()))
                    {
                        // Subtracts exactly one file and its size, and only when deletion
                        // succeeded, so totals match what remains on disk.
                        Substract(currentSize.Size, currentSize.Allocated, 0, 1, true);
                    }
                    // The accumulator is reused for every file, so it must be reset or sizes would
                    // build up across files.
                    currentSize.Reset();
                }
            }
            RaiseInstanceChangedEvent(ChangedCause.Deleted);
        }

        /// <summary>
        /// Deletes the current <see cref="IHierarchicalObject" /> instance's underlying structure.
        /// </summary>
        /// <returns>True if the deletion was successful, false if not.</returns>
        protected abstract bool DeleteFileFromUnderlyingStructure(string pPath);
        #endregion Private/Protected Methods
    }
}
