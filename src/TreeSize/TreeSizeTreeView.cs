/*
 * Tree control that shows scanned hierarchies and keeps their node texts current while a scan
 * runs. AddRoot wraps a root object in a TreeSizeTreeNode, subscribes it to change events and
 * starts a UI timer. Each tick refreshes the roots that changed or are still traversing; once none
 * is traversing, the timer stops, refreshes everything and sorts through TreeSizeTreeNode.Sort.
 * Child levels are loaded when a node is about to expand, and the refresh and registration walks
 * descend only into nodes marked as expanded. The collection walks pass calls from other threads
 * to the UI thread with BeginInvoke.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;
using Cysaren.Utils;
using Cysaren.IO;
using Cysaren.TreeSize.Properties;


namespace Cysaren.TreeSize
{
    public class TreeSizeTreeView : TreeView, ITreeSizeTreeView, IHierarchicalObjectView
    {
        #region Fields

        private bool m_Sorted;
        private IComparer m_TreeViewNodeSorter;
        private SortDirection m_Sorting;
        private Timer m_Timer;

        /// <summary>
        /// Static, so shared by every instance of this view: starting the timer on one view resets
        /// the count seen by all of them.
        /// </summary>
        private static int m_MinimalNumberOfTicks;
        #endregion

        public TreeSizeTreeView()
        {
            // Default order is by allocated size, ascending.
            this.TreeViewNodeSorter = new TreeSizeComparer(ViewType.Allocated);
            Sorting = SortDirection.Ascending;

            BeforeExpand += OnBeforeExpand;
            AfterExpand += OnAfterExpandOrCollapse;
            AfterCollapse += OnAfterExpandOrCollapse;
        }


        /// <summary>
        /// Set to true by Sort; nothing in this class clears it.
        /// </summary>
        public bool Sorted
        {
            get { return this.m_Sorted; }
            set { this.m_Sorted = value; }
        }

        /// <summary>
        /// The comparer Sort passes to TreeSizeTreeNode.Sort together with Sorting.
        /// </summary>
        public IComparer TreeViewNodeSorter
        {
            get { return this.m_TreeViewNodeSorter; }
            set { this.m_TreeViewNodeSorter = value; }
        }


        // .NET default sorting, with System.Collections.IComparer can not handle TreeSize's needs
        public void Sort()
        {
            // TreeView's BeginUpdate and EndUpdate hold off redrawing while the nodes are
            // reordered.
            this.BeginUpdate();
            TreeSizeTreeNode.Sort(this.Nodes, this.TreeViewNodeSorter, this.Sorting);
            this.EndUpdate();
            this.Sorted = true;
        }

        public SortDirection Sorting
        {
            get { return this.m_Sorting; }
            set { this.m_Sorting = value; }
        }

        public bool IsTimerActive
        {
            // Reads the timer directly, so StartTimer or AddRoot must have run first; before that
            // Timer is null.
            get { return this.Timer.Enabled; }
        }

        private Timer Timer
        {
            get { return this.m_Timer; }
            set { this.m_Timer = value; }
        }


        #region interface IHierarchicalObjectView members

        public void AddRoot(IHierarchicalRoot pHierarchicalRoot)
        {
            TreeSizeTreeNode lRootNode = TreeSizeTreeNode.TransformToTreeSizeTreeNode(pHierarchicalRoot.HierarchicalObject, this);
            this.Nodes.Add(lRootNode);
            // Events are registered after the node is in the tree; from then on the timer polls
            // the root for the rest of the scan.
            lRootNode.RegisterForNewChildEvent();
            lRootNode.RegisterForInstanceChangedEvent();
            this.SelectedNode = lRootNode;
            this.StartTimer();
        }

        public void StartTimer()
        {
            // The timer is created once per view and then reused, so a later call only resets the
            // tick count and re-enables it. It is a Windows Forms timer, so ticks run on the UI
            // thread.
            if (this.Timer == null)
            {
                this.Timer = new Timer();
                this.Timer.Interval = 600;
                this.Timer.Tick += OnTimerTick;
            }

            // With the counter at 1, at least one tick passes before the timer can stop. Later
            // ticks make it negative.
            m_MinimalNumberOfTicks = 1;
            this.Timer.Enabled = true;
        }

        #endregion




        #region private Methods

        /// <summary>
        /// Called when the timer tick event fires.
        /// </summary>
        /// <param name="sender">The timer.</param>
        /// <param name="e">The e.</param>
        private void OnTimerTick(object sender, EventArgs e)
        {
            // Only top-level nodes are checked, and only their objects' HasChanged is cleared.
            // Trace after StartTimer: tick one sees a count of 1, keeps running and leaves 0. From
            // tick two on, the timer stops on the first tick where no root is traversing, so it
            // runs at least two ticks, about 1.2 s at 600 ms.
            bool lAllNodesStoppedTraversing = true;
            foreach (TreeSizeTreeNode lNode in this.Nodes)
            {
                if (lNode.ReferencedObject.HasChanged ||
                    lNode.ReferencedObject.IsCurrentlyTraversing)
                {
                    this.RefreshNodeNames(lNode);
                    lNode.ReferencedObject.HasChanged = false;
                }

                if (lNode.ReferencedObject.IsCurrentlyTraversing ||
                    m_MinimalNumberOfTicks > 0)
                {
                    lAllNodesStoppedTraversing = false;
                }
            }

            // Final pass: every expanded level is refreshed once more, then the whole tree is
            // sorted.
            if (lAllNodesStoppedTraversing)
            {
                this.Timer.Enabled = false;
                this.RefreshNodeNames();
                this.Sort();
            }

            m_MinimalNumberOfTicks--;
        }

        /// <summary>
        /// Re-registers each node for change events, recursing only into expanded nodes. Off the UI
        /// thread the call is queued with BeginInvoke and returns at once.
        /// </summary>
        private void RegisterNodes(TreeNodeCollection pNodes)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker<TreeNodeCollection>(this.RegisterNodes), pNodes);
                return;
            }
            foreach (TreeSizeTreeNode lNode in pNodes)
            {
                lNode.RegisterForInstanceChangedEvent();
                if (lNode.WasExpanded)
                {
                    this.RegisterNodes(lNode.Nodes);
                }
            }
        }

        public void RefreshNodeNames()
        {
            this.RefreshNodeNames(this.Nodes);
        }

        /// <summary>
        /// Refreshes the node itself, then hands its children to the collection walk, which does
        /// the thread marshalling and skips unexpanded children.
        /// </summary>
        public void RefreshNodeNames(TreeSizeTreeNode pNode)
        {
            pNode.RefreshNodeText();
            this.RefreshNodeNames(pNode.Nodes);
        }

        public void RefreshNodeNames(TreeNodeCollection pNodes)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker<TreeNodeCollection>(this.RefreshNodeNames), pNodes);
                return;
            }
            // Children of nodes never expanded are not visited.
            foreach (TreeSizeTreeNode lNode in pNodes)
            {
                lNode.RefreshNodeText();
                if (lNode.WasExpanded)
                {
                    this.RefreshNodeNames(lNode.Nodes);
                }
            }
        }

        public void ExpandRootNodes()
        {
            foreach (TreeNode lNode in this.Nodes)
            {
                // Expanding fires OnBeforeExpand, which loads each root's next level.
                lNode.Expand();
            }
        }


        public ICommandHandler SelectedCommandHandler
        {
            get
            {
                // Null when nothing is selected or the selected node does not implement
                // ICommandHandler.
                ICommandHandler lCommandHandler = this.SelectedNode as ICommandHandler;
                return lCommandHandler;
            }
        }


        public static bool HandleCommand(Command pCommand)
        {
            // Only Delete asks for confirmation; every other command returns true without a
            // dialog.
            bool lResult = true;

            if (pCommand == Command.Delete)
            {
                lResult = HandleCommand(MessageType.Question, "Do you really want to delete it?", "Delete folder");
            }
            return lResult;
        }

        public static bool HandleCommand(MessageType pMessageType, string pMessage, string pTitle)
        {
            bool lResult = true;

            MessageBoxButtons lButtons;
            MessageBoxIcon lIcon;

            if (pMessageType == MessageType.Question)
            {
                lButtons = MessageBoxButtons.YesNo;
                lIcon = MessageBoxIcon.Question;
            }
            else if (pMessageType == MessageType.Error)
            {
                lButtons = MessageBoxButtons.OK;
                lIcon = MessageBoxIcon.Error;
            }
            else
            {
                lButtons = MessageBoxButtons.OK;
                lIcon = MessageBoxIcon.Information;
            }

            DialogResult lResponse = MessageBox.Show(pMessage,
                                                     pTitle,
                                                     lButtons,
                                                     lIcon,
                                                     MessageBoxDefaultButton.Button1);
            // True only when the user answers Yes, so error and information boxes, which offer
            // only OK, always return false.
            lResult = (lResponse == DialogResult.Yes);
            return lResult;
        }
        #endregion




        #region private methods

        /// <summary>
        /// Called when before expandind a node.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void OnBeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            TreeSizeTreeNode lNode = e.Node as TreeSizeTreeNode;

            // Nodes of other types are left alone.
            if (lNode == null)
            {
                return;
            }

            //This next call enumerates the next level of
            //the Node being expanded, replacing the dummy node.
            lNode.ProcessNextLevel();
            // Lets the refresh and registration walks descend into this node from now on.
            lNode.WasExpanded = true;
        }

        private void OnAfterExpandOrCollapse(object sender, TreeViewEventArgs e)
        {
            TreeSizeTreeNode lNode = e.Node as TreeSizeTreeNode;

            // Updates the node's icon after its expanded state changes.
            lNode.SetImageIndex();
        }

        #endregion
    }
}
