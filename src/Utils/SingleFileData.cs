/*
 * Models a single file as an ItemData with no children: both CreateChild overloads return null.
 * Its command list offers Delete, and Refresh only while the root is not traversing, and offers
 * nothing for an item with an error; ExecuteCommand routes those two commands to Delete and
 * Reload. Removal from disk goes through DeleteCurrentFromUnderlyingStructure, which uses
 * ExistsOnUnderlyingStructure and reports failure by setting ErrorMessage and raising an Error
 * change instead of throwing.
 */
using Cysaren.TreeSize.Model;
using Cysaren.Utils;
using Cysaren.IO;
using Cysaren.TreeSize;
using System;
using System.IO;

namespace Cysaren.Utils
{
    internal class SingleFileData : ItemData
    {
        public SingleFileData(IHierarchicalRoot pRoot) :base(pRoot)
        {
        }
        public SingleFileData(IHierarchicalEnumerator pEnumerator, IHierarchicalRoot pRoot)
            : base(pEnumerator, pRoot)
        {
            // Only this constructor calls AddSizeFromEnumerator, passing the same enumerator the
            // base was built from; the other two add no size here.
            this.AddSizeFromEnumerator(pEnumerator);
        }

        public SingleFileData(IHierarchicalRoot pRoot, string pDisplayName, string pErrorMessage)
            : base(pRoot, pDisplayName, pErrorMessage)
        {
        }

        #region IHierarchicalObject Members

        public override IHierarchicalObject CreateChild(IHierarchicalEnumerator pEnumerator)
        {
            // A file has no children, so callers receive null rather than a new object.
            return null;
        }

        public override IHierarchicalObject CreateChild(HierarchicalObjectType pType, String pDisplayName, String pErrorMessage)
        {
            return null;
        }

        public override void ExecuteCommand(Command pCommand)
        {
            // Forwards with a null handler so both overloads share one switch.
            this.ExecuteCommand(pCommand, null);
        }

        public override void ExecuteCommand(Command pCommand, TreeSizeEventHandler<Command> pEventHandler)
        {
            // Only Delete and Refresh are handled; OpenFileManager or any other value falls
            // through and does nothing.
            switch (pCommand)
            {
                case Command.Delete:
                    {
                        this.Delete();
                        break;
                    }
                case Command.Refresh:
                    {
                        this.Reload(pEventHandler);
                        break;
                    }
            }
        }

        public override System.Collections.IEnumerator GetEnumerator()
        {
            // Enumerates starting at this file's own path, honouring the root's FollowLinks
            // setting.
            return new FileSystemEnumerator(this.FullPath, this.Root.FollowLinks);
        }

        public override void QueryCommandList(ICommandList pCommandList)
        {
            // Passing this makes the file itself the handler each listed command is executed on.
            this.QueryCommandList(pCommandList, this);
        }

        public override void QueryCommandList(ICommandList pCommandList, ICommandHandler pHandler)
        {
            // When HasError reports this item, the list receives no commands at all.
            if (!this.HasError(this))
            {
                pCommandList.AddCommand(Cysaren.TreeSize.Properties.Resources.Command_Delete, Command.Delete, pHandler);
                // Delete is offered regardless, but Refresh only while the root reports no
                // traversal in progress.
                if (!this.Root.IsCurrentlyTraversing)
                {
                    pCommandList.AddCommand(Cysaren.TreeSize.Properties.Resources.Command_Refresh, Command.Refresh, pHandler);
                }
            }
        }

        #endregion

        protected override bool DeleteCurrentFromUnderlyingStructure()
        {
            bool result = false;
            try
            {

                // A file already missing counts as deleted: the Delete call is skipped and result
                // still becomes true.
                if (this.ExistsOnUnderlyingStructure())
                {
                    FileInfo file = new FileInfo(this.FullPath);
                    file.Delete();
                }
                // Reached only when neither the existence check nor the delete threw.
                result = true;
            }
            catch (Exception)
            {
                // Any exception leaves result false; the message combines the resource text, a
                // space and the full path before the Error event is raised.
                this.ErrorMessage = Cysaren.TreeSize.Properties.Resources.Exception_ProblemsWithDeleting + " " + this.FullPath;
                this.RaiseInstanceChangedEvent(ChangedCause.Error);
            }
            return result;
        }

        protected override bool ExistsOnUnderlyingStructure()
        {
            return File.Exists(this.FullPath);
        }
    }
}
