using System;
using System.Collections.Generic;
using Cysaren.IO;
using Cysaren.TreeSize;

namespace Cysaren.Utils
{
    /// Represents an object that contains other <see cref="HierarchicalObjectData" /> instances.
    internal abstract class ContainerData : HierarchicalObjectData
    {
        #region Construction

        /// Creates a new <see cref="ContainerData" /> instance.
        /// The initialized <see cref="ContainerData" /> instance is associated with the specified <see cref="IHierarchicalRoot" /> instance.
        /// The initialized <see cref="ContainerData" /> instance might contain sub - folders or contained files in the future.
        /// <param name="pRoot">The corresponding <see cref="IHierarchicalRoot" /> instance.</param>
        protected ContainerData(IHierarchicalRoot pRoot)
            : base(HierarchicalObjectType.Folder, pRoot)
        {
        }

        /// Creates a new <see cref="ContainerData" /> instance.
        /// The initialized <see cref="ContainerData" /> instance is based on the specified <paramref name="pEnumerator" /> instance.
        /// The <paramref name="pEnumerator" /> instance and the new <see cref="ContainerData" /> instance are associated with the specified <see cref="IHierarchicalRoot" /> instance.
        /// <param name="pEnumerator">The specified <see cref="IHierarchicalEnumerator" /> instance which the created <see cref="ContainerData" /> instance is based upon.</param>
        /// <param name="pRoot">The corresponding <see cref="IHierarchicalRoot" /> instance.</param>
        protected ContainerData(IHierarchicalEnumerator pEnumerator, IHierarchicalRoot pRoot)
            : base(HierarchicalObjectType.Folder, pEnumerator, pRoot)
        {
        }

        /// Creates a new <see cref="ContainerData" /> instance.
        /// The initialized <see cref="HierarchicalObjectData" /> instance is associated with the specified <see cref="IHierarchicalRoot" /> and contains an invalid <see cref="BasicSizeData" /> instance with the specified <paramref name="pErrorMessage" />.
        /// The created <see cref="HierarchicalObjectData" /> instance is will be displayed with the <paramref name="pDisplayName" /> instance.
        /// <param name="pRoot">The corresponding <see cref="IHierarchicalRoot" /> instance.</param>
        /// <param name="pDisplayName">A path instance which is used as this instance's display name.</param>
        /// <param name="pErrorMessage">The error description instance.</param>
        protected ContainerData(IHierarchicalRoot pRoot, string pDisplayName, string pErrorMessage)
            : base(HierarchicalObjectType.Folder, pRoot, pDisplayName, pErrorMessage)
        {
        }
        #endregion Construction

        #region Private/Protected Methods
        /// <summary>
        /// Reloads the current <see cref="IHierarchicalObject" /> instance.
        /// </summary>
        protected virtual void Reload(TreeSizeEventHandler<Command> pEventHandler)
        {
            // ! the Node element will be deleted in the next few lines; do not change property values after this line -> the UI may not contain the same properties !
            if (!ExistsOnUnderlyingStructure())
            {
                // The folder no longer exists on disk, so it is removed from the tree instead of
                // being rescanned; nothing below this may run on a detached node.
                RemoveFromStructure();
                return;
            }
            // Withdraws this folder's whole size, allocation, folder and file counts from the
            // ancestors before the reset, so the rescan can add the new totals without counting
            // them twice.
            if (Parent != null)
            {
                Parent.Substract(Size.Size, Size.Allocated, ((FolderSizeData)Size).Folders, ((FolderSizeData)Size).Files, true);
                //recursive
            }
            // Child nodes and the size are cleared before scanning so the refresh starts from
            // zero; reversing this order would leave stale children alongside the rescanned ones.
            Node.Nodes.Clear();
            Size.Reset();
            // Notifies the view of the zeroed values before the scan begins adding sizes back.
            RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            // recursive
            Root.Scan(this, pEventHandler, Command.Refresh);
        }

        /// <summary>
        /// Deletes the current <see cref="IHierarchicalObject" /> instance.
        /// </summary>
        protected virtual void Delete()
        {
            // The root has no parent to detach from, so deleting it is rejected.
            if (IsRoot())
            {
                throw new InvalidOperationException("It is not possible in the current state.");
            }
            // Children are deleted first so the folder is empty when its own entry is removed from
            // the underlying structure.
            List<IHierarchicalObject> childList = GetChildrenList();
            if (childList.Count > 0)
            {
                DeleteWithExistingChildNodes(childList);
                // recursive
            }
            // Runs even when some children failed to delete; the changed event is raised whether
            // or not removal succeeded.
            DeleteWithOutExistingChildNodes();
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
            // The entry leaves the tree only when deletion on disk succeeded; on failure it stays
            // visible.
            if (DeleteCurrentFromUnderlyingStructure())
            {
                RemoveFromStructure();
            }
            RaiseInstanceChangedEvent(ChangedCause.Deleted);
        }

        /// <summary>
        /// Deletes the current <see cref="IHierarchicalObject" /> instance's underlying structure.
        /// </summary>
        /// <returns>True if the deletion was successful, false if not.</returns>
        protected abstract bool DeleteCurrentFromUnderlyingStructure();

        /// <summary>
        /// Returns a value indicating whether the underlying structure of the current <see cref="IHierarchicalObject" /> instance exists.
        /// </summary>
        /// <returns>True if the current <see cref="IHierarchicalObject" /> instance exists in the underlying structure, false if not.</returns>
        protected abstract bool ExistsOnUnderlyingStructure();
        #endregion Private/Protected Methods
    }
}
