/*
 * Shows hierarchical size objects as WinForms tree nodes, each holding one referenced object,
 * loading its children lazily and keeping text, icon and order in step with the object's events.
 * TransformToTreeSizeTreeNode builds a node, and AddChildNode gives it an icon, a DummyNode
 * placeholder when more children exist, and subscriptions to the object's NewChild and
 * InstanceChanged events. ProcessNextLevel later swaps the placeholder for real child nodes.
 * Handlers raised off the UI thread are queued onto it with BeginInvoke. The Sorted and
 * AllowSorting flags, kept on a node and its ancestors, decide whether SortWithTreeViewData
 * reorders a level with its own quicksort.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.IO;
using Cysaren.TreeSize;
using Cysaren.TreeSize.Model;
using Cysaren.IO;
using Cysaren.Utils;
using System.Collections;
using Cysaren.TreeSize.Properties;

namespace  Cysaren.TreeSize.GUI
{
    public class TreeSizeTreeNode : TreeNode, ICommandHandler, ITreeSizeTreeNode
    {
        #region Members
        /// <summary>
        /// Object shown by this node; set by TransformToTreeSizeTreeNode, and most methods
        /// dereference it without a null check.
        /// </summary>
        private IHierarchicalObject m_ReferencedObject;
        /// <summary>
        /// Read by ProcessNewChild and by the Refresh command to decide whether real child nodes
        /// are built and whether the node is expanded again.
        /// </summary>
        private bool m_WasExpanded;
        /// <summary>
        /// Guards RegisterForInstanceChangedEvent so that a second call does not subscribe the
        /// handler twice and run it twice per event.
        /// </summary>
        private bool m_IsRegisteredForInstanceChangedEvent;
        /// <summary>
        /// Cleared on a node and all its ancestors during bulk changes; SortWithTreeViewData
        /// returns early when the parent or the grandparent of the level has it false.
        /// </summary>
        private bool m_AllowSorting;
        /// <summary>
        /// Set once a level has been sorted while expanded; ProcessNextLevel and
        /// ProcessInstanceChanged clear it up the ancestor chain so the next sort pass runs again.
        /// </summary>
        private bool m_Sorted;
        /// <summary>
        /// Shared by every node and replaced on each formatting call, so it holds the font of the
        /// last formatted node.
        /// </summary>
        private static ICysarenFont m_Font;
        #endregion Members

        #region Construction

        /// <summary>
        /// A new node may be sorted and has not been sorted yet.
        /// </summary>
        public TreeSizeTreeNode()
        {
            m_AllowSorting = true;
            m_Sorted = false;
        }
        #endregion Construction

        #region Properties

        public bool AllowSorting
        {
            get { return m_AllowSorting; }
            set { m_AllowSorting = value; }
        }

        public bool Sorted
        {
            get { return m_Sorted; }
            set { m_Sorted = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the tree node has child elements even if they are not contained
        /// in the node collection.
        /// </summary>
        /// <remarks>When set the child nodes of the tree node are loaded when they are requested.</remarks>
        public bool HasChildren
        {
            get
            {
                // A DummyNode counts as well, so a node whose children are not loaded still
                // reports true.
                return Nodes.Count > 0;
            }
            // Setting true adds a placeholder only to an empty collection, so at most one is
            // added; setting false clears every child, real nodes included.
            set
            {
                if (value)
                {
                    if (Nodes.Count == 0)
                    {
                        Nodes.Add(new DummyNode());
                        if (IsExpanded) // hack:-)
                        {
                            Collapse();
                        }
                    }
                }
                else
                {
                    Nodes.Clear();
                }
            }
        }

        /// <summary>
        /// Gets or sets the referenced <see cref="IHierarchicalObject" />.
        /// </summary>
        public IHierarchicalObject ReferencedObject
        {
            get
            {
                return m_ReferencedObject;
            }
            set
            {
                m_ReferencedObject = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the current <see cref="TreeSizeTreeNode" /> instance was expanded.
        /// </summary>
        public bool WasExpanded
        {
            get
            {
                return m_WasExpanded;
            }
            set
            {
                m_WasExpanded = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether references are established with the <see cref="IHierarchicalObject" /> instance when data changes occur.
        /// </summary>
        private bool IsRegisteredForInstanceChangedEvent
        {
            get
            {
                return m_IsRegisteredForInstanceChangedEvent;
            }
            set
            {
                m_IsRegisteredForInstanceChangedEvent = value;
            }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Loads the child objects of the referenced object and the corresponding tree node.
        /// </summary>
        public void ProcessNextLevel()
        {

            // Loads only when the collection is empty or holds just the placeholder; a node whose
            // real children are present is left unchanged, so repeated calls are harmless.
            if ((HasChildren && Nodes[0] is DummyNode ) || !HasChildren )
            {
                Nodes.Clear();
                // The level changes, so this node and every ancestor must be sorted again.
                SetSortedForParentNodes(this, false);
                // For item collections no child node is built here: sorting is disabled up the
                // chain, the existing child objects are detached inside a BeginUpdate/EndUpdate
                // pair, and the traverser adds the files again from the enumerator.
                // ProcessNewChild adds a node for each new child of an ItemCollectionData, and the
                // early return skips SortChildNodes.
                if (ReferencedObject is ItemCollectionData)
                {
                    SetAllowSortingRecursive(this, false);
                    ReferencedObject.BeginUpdate(true);
                    foreach (IHierarchicalObject child in ReferencedObject.GetChildrenList())
                    {
                        child.RemoveFromStructure();
                    }
                    ReferencedObject.EndUpdate(true);
                    HierarchicalTraverser traverser = new HierarchicalTraverser();
                    traverser.AddFiles(ReferencedObject, (IHierarchicalEnumerator)ReferencedObject.GetEnumerator());
                    SetAllowSortingRecursive(this, true);
                    return;
                }
                // Other objects get one node per current child object, and the level is sorted
                // afterwards.
                foreach (IHierarchicalObject child in ReferencedObject.GetChildrenList())
                {
                    AddChildNode(child);
                }
                SortChildNodes();
            }
        }

        /// <summary>
        /// Walks from the node upward and stops at the tree root or at the first parent that is not
        /// a TreeSizeTreeNode.
        /// </summary>
        private static void SetAllowSortingRecursive(TreeSizeTreeNode pNode, bool pAllowSorting)
        {
            for (TreeSizeTreeNode currentNode = pNode; currentNode != null; currentNode = currentNode.Parent as TreeSizeTreeNode)
            {
                currentNode.AllowSorting = pAllowSorting;
            }
        }

        private static void SetSortedForParentNodes(TreeSizeTreeNode pNode, bool pSorted)
        {
            for (TreeSizeTreeNode currentNode = pNode; currentNode != null; currentNode = currentNode.Parent as TreeSizeTreeNode)
            {
                currentNode.Sorted = pSorted;
            }
        }
        /// <summary>
        /// Transforms the specified <see cref="IHierarchicalObject" /> instance to a <see cref="TreeSizeTreeNode" />.
        /// </summary>
        /// <param name="pHierarchicalObject">The <see cref="HierarchicalObjectData" /> instance to transform.</param>
        /// <param name="pTreeView">The corresponding <see cref="TreeView" /> instance</param>
        /// <returns>The initialized <see cref="TreeSizeTreeNode" /> instance.</returns>
        public static TreeSizeTreeNode TransformToTreeSizeTreeNode(IHierarchicalObject pHierarchicalObject, TreeView pTreeView)
        {
            // The node is not inserted anywhere; pTreeView must be non-null because its font is
            // read for the text.
            TreeSizeTreeNode node = new TreeSizeTreeNode();
            node.SetText(FormatNodeNameWithGlobalSettings(pHierarchicalObject, pTreeView.Font));
            node.ReferencedObject = pHierarchicalObject;
            return node;
        }

        /// <summary>
        /// Registers the <see cref="OnNewChild" /> event handler at the referenced <see cref="IHierarchicalObject" />.
        /// </summary>
        public void RegisterForNewChildEvent()
        {
            // A node without a referenced object cannot subscribe.
            if (ReferencedObject == null)
            {
                throw new InvalidOperationException();
            }
            // ItemData objects get no NewChild subscription.
            if (!(ReferencedObject is ItemData))
            {
                ReferencedObject.NewChild += new EventHandler(OnNewChild);
            }
        }

        /// <summary>
        /// Registers the <see cref="OnInstanceChanged" /> event handler at the referenced <see cref="IHierarchicalObject" />.
        /// </summary>
        public void RegisterForInstanceChangedEvent()
        {
            if (ReferencedObject == null)
            {
                throw new InvalidOperationException();
            }
            if (IsRegisteredForInstanceChangedEvent)
            {
                return;
            }
            ReferencedObject.InstanceChanged += new TreeSizeEventHandler<ChangedCause>(OnInstanceChanged);
            IsRegisteredForInstanceChangedEvent = true;
        }

        /// Sets the text of the tree node.
        /// <param name="pText">The <see cref="string" /> instance which is set as node text.</param>
        public void SetText(string pText)
        {
            // Assigning only a changed text spares the control an update when nothing differs.
            if (!Text.Equals(pText))
            {
                Text = pText;
            }
        }

        /// <summary>
        /// Updates the text of the <see cref="TreeSizeTreeNode" /> instance with the text of the <see cref="IHierarchicalObject" /> instance.
        /// The current representation of the attached tree node is recalculated.
        /// </summary>
        public void RefreshNodeText()
        {
            // The node must be attached to a tree view and have a referenced object.
            if (TreeView == null || ReferencedObject == null)
            {
                throw new InvalidOperationException();
            }
            if (TreeView.InvokeRequired)
            {
                // Off the UI thread the refresh is queued and the method returns before the text
                // has changed.
                TreeView.BeginInvoke(new DelegateParameterless(InvokeRefreshNodeText));
                return;
            }
            InvokeRefreshNodeText();
        }

        /// <summary>
        /// Sets the image index for the current <see cref="TreeSizeTreeNode" /> instance according to the
        /// nature of the current <see cref="IHierarchicalObject" /> instance.
        /// </summary>
        public void SetImageIndex()
        {
            ImageListIndex imageIndex = ImageListIndex.Error;
            IHierarchicalObject referencedObject = ReferencedObject; // otherwise iNullReference at TreeView property.
                                                                     // could not reproduce this situation
            if (IsExpanded && HasChildren)
            {
                if (referencedObject.IsCurrentlyTraversing)
                {
                    imageIndex = referencedObject.IsFolder() ? ImageListIndex.OpenFolderWithGlass : ImageListIndex.ItemCollectionWithGlass;
                }
                else
                {
                    imageIndex = referencedObject.IsFolder() ? ImageListIndex.OpenFolder : ImageListIndex.ItemCollection;
                }
            }
            else
            {
                // Collapsed or childless nodes get closed folder icons, and every non-folder gets
                // item collection icons.
                if (referencedObject.IsCurrentlyTraversing)
                {
                    if (referencedObject.IsFolder())
                    {
                        imageIndex = ImageListIndex.ClosedFolderWithGlass;
                    }
                    else if (referencedObject is ItemCollectionData)
                    {
                        imageIndex = ImageListIndex.ItemCollectionWithGlass;
                    }
                    else
                    {
                        imageIndex = ImageListIndex.ItemCollection;
                    }
                }
                else
                {
                    if (referencedObject.IsFolder())
                    {
                        imageIndex = ImageListIndex.ClosedFolder;
                    }
                    else if (referencedObject is ItemCollectionData)
                    {
                        imageIndex = ImageListIndex.ItemCollection;
                    }
                    else
                    {
                        imageIndex = ImageListIndex.ItemCollection;
                    }
                }
                // An error text overrides the icon only in this branch and only when the
                // referenced object's node has no child nodes.
                if (!(string.IsNullOrEmpty(ReferencedObject.GetFormattedString(ViewType.Error))) && (ReferencedObject.Node.Nodes.Count == 0))
                {
                    imageIndex = ImageListIndex.Error;
                }
            }
            SetImageIndexHelper(this, imageIndex);
        }

        /// <summary>
        /// Normal and selected image are set to the same index, and only when it differs.
        /// </summary>
        private static void SetImageIndexHelper(TreeNode pNode, ImageListIndex pIndex)
        {
            if (pNode.ImageIndex != (int)pIndex)
            {
                pNode.ImageIndex = (int)(pIndex);
                pNode.SelectedImageIndex = (int)(pIndex);
            }
        }
        #endregion Public Methods

        #region Sorting
        /// <summary>
        /// Sorts this node's own children, subject to the checks in SortWithTreeViewData.
        /// </summary>
        public void SortChildNodes()
        {
            SortWithTreeViewData(this, Nodes);
        }

        /// <summary>
        /// Sorts this node among its siblings; the parent is cast to TreeSizeTreeNode, and a
        /// top-level node is not sorted here.
        /// </summary>
        private void SortCurrentLevel()
        {
            if (Parent != null)
            {
                SortWithTreeViewData((TreeSizeTreeNode)Parent, Parent.Nodes);
            }
        }

        private static void SortWithTreeViewData(TreeSizeTreeNode pParent, TreeNodeCollection pNodes)
        {
            // Skips a level that is already sorted, one where the parent or its parent forbids
            // sorting, and any level of more than 500 nodes; a level of 600 children keeps its
            // order.
            if (pParent.Sorted || (!(pParent.AllowSorting)) || ((pParent.Parent != null) && (!((TreeSizeTreeNode)pParent.Parent).AllowSorting)) || pNodes.Count > 500)
            {
                return;
            }
            // The selection is saved first because SwapValues removes and reinserts nodes, which
            // can move or drop the selection.
            TreeSizeTreeView treeView = (TreeSizeTreeView)pParent.TreeView;
            IComparer treeViewNodeSorter = treeView.TreeViewNodeSorter;
            SortDirection sortDirection = GlobalSettings.SortDirection;
            TreeNode currentlySelectedNode = treeView.SelectedNode;
            TreeNode currentlySelectedParent = currentlySelectedNode != null ? currentlySelectedNode.Parent : null;
            TreeNode nodeToSelect;
            // The cast assumes the tree view's sorter is a TreeSizeComparer.
            bool filesView = ((TreeSizeComparer)treeView.TreeViewNodeSorter).CompareViewType == ViewType.Files;
            // When the level's objects do not sit in a folder and the view compares by file count,
            // fewer than 200 nodes are sorted by name in descending order (the comparer's own
            // order); 200 or more are left unsorted.
            if (pNodes.Count > 0 && ((!((TreeSizeTreeNode)pNodes[0]).ReferencedObject.Parent.IsFolder() && filesView)))
            {
                if (pNodes.Count < 200)//discs will get slowly.. 
                {
                    treeViewNodeSorter = new TreeSizeComparer(ViewType.Name);
                    sortDirection = SortDirection.Descending;
                }
                else
                {
                    return;
                }
            }
            // Only an expanded level is sorted and marked Sorted; a collapsed one stays unmarked
            // so a later pass sorts it.
            if (pParent.IsExpanded)
            {
                if (pNodes.Count > 1 && treeView != null)
                {
                    // With sorting disabled up the chain, any SortWithTreeViewData call reached
                    // while nodes move returns early instead of starting a nested sort.
                    SetAllowSortingRecursive((TreeSizeTreeNode)pNodes[0].Parent, false);
                    Sort(pNodes, treeViewNodeSorter, sortDirection);
                    SetAllowSortingRecursive((TreeSizeTreeNode)pNodes[0].Parent, true);
                }
                pParent.Sorted = true;
            }
            // The selection goes back to the node selected before if it is still in the tree, else
            // to that node's former parent, else to the first root node.
            if (currentlySelectedNode != null && currentlySelectedNode.TreeView != null)
            {
                nodeToSelect = currentlySelectedNode;
            }
            else if (currentlySelectedParent != null && currentlySelectedParent.TreeView != null)
            {
                nodeToSelect = currentlySelectedParent;
            }
            else
            {
                nodeToSelect = treeView.Nodes[0];
            }
            if (nodeToSelect != null && treeView.SelectedNode != nodeToSelect)
            {
                treeView.SelectedNode = nodeToSelect;
            }
        }

        /// <summary>
        /// Quicksorts the collection, then goes into each expanded child, sorts its children and
        /// marks it sorted.
        /// </summary>
        public static void Sort(TreeNodeCollection pNodes, IComparer pComparer, SortDirection pSortDirection)
        {
            if (pNodes.Count > 1)
            {
                QuickSort(pNodes, pComparer, pSortDirection, 0, pNodes.Count - 1);
            }
            foreach (TreeSizeTreeNode node in pNodes)
            {
                if (node.IsExpanded)
                {
                    Sort(node.Nodes, pComparer, pSortDirection);
                    node.Sorted = true;
                    // Moving nodes can leave an expanded child collapsed, so it is opened again
                    // after its level is sorted.
                    if (!node.IsExpanded)
                    {
                        node.Expand();
                    }
                }
            }
        }

        /// <summary>
        /// Divide returns the pivot's final index, and the two sides are sorted recursively over
        /// inclusive bounds; ranges of one element or none stop the recursion.
        /// </summary>
        private static void QuickSort(TreeNodeCollection pNodeCollection, IComparer pComparer, SortDirection pSortDirection, int pLeftIndex, int pRightIndex)
        {
            if (pLeftIndex < pRightIndex)
            {
                int currentIndex = Divide(pNodeCollection, pComparer, pSortDirection, pLeftIndex, pRightIndex);
                QuickSort(pNodeCollection, pComparer, pSortDirection, pLeftIndex, currentIndex - 1);
                QuickSort(pNodeCollection, pComparer, pSortDirection, currentIndex + 1, pRightIndex);
            }
        }

        /// <summary>
        /// The pivot is the element at pRightIndex; nodes that compare greater than it under
        /// HandleComparison end to its left. With two nodes where node 0 compares greater, the left
        /// pointer reaches index 1, no swap happens and 1 is returned; otherwise the left pointer
        /// stays at 0 and the pivot is swapped there.
        /// </summary>
        private static int Divide(TreeNodeCollection pNodeCollection, IComparer pComparer, SortDirection pSortDirection, int pLeftIndex, int pRightIndex)
        {
            int leftPointer = pLeftIndex;
            int rightPointer = pRightIndex - 1;
            int pivotElementIndex = pRightIndex;
            ChoosePivotElement(pNodeCollection, pComparer, pSortDirection, leftPointer, rightPointer);
            do
            {
                // The pointers are stepped back once because each inner do-while steps forward
                // before its first comparison; the first pass checks pLeftIndex and pRightIndex -
                // 1.
                --leftPointer;
                ++rightPointer;
                do
                {
                    ++leftPointer;
                } while (HandleComparison(pComparer, pSortDirection, ((TreeSizeTreeNode)pNodeCollection[leftPointer]).ReferencedObject, ((TreeSizeTreeNode)pNodeCollection[pivotElementIndex]).ReferencedObject) > 0 && leftPointer < pRightIndex);
                do
                {
                    --rightPointer;
                } while (HandleComparison(pComparer, pSortDirection, ((TreeSizeTreeNode)pNodeCollection[rightPointer]).ReferencedObject, ((TreeSizeTreeNode)pNodeCollection[pivotElementIndex]).ReferencedObject) <= 0 && leftPointer < rightPointer);
                if (leftPointer < rightPointer)
                {
                    SwapValues(pNodeCollection, leftPointer, rightPointer);
                    ++leftPointer;
                    if (rightPointer > leftPointer + 1)
                    {
                        --rightPointer;
                    }
                }
            } while (leftPointer < rightPointer);
            // The pivot moves into the gap between the two groups, and its index is the result.
            if (leftPointer != pivotElementIndex)
            {
                SwapValues(pNodeCollection, leftPointer, pivotElementIndex);
            }
            return leftPointer;
        }

        /// <summary>
        /// Callers pass the lower index first; swapping 1 and 3 in A,B,C,D removes B and D, leaving
        /// A,C, then inserts D at 1 and B at 3, giving A,D,C,B. The expanded state is read before
        /// removal and restored afterwards.
        /// </summary>
        private static void SwapValues(TreeNodeCollection pNodeCollection, int pIndex1, int pIndex2)
        {
            TreeNode tmpNode1 = pNodeCollection[pIndex1];
            TreeNode tmpNode2 = pNodeCollection[pIndex2];
            bool isExpanded1 = pNodeCollection[pIndex1].IsExpanded;
            bool isExpanded2 = pNodeCollection[pIndex2].IsExpanded;
            pNodeCollection.Remove(tmpNode1);
            pNodeCollection.Remove(tmpNode2);
            pNodeCollection.Insert(pIndex1, tmpNode2);
            pNodeCollection.Insert(pIndex2, tmpNode1);
            if (isExpanded1)
            {
                tmpNode1.Expand();
            }
            if (isExpanded2)
            {
                tmpNode2.Expand();
            }
        }

        private static int HandleComparison(IComparer pComparer, SortDirection pSortDirection, object x, object y)
        {
            int compareResult = pComparer.Compare(x, y);
            // Ascending negates the comparer result, so the smaller comes first; Descending keeps
            // the comparer's own order, the larger first.
            if (pSortDirection == SortDirection.Ascending)
            {
                compareResult *= -1;
            }
            return compareResult;
        }

        /// <summary>
        /// Works on ranges of at least three elements: orders the first, centre and last node of
        /// the range, then moves the centre node to the range's last index. For indices 0 to 4 the
        /// centre is 2.
        /// </summary>
        private static void ChoosePivotElement(TreeNodeCollection pNodeCollection, IComparer pComparer, SortDirection pSortDirection, int pLeftIndex, int pRightIndex)
        {
            if ((pRightIndex - pLeftIndex) < 2)
            {
                return;
            }
            int centerIndex = pLeftIndex + (pRightIndex - pLeftIndex) / 2;
            if (HandleComparison(pComparer, pSortDirection, ((TreeSizeTreeNode)pNodeCollection[pLeftIndex]).ReferencedObject, ((TreeSizeTreeNode)pNodeCollection[centerIndex]).ReferencedObject) > 0)
            {
                SwapValues(pNodeCollection, pLeftIndex, centerIndex);
            }
            if (HandleComparison(pComparer, pSortDirection, ((TreeSizeTreeNode)pNodeCollection[pLeftIndex]).ReferencedObject, ((TreeSizeTreeNode)pNodeCollection[pRightIndex]).ReferencedObject) > 0)
            {
                SwapValues(pNodeCollection, pLeftIndex, pRightIndex);
            }
            if (HandleComparison(pComparer, pSortDirection, ((TreeSizeTreeNode)pNodeCollection[centerIndex]).ReferencedObject, ((TreeSizeTreeNode)pNodeCollection[pRightIndex]).ReferencedObject) > 0)
            {
                SwapValues(pNodeCollection, centerIndex, pRightIndex);
            }
            SwapValues(pNodeCollection, centerIndex, pRightIndex);
        }

        #endregion Sorting
        #region Private Methods

        /// <summary>
        /// Formatting follows the global view type, unit type and decimal places; the static font
        /// is replaced on each call.
        /// </summary>
        private static string FormatNodeNameWithGlobalSettings(IHierarchicalObject pHierarchicalObject, System.Drawing.Font pFont)
        {
            m_Font = new TreeSizeMobileFont(pFont);
            return pHierarchicalObject.GetFormattedString(GlobalSettings.DisplayViewType, GlobalSettings.DisplayUnitType, GlobalSettings.DecimalPlaces, m_Font, true, true);
        }

        /// <summary>
        /// Must run on the UI thread; RefreshNodeText makes sure of that.
        /// </summary>
        private void InvokeRefreshNodeText()
        {
            SetText(FormatNodeNameWithGlobalSettings(ReferencedObject, TreeView.Font));
            SetImageIndex();
        }
        #endregion Private Methods
        #region event handler

        public void QueryCommandList(ICommandList pCommandList)
        {
            QueryCommandList(pCommandList, this);
        }

        /// <summary>
        /// The referenced object adds its commands with pHandler as handler, then this node adds
        /// the command that opens the file manager with itself as handler.
        /// </summary>
        public void QueryCommandList(ICommandList pCommandList, ICommandHandler pHandler)
        {
            ReferencedObject.QueryCommandList(pCommandList, pHandler);
            pCommandList.AddCommand(Resources.Command_OpenWithFileExplorer, Command.OpenFileManager, this);
        }

        public void ExecuteCommand(Command pCommand)
        {
            // Commands started from the node report completion to OnCommandExecuted.
            ExecuteCommand(pCommand, OnCommandExecuted);
        }

        public void ExecuteCommand(Command pCommand, TreeSizeEventHandler<Command> pEventHandler)
        {
            // An attached node runs a command only if the tree view's HandleCommand approves it; a
            // detached node skips this check.
            if (TreeView != null && !TreeSizeTreeView.HandleCommand(pCommand))
            {
                return;
            }
            // Refresh: child nodes are dropped except for SingleFileData objects, the tree view's
            // timer is started, and the object's command runs through ProcessUserFriendly; the
            // node is then selected and expanded again if it had been expanded.
            if (pCommand == Command.Refresh)
            {
                if (!(ReferencedObject is SingleFileData))
                {
                    Nodes.Clear();
                }
                ((TreeSizeTreeView)TreeView).StartTimer();
                ((TreeSizeTreeView)TreeView).ProcessUserFriendly(() => ReferencedObject.ExecuteCommand(pCommand, pEventHandler));
                if (HasChildren && WasExpanded)
                {
                    Expand();
                }

                if (TreeView != null)
                {
                    TreeView.SelectedNode = this;
                }
                if (HasChildren && WasExpanded)
                {
                    Expand();
                }
                return;
            }
            if (pCommand == Command.OpenFileManager)
            {
                string path;
                // A folder opens at its own path and any other object at the path of its
                // container.
                if (ReferencedObject.IsFolder())
                {
                    path = ReferencedObject.FullPath;
                }
                else
                {
                    path = ReferencedObject.GetFormattedString(ViewType.PathWithoutName);
                }
                FileSystemInfo directoryInfo = new DirectoryInfo(path);
                if (directoryInfo.Exists)
                {
                    OSSpecificFactoryCreator.GetOSSpecificFactory().GetSystemFileManager().Invoke(directoryInfo.FullName);
                }
                else
                {
                    // remove node from tree because directory not exists on drive
                    ReferencedObject.ExecuteCommand(Command.Delete);
                }
                return;
            }
            // Every other command goes to the referenced object with the caller's completion
            // handler.
            ReferencedObject.ExecuteCommand(pCommand, pEventHandler);
        }

        /// <summary>
        /// Signature used to queue PerformCommand onto the UI thread.
        /// </summary>
        private delegate void InvokeDelegate(Command pCommand);

        /// Handles the <see cref="ICommandHandler.CommandExecuted"/> event.
        /// <param name="pSender">The event sender.</param>
        /// <param name="pEventArgs">An <see cref="EventArgs"/> object that contains the event data.</param>
        private void OnCommandExecuted(object pSender, EventArgs<Command> pEventArgs)
        {
            // Completion without event data is ignored.
            if (pEventArgs == null)
            {
                return;
            }
            if (TreeView != null && TreeView.InvokeRequired)
            {
                TreeView.BeginInvoke(new InvokeDelegate(PerformCommand), new object[] { pEventArgs.ReferencedObject });
                return;
            }
            PerformCommand(pEventArgs.ReferencedObject);
        }

        /// <summary>
        /// Only Refresh gets extra handling, but after every command the whole tree refreshes its
        /// node names and sorts again.
        /// </summary>
        private void PerformCommand(Command pCommand)
        {
            TreeSizeTreeView treeView = (TreeSizeTreeView)TreeView;
            switch (pCommand)
            {
                case Command.Refresh:
                    Refresh();
                    break;
            }
            treeView.RefreshNodeNames();
            treeView.Sort();
        }

        private void Refresh()
        {
            // Applies only to attached non-folder objects whose file count is not zero; the level
            // is sorted again so the changed size moves the node to its place.
            if (ReferencedObject.IsFolder() == false && ReferencedObject.GetPlainSizeValue(ViewType.Files) != 0 && TreeView != null)
            {
                if (TreeView.InvokeRequired)
                {
                    TreeView.BeginInvoke(new DelegateParameterless(Refresh));
                    return;
                }
                SortCurrentLevel();//base in order to refresh nodes size
            }

        }

        /// Handles the <see cref="IHierarchicalObject.NewChild"/> event.
        /// <param name="sender">The event sender.</param>
        /// <param name="e">An <see cref="EventArgs" /> object that contains the event data.</param>
        private void OnNewChild(object sender, EventArgs e)
        {
            // The sender is the new child object; if it is not an IHierarchicalObject, child is
            // null and AddChildNode ignores it.
            IHierarchicalObject child = sender as IHierarchicalObject;
            if (TreeView != null && TreeView.InvokeRequired)
            {
                TreeView.BeginInvoke(new DelegateGenericSingleParameter<IHierarchicalObject>(ProcessNewChild), new object[] { child });
                return;
            }
            ProcessNewChild(child);
        }

        private void ProcessNewChild(IHierarchicalObject pChildObject)
        {
            // A real node is added when this node was expanded before, is a top-level node or
            // holds an item collection; a collapsed top-level node is then expanded.
            if (WasExpanded || Parent == null || ReferencedObject is ItemCollectionData)
            {
                AddChildNode(pChildObject);
                if (!IsExpanded && Parent == null)
                {
                    Expand();
                }
            }
            else if (Nodes.Count == 0)
            {
                Nodes.Add(new DummyNode());
                TreeView.Update();
            }
        }

        private TreeSizeTreeNode AddChildNode(IHierarchicalObject pChildObject)
        {
            // A null child adds nothing and returns null.
            if (pChildObject == null)
            {
                return null;
            }
            TreeSizeTreeNode child = TransformToTreeSizeTreeNode(pChildObject, TreeView);
            child.SetImageIndex();
            // Children with child objects, and every item collection, get a placeholder so that
            // ProcessNextLevel loads them on demand.
            if (pChildObject.GetChildrenList().Count > 0 || pChildObject is ItemCollectionData)
            {
                child.Nodes.Add(new DummyNode());
            }
            Nodes.Add(child);
            // Subscriptions are made after the node is in the tree, so handlers that check
            // TreeView find it attached.
            child.RegisterForNewChildEvent();
            child.RegisterForInstanceChangedEvent();
            return child;
        }

        /// <summary>
        /// Handles the <see cref="IHierarchicalObject.InstanceChanged" /> event.
        /// </summary>
        /// <param name="pSender">The event sender.</param>
        /// <param name="pEventArgs">An <see cref="EventArgs" /> object that contains the event data.</param>
        private void OnInstanceChanged(Object pSender, EventArgs<ChangedCause> pEventArgs)
        {
            // A detached node ignores changes.
            if (TreeView == null)
            {
                return;
            }
            if (TreeView.InvokeRequired)
            {
                // Queued onto the UI thread with only the cause; the sender is not passed on.
                TreeView.BeginInvoke(new DelegateGenericSingleParameter<ChangedCause>(ProcessInstanceChanged), new object[] { pEventArgs.ReferencedObject });
                return;
            }
            ProcessInstanceChanged(pEventArgs.ReferencedObject);
        }

        /// <summary>
        /// Processes the event caused by an <see cref="IHierarchicalObject.InstanceChanged" /> event.
        /// </summary>
        /// <param name="pCause">Defines the cause that initiated the event.</param>
        private void ProcessInstanceChanged(ChangedCause pCause)
        {
            // A change queued for a node that has left the tree in the meantime has nothing to
            // show.
            if (TreeView == null)
            {
                return;
            }
            // Only value changes are dropped while the timer runs; Deleted and Error are still
            // handled.
            if (((((TreeSizeTreeView)TreeView).IsTimerActive == true)) && pCause == ChangedCause.ValueChanged)
            {//refresh is enough
                return;
            }
            // Any processed change may alter this node's place, so the level and its ancestors are
            // marked for sorting again.
            SetSortedForParentNodes(this, false);
            switch (pCause)
            {
                case ChangedCause.ValueChanged:
                    ((TreeSizeTreeView)TreeView).ProcessUserFriendly(() => { RefreshNodeText(); SortCurrentLevel(); });
                    break;
                case ChangedCause.Deleted:
                    // Item nodes are always removed; other nodes only once their file and folder
                    // counts are both zero, so a folder still reporting 3 files keeps its node.
                    if ((!(ReferencedObject is ItemData) && ReferencedObject.GetPlainSizeValue(ViewType.Files) == 0 && ReferencedObject.GetPlainSizeValue(ViewType.Folders) == 0) || ReferencedObject is ItemData)
                    {
                        // The parent is saved before Remove, because Parent is null afterwards,
                        // and its icon is updated to the new child count. A selected node hands
                        // the selection to its parent, as the tree's sorting does.
                        TreeSizeTreeNode parentNode = (TreeSizeTreeNode)Parent;
                        if (TreeView.SelectedNode == this)
                        {
                            TreeView.SelectedNode = parentNode;
                        }
                        Remove();
                        parentNode.SetImageIndex();
                    }
                    break;
                case ChangedCause.Error:
                    // The object's error text is reported through the tree view with the caption
                    // "Error".
                    TreeSizeTreeView.HandleCommand(MessageType.Error, ReferencedObject.GetFormattedString(ViewType.Error), "Error");
                    break;
            }
        }

        #endregion event handler
    }
}
