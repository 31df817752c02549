/*
 * Wraps a hierarchical object as a list view row. The row listens for the object's change events.
 * It removes itself from its list when the object is deleted, and shows an error box when the
 * object reports an error. It also offers and runs the open-in-file-manager and delete commands.
 * Changes raised off the UI thread are moved onto the list view's thread before they are handled.
 * While the item sits in a list, a command first passes through TreeSizeTreeView.HandleCommand for
 * confirmation, then goes to the file manager or to the referenced object.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Cysaren.TreeSize.Model;
using Cysaren.TreeSize;
using Cysaren.Utils;
using Cysaren.TreeSize.Properties;


namespace Cysaren.TreeSize.GUI
{
    public class HierarchicalListViewItem : ListViewItem, ITreeSizeListViewItem, ICommandHandler
    {
        private IHierarchicalObject m_ReferencedObject;



        public HierarchicalListViewItem(string[] pItems, IHierarchicalObject pHierarchicalObject)
            : base(pItems)
        {
            m_ReferencedObject = pHierarchicalObject;
            // The subscription is made on the object passed in here, so a null argument throws.
            m_ReferencedObject.InstanceChanged += OnInstanceChanged;
        }



        public IHierarchicalObject ReferencedObject
        {
            get { return m_ReferencedObject; }
            set { m_ReferencedObject = value; }
        }



        private void OnInstanceChanged(object sender, EventArgs<ChangedCause> e)
        {
            // An item that is not in any list view has nothing to update, so the change is
            // dropped.
            if (ListView == null)
            {
                return;
            }

            if (ListView.InvokeRequired)
            { // this only happens if timer elapses
                // BeginInvoke queues the handling on the list view's UI thread and returns without
                // waiting for it.
                ListView.BeginInvoke(new DelegateGenericSingleParameter<ChangedCause>(ProcessInstanceChanged), new object[] { e.ReferencedObject });
                return;
            }

            ProcessInstanceChanged(e.ReferencedObject);
        } // OnInstanceChanged



        /// <summary>
        /// Processes instance change causes.
        /// </summary>
        private void ProcessInstanceChanged(ChangedCause pCause)
        {
            switch (pCause)
            {
                // Any cause other than Deleted or Error is ignored.
                default:
                    return;

                case ChangedCause.Deleted:
                    ListView.Items.Remove(this);
                    break;

                case ChangedCause.Error:
                    // The dialog result is not used here; the box only informs the user.
                    TreeSizeTreeView.HandleCommand(MessageType.Error, ReferencedObject.GetFormattedString(ViewType.Error), "Error");
                    break;
            }
        } // ProcessInstanceChanged



        #region Command Handling
        public void QueryCommandList(ICommandList pCommandList)
        {
            QueryCommandList(pCommandList, this);
        } // QueryCommandList



        /// <summary>
        /// Implements ICommandHandler interface and allows us to determine callback object.
        /// </summary>
        public void QueryCommandList(ICommandList pCommandList, ICommandHandler pHandler)
        {
            // Both commands call back on pHandler, which the one-argument overload sets to this
            // item.
            pCommandList.AddCommand(Cysaren.TreeSize.Properties.Resources.Command_OpenWithFileExplorer, Command.OpenFileManager, pHandler);
            pCommandList.AddCommand(Cysaren.TreeSize.Properties.Resources.Command_Delete, Command.Delete, pHandler);
        } // QueryCommandList



        /// <summary>
        /// Implements ExecuteCommand(). Forwards to second method which allows to specify the event handler.
        /// </summary>
        public void ExecuteCommand(Command pCommand)
        {
            ExecuteCommand(pCommand, null);
        } // ExecuteCommand



        /// <summary>
        /// Implements ExecuteCommand() but allows for specification of the event handler to use for callback.
        /// </summary>
        /// <param name="pCommand">Command to execute.</param>
        /// <param name="pEventHandler">Event handler to be used for callback.</param>
        public void ExecuteCommand(Command pCommand, TreeSizeEventHandler<Command> pEventHandler)
        {
            if (ListView != null)
            {
                // Only Delete asks the user, and answering No cancels it. An item outside a list
                // view skips the question.
                if (!TreeSizeTreeView.HandleCommand(pCommand))
                {
                    return;
                }
            }

            if (pCommand == Command.OpenFileManager)
            {
                // A folder opens at its own path; for a file the PathWithoutName form of the
                // object is used.
                string path = ReferencedObject.IsFolder() ? ReferencedObject.FullPath : ReferencedObject.GetFormattedString(ViewType.PathWithoutName);
                System.IO.FileSystemInfo directoryInfo = new System.IO.DirectoryInfo(path);

      
                if (directoryInfo.Exists)
                {
                    OSSpecificFactoryCreator.GetOSSpecificFactory().GetSystemFileManager().Invoke(directoryInfo.FullName);
                }
                else
                {
                    // If that folder does not exist, the referenced object is sent Delete instead
                    // of opening anything.
                    ReferencedObject.ExecuteCommand(Command.Delete);
                }
            }
            else
            {
                // Every other command, Delete included, goes to the referenced object along with
                // the callback handler.
                ReferencedObject.ExecuteCommand(pCommand, pEventHandler);
            }
        } // ExecuteCommand
        #endregion Command Handling
    }
}
