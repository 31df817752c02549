/*
 * Represents a filesystem directory in the size tree. Enumerated subdirectories become FolderData,
 * while other entries are gathered as FileCollectionData. Children can also be built by explicit
 * type with a name and an error message. Delete and Refresh are passed to the base class, and the
 * two protected overrides at the end supply the on-disk existence check and the recursive
 * directory delete.
 */
namespace Cysaren.Utils
{
    internal class FolderData : ContainerData
    {
        public FolderData(IHierarchicalRoot pRoot)
            : base(pRoot)
        {
        }

        public FolderData(IO.IHierarchicalEnumerator pEnumerator, IHierarchicalRoot pRoot)
            : base(pEnumerator, pRoot)
        {
        }

        public FolderData(IHierarchicalRoot pRoot, string pDisplayName, string pErrorMessage)
            : base(pRoot, pDisplayName, pErrorMessage)
        {
        }
				
        public override IHierarchicalObject CreateChild(IO.IHierarchicalEnumerator pEnumerator)
        {
            IHierarchicalObject lNewObject;
            // Non-folder entries are wrapped in FileCollectionData, not SingleFileData, so files
            // under a folder sit in a collection node.
            if (pEnumerator.IsFolder())
            {
                lNewObject = new FolderData(pEnumerator, Root);
            }
            else
            {
                lNewObject = new FileCollectionData(pEnumerator, Root);
            }

            Add(lNewObject, true);
            return lNewObject;
        }

        public override IHierarchicalObject CreateChild(TreeSize.HierarchicalObjectType pType, string pDisplayName,
                                                        string pErrorMessage)
        {
            IHierarchicalObject lNewObject;
            // Folder, Item and ItemCollection are the only types accepted; any other throws
            // ArgumentException before anything is added.
            switch (pType)
            {
                case TreeSize.HierarchicalObjectType.Folder:
                    lNewObject = new FolderData(Root, pDisplayName, pErrorMessage);
                    break;
                case TreeSize.HierarchicalObjectType.Item:
                    lNewObject = new SingleFileData(Root, pDisplayName, pErrorMessage);
                    break;
                case TreeSize.HierarchicalObjectType.ItemCollection:
                    lNewObject = new FileCollectionData(Root, pDisplayName, pErrorMessage);
                    break;
                default:
                    throw new System.ArgumentException("Invalid hierarchical object type");
            }

            Add(lNewObject, true);
            return lNewObject;
        }

        #region Commands

        public override void QueryCommandList(ICommandList pCommandList)
        {
            QueryCommandList(pCommandList, this);
        }

        // Hint: QueryCommandList has to call AddCommand(), so it belongs not to
        //		 the core. Thus if should be overriden in FileSystemData and 
        //		 FileCollectionData.

        public override void QueryCommandList(ICommandList pCommandList, ICommandHandler pHandler)
        {
            // Objects in error offer no commands. The root cannot be deleted, and Refresh is shown
            // on the root at any time but on other folders only while no traversal runs.
            if (HasError(this) == true) return;
            if (IsRoot() == false)
            {
                pCommandList.AddCommand(TreeSize.Properties.Resources.Command_Delete, TreeSize.Command.Delete, pHandler);
            }

            if (IsRoot() || (Root.IsCurrentlyTraversing == false))
            {
                pCommandList.AddCommand(TreeSize.Properties.Resources.Command_Refresh, TreeSize.Command.Refresh, pHandler);
            }
        }

        public override void ExecuteCommand(TreeSize.Command pCommand)
        {
            ExecuteCommand(pCommand, null);
        }

        public override void ExecuteCommand(
            TreeSize.Command pCommand, TreeSize.TreeSizeEventHandler<TreeSize.Command> pEventHandler)
        {
            // Delete and Refresh are handed to the base class; any other command is ignored.
            switch (pCommand)
            {
                case TreeSize.Command.Delete:
                    base.Delete();
                    break;
                case TreeSize.Command.Refresh:
                    base.Reload(pEventHandler);
                    break;
                default:
                    break;
            }
        }

        public override System.Collections.IEnumerator GetEnumerator()
        {
            // Enumeration runs over FullPath and honours Root.FollowLinks.
            return new IO.FileSystemEnumerator(FullPath, Root.FollowLinks);
        }

        #endregion

        protected override bool DeleteCurrentFromUnderlyingStructure()
        {
            bool lIsSucceeded = false;
            try
            {
                // A directory that no longer exists counts as deleted and returns true; the
                // recursive Delete(true) removes all its contents.
                if (ExistsOnUnderlyingStructure() == true)
                {
                    System.IO.DirectoryInfo lDirInfo = new System.IO.DirectoryInfo(FullPath);
                    // do recursive
                    lDirInfo.Delete(true);
                }

                lIsSucceeded = true;
            }
            catch (System.Exception)
            {
                // On any exception the message is the resource text, a space and FullPath, the
                // Error change event is raised, and false is returned.
                ErrorMessage = TreeSize.Properties.Resources.Exception_ProblemsWithDeleting + " " + FullPath;
                RaiseInstanceChangedEvent(TreeSize.ChangedCause.Error);
            }

            return lIsSucceeded;
        }

        protected override bool ExistsOnUnderlyingStructure()
        {
            // Existence is judged by Directory.Exists, which yields false for a path that names a
            // file rather than a directory.
            return System.IO.Directory.Exists(FullPath);
        }
    }
}
