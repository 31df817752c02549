using System;
using System.Collections;
using System.Windows.Forms;
using Cysaren.TreeSize.Model;
using Cysaren.TreeSize.Properties;
using Cysaren.Utils;
using DelegateParameterless=Cysaren.TreeSize.DelegateParameterless;
    


namespace Cysaren.TreeSize.GUI
{
    /// <summary>
    /// TreeSise specific implemetation of TreeView.
    /// </summary>
    public class TreeSizeTreeView : TreeView, ITreeSizeTreeView, IHierarchicalObjectView
    {
        /// <summary>
        /// Set to true after every sort and after every expand.
        /// </summary>
        private bool m_Sorted;
        private IComparer m_TreeViewNodeSorter;
        private SortDirection m_Sorting;
        private Timer m_Timer;
        /// <summary>
        /// Static, so all instances share this counter.
        /// </summary>
        private static int m_MinimalNumberOfTicks;
        /// <summary>
        /// Last known selection. OnLostFocus uses it to restore SelectedNode when the control drops
        /// the selection.
        /// </summary>
        private TreeNode m_OldSelectedNode;



        
        /// <summary>
        ///  Gets or sets a bool to indicat if the tree should be sorted by nodes.
        /// </summary>
        public bool Sorted
        {
            get { return m_Sorted; }
            set { m_Sorted = value; }
        }



        /// <summary>
        /// Gets or sets the comparer used when populating treeview or sorting.
        /// </summary>
        public IComparer TreeViewNodeSorter
        {
            get { return m_TreeViewNodeSorter; }
            set
            {
                // A null sorter is ignored and the previous comparer stays in place, so once the
                // constructor has run Sort always has a comparer.
                if (value != null)
                {
                    m_TreeViewNodeSorter = value;
                }
            }
        }



        /// <summary>
        /// Sorts the visible nodes of the tree ascending or descending.
        /// </summary>
        public void Sort()
        {
            TreeNode OriginalNode = SelectedNode;
            TreeNode OriginalParent = (OriginalNode != null) ? OriginalNode.Parent : null;

            // The Sorted flag of the root-level nodes is cleared while TreeSizeTreeNode.Sort
            // rearranges them and set again afterwards. Running this through ProcessUserFriendly
            // keeps the view inside one BeginUpdate/EndUpdate pair.
            DelegateParameterless sortNodes = delegate()
            {
                SetSorting(false);
                TreeSizeTreeNode.Sort(Nodes, TreeViewNodeSorter, GlobalSettings.SortDirection);
                SetSorting(true);
            };


            ProcessUserFriendly(sortNodes);
            Sorted = true;


            // A node that is no longer in the tree has TreeView set to null. In that case fall
            // back to its parent, then to the first root node.
            TreeNode NodeToSelect;
            if (OriginalNode != null && OriginalNode.TreeView != null)
            {
                NodeToSelect = OriginalNode;
            }
            else if (OriginalParent != null && OriginalParent.TreeView != null)
            {
                NodeToSelect = OriginalParent;
            }
            else
            {
                NodeToSelect = Nodes[0];
            }


            // Assign only when the target differs, so an unchanged selection is not selected
            // again.
            if (NodeToSelect != null && SelectedNode != NodeToSelect)
            {
                SelectedNode = NodeToSelect;
            }
        } // Sort



        /// <summary>
        /// Affects the root-level nodes only; deeper levels are not touched here.
        /// </summary>
        private void SetSorting(bool pValue)
        {
            foreach (TreeSizeTreeNode n in Nodes)
            {
                n.Sorted = pValue;
            }
        }



        #region Constructors
        /// <summary>
        /// Contructor ...
        /// </summary>
        public TreeSizeTreeView()
        {
            // Sort key and direction are read from GlobalSettings once, here. Sort() reads
            // GlobalSettings.SortDirection again on every call, but this Sorting property is not
            // updated by it.
            TreeViewNodeSorter = new TreeSizeComparer(GlobalSettings.SortBy);
            Sorting = GlobalSettings.SortDirection;
            BeforeExpand += OnBeforeExpand;
            AfterExpand += OnAfterExpand;
            AfterCollapse += OnAfterCollapse;
            this.GotFocus += OnGotFocus;
            this.LostFocus += OnLostFocus;
        }
        #endregion



        #region Properties
        /// <summary>
        /// Gets or sets wether ascending or descending sorting is desired.
        /// </summary>
        public SortDirection Sorting
        {
            get { return m_Sorting; }
            set { m_Sorting = value; }
        }



        /// <summary>
        /// Gets wether the windows timer controlling this instance is active (enabled).
        /// </summary>
        public bool IsTimerActive
        {
            get { return Timer.Enabled; }
        }


        
        private Timer Timer
        {
            get { return m_Timer; }
            set { m_Timer = value; }
        }
        #endregion Properties



        #region Public Methods
        public void AddRoot(Cysaren.Utils.IHierarchicalRoot pHierarchicalRoot)
        {
            TreeSizeTreeNode RootNode = TreeSizeTreeNode.TransformToTreeSizeTreeNode(pHierarchicalRoot.HierarchicalObject, this);
            Nodes.Add(RootNode); // triggers creation of child nodes, whoch how ever will not register
            // for instance changed cause, which is why we will do it explicitely below in a moment

            RootNode.RegisterForNewChildEvent();
            RootNode.RegisterForInstanceChangedEvent();

            SelectedNode = RootNode; // forces a nice opening node at startup

            // While the scan fills the tree, the timer refreshes the root texts, and it stops
            // itself once no root is traversing.
            StartTimer();
        }



        public void StartTimer()
        {
            if (Timer == null)
            {
                Timer = new Timer();
                // One tick per second; each tick refreshes the roots that changed or are still
                // being scanned.
                Timer.Interval = 1000;
                // The timer is created once and reused. Later calls only re-enable it, so the tick
                // handler is attached a single time.
                Timer.Tick += OnTimerTick;
            }

            m_MinimalNumberOfTicks = 1; // to let timer run at least one more tick, which is necessary in case all nodes
            // where attached to the timer already and no new nodes will appear

            Timer.Enabled = true; // start or restart is handled by windows internal timer implementation
        } // StartTimer



        /// <summary>
        /// Marshals to the UI thread with BeginInvoke, so a caller on a worker thread returns
        /// before registration has happened. Only expanded subtrees are walked.
        /// </summary>
        private void RegisterNodes(TreeNodeCollection pNodes)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new DelegateGenericSingleParameter<TreeNodeCollection>(RegisterNodes), new object[] { pNodes });
                return;
            }

            foreach (TreeSizeTreeNode n in pNodes)
            {
                n.RegisterForInstanceChangedEvent();

                if (n.WasExpanded)
                {
                    RegisterNodes(n.Nodes);
                }
            }
        } // RegisterNodes



        public void RefreshNodeNames()
        {
            RefreshNodeNames(this.Nodes);
        }
        


        public void RefreshNodeNames(TreeSizeTreeNode pNode)
        {
            pNode.RefreshNodeText();
            RefreshNodeNames(pNode.Nodes);
        }



        /// <summary>
        /// Uses the synchronous Invoke, unlike RegisterNodes, so a worker-thread caller blocks
        /// until the UI thread has refreshed the texts.
        /// </summary>
        public void RefreshNodeNames(TreeNodeCollection pNodes)
        {
            DelegateParameterless executeRefresh = null;


            if (InvokeRequired)
            {
                Invoke(new DelegateGenericSingleParameter<TreeNodeCollection>(RefreshNodeNames), new object[] { pNodes });
                return;
            }


            if (null == executeRefresh)
            {
                executeRefresh =
                    delegate() { ProcessRefreshNodeNames(pNodes); };
            }

            ProcessUserFriendly(executeRefresh);
        } // RefreshNodeNames



        /// <summary>
        /// Recurses only into nodes marked WasExpanded. Texts inside collapsed subtrees are not
        /// refreshed here.
        /// </summary>
        private void ProcessRefreshNodeNames(TreeNodeCollection pNodes)
        {
            foreach (TreeSizeTreeNode n in pNodes)
            {
                n.RefreshNodeText();

                if (n.WasExpanded)
                {
                    // Goes back through RefreshNodeNames, so every expanded level gets its own
                    // BeginUpdate/EndUpdate pair and wait cursor.
                    RefreshNodeNames(n.Nodes);
                }
            }
        } // ProcessRefreshNodeNames


        public void ExpandRootNodes()
        {
            foreach (TreeNode n in this.Nodes)
            {
                n.Expand();
            }
        } // ExpandRootNodes
        #endregion Public Methods



        #region Command Handling
        /// <summary>
        /// Gets an interface that has HandleCommand() to execute a command.
        /// </summary>
        public ICommandHandler SelectedCommandHandler
        {
            get { return SelectedNode as ICommandHandler; }
        }
        
        
        
        /// <summary>
        /// Handles commands asking if appropriate and returning false if to be canceled.
        /// </summary>
        public static bool HandleCommand(Command pCommand)
        {
            // Only Delete asks for confirmation; every other command passes as true.
            bool retVal = true;

            switch (pCommand)
            {
                case Command.Delete:
                    retVal = HandleCommand(MessageType.Question, Cysaren.TreeSize.Properties.Resources.MessageBox_DeleteFolder_Text, Cysaren.TreeSize.Properties.Resources.MessageBox_DeleteFolder_Title);
                    break;
            }

            return retVal;
        } // HandleCommand



        /// <summary>
        /// Handle command and returns false if command is to be cancelled, otherwise true.
        /// </summary>
        public static bool HandleCommand(MessageType pMessageType, string pMessage, string pTitle)
        {
            bool retVal = true;
            MessageBoxButtons Buttons;
            MessageBoxIcon Icons;

            // Question gives Yes/No, Error gives OK with the Hand icon, anything else gives OK
            // with the Asterisk icon.
            if (pMessageType == MessageType.Question)
            {
                Buttons = MessageBoxButtons.YesNo;
                Icons = MessageBoxIcon.Question;
            }
            else if (pMessageType == MessageType.Error)
            {
                Buttons = MessageBoxButtons.OK;
                Icons = MessageBoxIcon.Hand;
            }
            else
            {
                Buttons = MessageBoxButtons.OK;
                Icons = MessageBoxIcon.Asterisk;
            }

            DialogResult Dlg = MessageBox.Show(pMessage, pTitle, Buttons, Icons, MessageBoxDefaultButton.Button1);

            // Only a Yes answer counts as confirmation, so the OK-only boxes always return false.
            // The error display in HierarchicalListViewItem does not use the result.
            retVal = (Dlg == DialogResult.Yes);

            return retVal;
        } // HandleCommand
        #endregion Command Handling
        
        
        
        #region Event Handling
        private void OnBeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            TreeSizeTreeNode tn = e.Node as TreeSizeTreeNode;

            if (tn == null)
            {
                return;
            }

            // The next level is built before the node opens, so the children exist when they are
            // shown. WasExpanded is set afterwards, which lets the refresh and registration walks
            // descend into this node.
            ProcessUserFriendly(delegate()
                                    {
                                        tn.ProcessNextLevel();
                                    }
                );
            tn.WasExpanded = true;
        } // OnBeforeExpand



        private void OnAfterExpand(object sender, TreeViewEventArgs e)
        {
            TreeSizeTreeNode tn = e.Node as TreeSizeTreeNode;
            // Switches the icon to the expanded state.
            tn.SetImageIndex();

            DelegateParameterless SortChildNodes = delegate() { tn.SortChildNodes(); };
            
            ProcessUserFriendly(SortChildNodes);
            
            // from now on the tree needs to be sorted by call to OnTimerTick,
            // this is optimized since it will happen only N times where N is
            // number of hiertarchy levels
            Sorted = true;
        } // OnAfterExpand



        private void OnAfterCollapse(object sender, TreeViewEventArgs e)
        {
            TreeSizeTreeNode tn = e.Node as TreeSizeTreeNode;
            tn.SetImageIndex();
            
            // Clearing WasExpanded stops the refresh and registration walks from descending into
            // this collapsed subtree.
            tn.WasExpanded = false;
        } // OnAfterCollapse



        private void OnGotFocus(object sender, EventArgs e)
        {
            // Makes sure a node is selected whenever the tree has focus and contains at least one
            // node.
            if (SelectedNode == null && Nodes.Count > 0)
            {
                SelectedNode = Nodes[0];
            }

            m_OldSelectedNode = SelectedNode;
        } // OnGotFocus



        private void OnLostFocus(object sender, EventArgs e)
        {
            /// when focus is lost, SelectedNode will be null since the control wants to forget the current
            /// selection, which we do not want, however we do not want to use HideSelection property, since
            /// the selection might be outside of the visisble area and this allows the user to spot it better,
            /// so we just "silently" reset SelectedNode to the previous selection, unless that is not
            /// available like when calling setting this method from outside
            TreeNode ConfigurableNode = null;

            if (SelectedNode != null)
            {
                ConfigurableNode = SelectedNode;
            }
            else if (m_OldSelectedNode != null)
            {
                ConfigurableNode = m_OldSelectedNode;
            }
            else if (Nodes.Count > 0)
            {
                ConfigurableNode = Nodes[0];
            }

            SelectedNode = ConfigurableNode;
            m_OldSelectedNode = ConfigurableNode;
        } // OnLostFocus



        /// <summary>
        /// Called when timer has elapsed. Adjusts node names for nodes which have changed and sorts nodes
        /// if indicated.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            // The timer stops only when no root is traversing and the tick counter is not above
            // zero.
            bool timerShallStop = true;


            foreach (TreeSizeTreeNode n in Nodes)
            {
                // Roots that are still traversing are refreshed on every tick even without the
                // change flag, so their growing sizes show up during the scan.
                bool nodeTextNeedsUpdate = n.ReferencedObject.HasChanged || n.ReferencedObject.IsCurrentlyTraversing;

                if (nodeTextNeedsUpdate)
                {
                    RefreshNodeNames(n);
                    // The flag is cleared after the refresh, so the next tick skips a root that
                    // has not changed since.
                    n.ReferencedObject.HasChanged = false;
                }

                if (n.ReferencedObject.IsCurrentlyTraversing || m_MinimalNumberOfTicks > 0)
                {
                    timerShallStop = false;
                }
            } // foreach


            if (timerShallStop)
            {
                // The final full sort runs once, after scanning at root level has ended.
                Timer.Enabled = false;
                Sort();
            }

            // Decremented on every tick, including the last one, so it goes below zero; StartTimer
            // sets it to one again.
            m_MinimalNumberOfTicks--;
        } // OnTimerTick
        #endregion Event Handling



        #region Private Methods
        /// <summary>
        /// Executes the supplied delegate in a user friendly environment.
        /// </summary>
        public void ProcessUserFriendly(DelegateParameterless pExecute)
        {
            // EndUpdate and the cursor reset are in finally, so an exception in pExecute does not
            // leave the view frozen or the wait cursor showing.
            try
            {
                GUIOperationHelper.SetWaitCursor();

                BeginUpdate();

                pExecute();
            }
            finally
            {
                EndUpdate();

                GUIOperationHelper.ReleaseWaitCursor();
            }
        } // ProcessUserFriendly
        #endregion Private Methods
    }
}
