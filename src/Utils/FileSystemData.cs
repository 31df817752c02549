/*
 * Serves as a general filesystem node whose behaviour branches on its HierarchicalObjectType, so
 * folders, single items and item collections share this one class. Children are created from an
 * enumerator or from a name with an error message and added right away. The command list decides
 * which commands may be offered. ExecuteCommand sends Delete to a disk delete followed by removal
 * from the tree, and sends Refresh to a rescan through Root. Deletion and rescanning both read
 * FullPath, and a failed delete is reported through ErrorMessage and an Error change event.
 */
namespace Cysaren.Utils
{
    public class FileSystemData : HierarchicalObjectData
    {
        public FileSystemData(TreeSize.HierarchicalObjectType pType, IHierarchicalRoot pRoot)
            : base(pType, pRoot)
        {
        }

        public FileSystemData(
            TreeSize.HierarchicalObjectType pType, IO.IHierarchicalEnumerator pEnumerator,
            IHierarchicalRoot pRoot)
            : base(pType, pEnumerator, pRoot)
        {
        }

        public FileSystemData(TreeSize.HierarchicalObjectType pType, IHierarchicalRoot pRoot, string pDisplayName,
                              string pErrorMessage)
            : base(pType, pRoot, pDisplayName, pErrorMessage)
        {
        }

        #region IHierarchicalObject Implementation

        #region Child Handling

        public override IHierarchicalObject CreateChild(IO.IHierarchicalEnumerator pEnumerator)
        {
            // The type is picked only from IsFolder: a directory entry yields Folder and becomes
            // FolderData, while a plain file yields Item and becomes SingleFileData.
            TreeSize.HierarchicalObjectType lNewObjectType = (pEnumerator.IsFolder())
                ? TreeSize.HierarchicalObjectType.Folder
                : TreeSize.HierarchicalObjectType.Item;

            IHierarchicalObject lNewObject;
            switch (lNewObjectType)
            {
                case TreeSize.HierarchicalObjectType.Folder:
                    lNewObject = new FolderData(pEnumerator, Root);
                    break;
                case TreeSize.HierarchicalObjectType.Item:
                    lNewObject = new SingleFileData(pEnumerator, Root);
                    break;
                case TreeSize.HierarchicalObjectType.ItemCollection:
                    lNewObject = new FileCollectionData(pEnumerator, Root);
                    break;
                default:
                    lNewObject = new FileSystemData(lNewObjectType, pEnumerator, Root);
                    break;
            }

            Add(lNewObject, true);
            return lNewObject;
        }

        public override IHierarchicalObject CreateChild(TreeSize.HierarchicalObjectType pType, string pDisplayName,
                                                        string pErrorMessage)
        {
            // No type check here; the child takes whatever type the caller passes, as a plain
            // FileSystemData.
            HierarchicalObjectData lNewObject = new FileSystemData(pType, Root, pDisplayName, pErrorMessage);
            Add(lNewObject, true);
            return lNewObject;
        }

        #endregion

        #region Commands

        //QueryCommandList

        public override void QueryCommandList(ICommandList pCommandList)
        {
            QueryCommandList(pCommandList, this);
        }

        // Hint: QueryCommandList has to call AddCommand(), so it belongs not to
        //		 the core. Thus if should be overriden in FileSystemData and 
        //		 FileCollectionData.        

        public override void QueryCommandList(ICommandList pCommandList, ICommandHandler pHandler)
        {
            // Objects in error offer no commands.
            if (HasError(this) == true) return;

            // Delete is only offered for folders below the root; items and item collections never
            // get it from this list.
            if ((IsRoot() == false) && (ObjectType == TreeSize.HierarchicalObjectType.Folder))
            {
                pCommandList.AddCommand(TreeSize.Properties.Resources.Command_Delete, TreeSize.Command.Delete, pHandler);
            }

            // Refresh stays available on the root even during a traversal, but every other node
            // hides it until the traversal ends.
            if ((Root.IsCurrentlyTraversing == false) || IsRoot())
            {
                pCommandList.AddCommand(TreeSize.Properties.Resources.Command_Refresh, TreeSize.Command.Refresh, pHandler);
            }
        }

        public override void ExecuteCommand(TreeSize.Command pCommand)
        {
            ExecuteCommand(pCommand, null);
        }

        //ExecuteCommand

        public override void ExecuteCommand(
            TreeSize.Command pCommand, TreeSize.TreeSizeEventHandler<TreeSize.Command> pEventHandler)
        {
            switch (pCommand)
            {
                case TreeSize.Command.Delete:
                    DeleteFromSystem(pEventHandler);
                    break;
                case TreeSize.Command.Refresh:
                    Reload(pEventHandler);
                    break;
                default:
                    break;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// A single Item is refreshed with the level that holds it; every other type goes to the
        /// item-collection path.
        /// </summary>
        private void Reload(TreeSize.TreeSizeEventHandler<TreeSize.Command> pEventHandler)
        {
            // Folders rescan themselves. An Item hands Refresh up to its Parent, so the whole
            // level is rescanned. Every other type goes to ReloadItemCollection, which throws
            // unless the type is ItemCollection.
            if (ObjectType == TreeSize.HierarchicalObjectType.Folder)
                ReloadFolder(pEventHandler);
            else if (ObjectType == TreeSize.HierarchicalObjectType.Item)
                Parent.ExecuteCommand(TreeSize.Command.Refresh, pEventHandler);
            else
                ReloadItemCollection(pEventHandler);
        }

        private void ReloadItemCollection(TreeSize.TreeSizeEventHandler<TreeSize.Command> pEventHandler)
        {
            if (ObjectType != TreeSize.HierarchicalObjectType.ItemCollection)
                throw new System.InvalidOperationException("It is not possible in the current state.");

            // The rescan of the collection is done by Root.ScanItems with Refresh as the command,
            // and pEventHandler is passed through.
            Root.ScanItems(this, pEventHandler, TreeSize.Command.Refresh);
        }

        private void ReloadFolder(TreeSize.TreeSizeEventHandler<TreeSize.Command> pEventHandler)
        {
            if (ObjectType != TreeSize.HierarchicalObjectType.Folder)
                throw new System.InvalidOperationException("It is not possible in the current state.");

            // Arrived here then owner is this folder. So it is not neccessary to update owner.
            if (System.IO.Directory.Exists(FullPath) == false)
            {
                RemoveFromStructure();
            }
            else
            {
                // The parent subtracts this folder while it still holds its old size. Only then
                // are the child nodes cleared and Size reset, so Root.Scan starts from an empty,
                // zero-sized folder.
                if (Parent != null)
                    Parent.Substract(this, true);

                Node.Nodes.Clear();
                Size.Reset();
                // ValueChanged is raised before the scan so listeners see the emptied folder at
                // once.
                RaiseInstanceChangedEvent(TreeSize.ChangedCause.ValueChanged);

                Root.Scan(this, pEventHandler, TreeSize.Command.Refresh);
            }
        }

        private void DeleteFromSystem(TreeSize.TreeSizeEventHandler<TreeSize.Command> pEventHandler)
        {
            // Neither root nor item collections got a deletable state
            if ((ObjectType == TreeSize.HierarchicalObjectType.ItemCollection) || IsRoot())
                throw new System.InvalidOperationException("It is not possible in the current state.");

            // The node is removed from the tree only when the disk delete reports success. On
            // failure it stays, carrying the error set by DeleteCurrentFromSystem.
            if (DeleteCurrentFromSystem() == true)
                RemoveFromStructure();
        }

        /// <summary>
        /// Returns true also when the path no longer exists. A failure, such as a read-only or
        /// protected file, sets the error message and returns false.
        /// </summary>
        private bool DeleteCurrentFromSystem()
        {
            bool lIsSucceeded = false;

            try
            {
                // Types other than Folder and Item delete nothing and still return true.
                if (ObjectType == TreeSize.HierarchicalObjectType.Folder)
                {
                    if (System.IO.Directory.Exists(FullPath) == true)
                    {
                        // DirectoryInfo.Delete(true) removes the folder with all files and
                        // subfolders beneath it.
                        System.IO.DirectoryInfo lDirInfo = new System.IO.DirectoryInfo(FullPath);
                        // do recursiv
                        lDirInfo.Delete(true);
                    }
                }
                else if (ObjectType == TreeSize.HierarchicalObjectType.Item)
                {
                    if (System.IO.File.Exists(FullPath) == true)
                    {
                        System.IO.FileInfo lFileInfo = new System.IO.FileInfo(FullPath);
                        lFileInfo.Delete();
                    }
                }
                
                lIsSucceeded = true;
            }
            catch (System.Exception)
            {
                // The message joins the resource text and FullPath with one space, so the shown
                // error names the path that failed.
                ErrorMessage = TreeSize.Properties.Resources.Exception_ProblemsWithDeleting + " " + FullPath;
                RaiseInstanceChangedEvent(TreeSize.ChangedCause.Error);
            }

            return lIsSucceeded;
        }

        public override System.Collections.IEnumerator GetEnumerator()
        {
            System.Collections.IEnumerator lEnumerator = null;

            // Only folders can be enumerated; for any other type null is returned, so callers must
            // expect a null enumerator.
            if (ObjectType == TreeSize.HierarchicalObjectType.Folder)
            {
                lEnumerator = new IO.FileSystemEnumerator(FullPath, Root.FollowLinks);
            }

            return lEnumerator;
        }
    }
}
