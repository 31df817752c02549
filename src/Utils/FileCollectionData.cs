/*
 * Models a group of files as one node of the size tree and builds SingleFileData children for its
 * entries. Each child comes either from a filesystem enumerator or from a display name with an
 * error message, and is added to this collection at once. Delete and Refresh commands are offered
 * by the command list and passed on to the base class. Enumeration runs over the path formatted
 * without the name, and single files are removed through FileInfo.
 */
namespace Cysaren.Utils
{
    internal class FileCollectionData : ItemCollectionData
    {
        public FileCollectionData(IHierarchicalRoot pRoot)
            : base(pRoot)
        {
        }

        public FileCollectionData(IO.IHierarchicalEnumerator pEnumerator, IHierarchicalRoot pRoot)
            : base(pEnumerator, pRoot)
        {
        }

        public FileCollectionData(IHierarchicalRoot pRoot, string pDisplayName, string pErrorMessage)
            : base(pRoot, pDisplayName, pErrorMessage)
        {
        }

        #region Child Handling

        public override IHierarchicalObject CreateChild(IO.IHierarchicalEnumerator pEnumerator)
        {
            IHierarchicalObject lNewObject = new SingleFileData(pEnumerator, Root);

            Add(lNewObject, true);
            return lNewObject;
        }

        public override IHierarchicalObject CreateChild(TreeSize.HierarchicalObjectType pType, string pDisplayName,
                                                        string pErrorMessage)
        {
            // Only Item children are accepted; any other type yields null and nothing is added.
            if (pType != TreeSize.HierarchicalObjectType.Item)
                return null;

            IHierarchicalObject lNewObject = new SingleFileData(Root, pDisplayName, pErrorMessage);
            Add(lNewObject, true);
            return lNewObject;
        }

        #endregion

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
            // An object in error offers no commands at all. Otherwise Delete is always offered,
            // while Refresh is left out during a running traversal of the root.
            if (HasError(this) == true) return;
            pCommandList.AddCommand(TreeSize.Properties.Resources.Command_Delete, TreeSize.Command.Delete, pHandler);
            if (Root.IsCurrentlyTraversing == false)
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
            // Uses the path formatted with PathWithoutName instead of FullPath; Root.FollowLinks
            // is passed on to the enumerator.
            return new IO.FileSystemEnumerator(GetFormattedString(TreeSize.ViewType.PathWithoutName), Root.FollowLinks);
        }

        #endregion

        protected override bool DeleteFileFromUnderlyingStructure(string pPath)
        {
            bool lIsSucceeded = false;

            // A null or empty path returns false without touching the disk. Any exception from the
            // delete is swallowed and also returns false, and unlike the folder case no error
            // message is set here.
            if (string.IsNullOrEmpty(pPath) == false)
            {
                try
                {
                    System.IO.FileInfo lFileInfo = new System.IO.FileInfo(pPath);
                    lFileInfo.Delete();
                    lIsSucceeded = true;
                }
                catch (System.Exception)
                {
                }
            }

            return lIsSucceeded;
        }
    }
}
