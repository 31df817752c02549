using System;
using System.Windows.Forms;
using Cysaren.IO;
using Cysaren.TreeSize.Model;

#if NET_CF
using Microsoft.WindowsCE.Forms;
using Drawing = Microsoft.Drawing;
#else
using System.Drawing;
#endif

namespace Cysaren.TreeSize
{
	public class TreeSizeTreeNode : TreeNode, ICommandHandler, ITreeSizeTreeNode
	{
		private IHierarchicalObject m_ReferencedObject;
		private bool m_WasExpanded;
		private bool m_IsRegisteredForInstanceChangedEvent;


		public bool HasChildren
		{
			get { return Nodes.Count > 0; }
			set
			{
				if (value == false)
				{
					Nodes.Clear();
					return;
				}
				if (Nodes.Count == 0)
				{
					Nodes.Add(new DummyNode());
					if (IsExpanded)
					{
						// Collapse of the treenode is needed to get
						// the treenodes sorted correctly. (Mono issue?)
						Collapse();
					}
				}
			}
		}

		public IHierarchicalObject ReferencedObject
		{
			get { return m_ReferencedObject; }
			set { m_ReferencedObject = value; }
		}

		public Boolean WasExpanded
		{
			get { return m_WasExpanded; }
			set { m_WasExpanded = value; }
		}

		private bool IsRegisteredForInstanceChangedEvent
		{
			get { return m_IsRegisteredForInstanceChangedEvent; }
			set { m_IsRegisteredForInstanceChangedEvent = value; }
		}

		public void ProcessNextLevel()
		{
			if ((HasChildren && (Nodes[0] is DummyNode)) || (!HasChildren))
			{
				Nodes.Clear();
				
				foreach (IHierarchicalObject entry in ReferencedObject.GetChildrenList())
				{
					TreeSizeTreeNode node = TransformToTreeSizeTreeNode(entry, TreeView);
					if (entry.GetChildrenList().Count > 0)
					{
						node.Nodes.Add(new DummyNode());
					}
					node.SetImageIndex();
					Nodes.Add(node);
					node.RegisterForNewChildEvent();
					node.RegisterForInstanceChangedEvent();
				}
			}
			SortChildNodes();
		}

		// static
		public static TreeSizeTreeNode TransformToTreeSizeTreeNode(IHierarchicalObject pHierarchicalObject, TreeView pTreeView)
		{
			TreeSizeTreeNode newNode = new TreeSizeTreeNode();
			newNode.SetText(FormatNodeNameWithGlobalSettings(pHierarchicalObject, pTreeView.Font));
			newNode.ReferencedObject = pHierarchicalObject;
			return newNode;
		}

		public void RegisterForNewChildEvent()
		{
			if (ReferencedObject == null)
			{
				throw new InvalidOperationException();
			}
			if (ReferencedObject.ObjectType == HierarchicalObjectType.Folder) // do not perform for ItemCollections
			{
				ReferencedObject.NewChild += OnNewChild;
			}
		}

		public void RegisterForInstanceChangedEvent()
		{
			if (ReferencedObject == null)
			{
				throw new InvalidOperationException();
			}
			if (IsRegisteredForInstanceChangedEvent == true)
			{
				return;
			}
			ReferencedObject.InstanceChanged += OnInstanceChanged;
			IsRegisteredForInstanceChangedEvent = true;
		}

		public void SetText(string pText)
		{
			if (Text.Equals(pText) == false)
			{
				Text = pText;
			}
		}

		public void RefreshNodeText()
		{
			if (TreeView == null || ReferencedObject == null)
			{
				throw new InvalidOperationException();
			}
			
			if (TreeView.InvokeRequired)
			{
				TreeView.BeginInvoke(new MethodInvoker(InvokeRefreshNodeText));
			}
			else
			{
				InvokeRefreshNodeText();
			}
		}

		public void SetImageIndex()
		{
			ImageListIndex imageListIndex = ImageListIndex.Error;
			IHierarchicalObject refObj = ReferencedObject;
			if (IsExpanded)
			{
				if (refObj.ObjectType == HierarchicalObjectType.Folder)
				{
					if (refObj.IsCurrentlyTraversing)
					{
						imageListIndex = ImageListIndex.OpenFolderWithGlass;
					}
					else
					{
						imageListIndex = ImageListIndex.OpenFolder;
					}
				}
			}
			else
			{
				if (refObj.IsCurrentlyTraversing)
				{
					switch (refObj.ObjectType)
					{
						case HierarchicalObjectType.Folder:
							imageListIndex = ImageListIndex.ClosedFolderWithGlass; break;
						case HierarchicalObjectType.ItemCollection:
						case HierarchicalObjectType.Item:
							imageListIndex = ImageListIndex.ItemCollectionWithGlass; break;
					}
				}
				else
				{
					switch (refObj.ObjectType)
					{
						case HierarchicalObjectType.Folder:
							imageListIndex = ImageListIndex.ClosedFolder; break;
						case HierarchicalObjectType.ItemCollection:
						case HierarchicalObjectType.Item:
							imageListIndex = ImageListIndex.ItemCollection; break;
					}
				}
				if (ReferencedObject.ObjectType == HierarchicalObjectType.Undefined)
				{
					imageListIndex = ImageListIndex.Error;
				}
			}
			SetImageIndexHelper(this, imageListIndex);
		}

		// static
		private static void SetImageIndexHelper(TreeNode pNode, ImageListIndex pIndex)
		{
			if (pNode.ImageIndex != (int)pIndex)
			{
				pNode.ImageIndex = (int)pIndex;
				pNode.SelectedImageIndex = (int)pIndex;
			}
		}

		private void SortChildNodes()
		{
			if (TreeView != null)
			{
				Sort(Nodes, ((TreeSizeTreeView)TreeView).TreeViewNodeSorter, ((TreeSizeTreeView)TreeView).Sorting);
			}
		}


		// Gets used to sort the given subnodes of another node. Contains some mono fixes as well.
		public static void Sort(TreeNodeCollection pNodes, System.Collections.IComparer pComparer, SortDirection pSortDirection)
		{
			if (pNodes.Count > 1)
			{
				QuickSort(pNodes, pComparer, pSortDirection, 0, pNodes.Count - 1);
			}
			foreach (TreeNode childNode in pNodes)
			{
				if (childNode.IsExpanded)
				{
					Sort(childNode.Nodes, pComparer, pSortDirection);
					// Toggle of the treenode is needed to get
					// the treenodes sorted correctly. (Mono issue?)
					if (childNode.IsExpanded == false)
					{
						childNode.Toggle();
					}
				}
			}
		}

		private static void QuickSort(TreeNodeCollection pNodeCollection, System.Collections.IComparer pComparer, SortDirection pSortDirection, int pLeftIndex, int pRightIndex)
		{
			if (pLeftIndex < pRightIndex)
			{
				int i = Divide(pNodeCollection, pComparer, pSortDirection, pLeftIndex, pRightIndex);

				QuickSort(pNodeCollection, pComparer, pSortDirection, pLeftIndex, i - 1);
				QuickSort(pNodeCollection, pComparer, pSortDirection, i + 1, pRightIndex);
			}
		}

		private static int Divide(TreeNodeCollection pNodeCollection, System.Collections.IComparer pComparer, SortDirection pSortDirection, int pLeftIndex, int pRightIndex)
		{
			int leftIndex = pLeftIndex;
			int rightIndex = pRightIndex;
			int pivot = pRightIndex;

			do
			{
				leftIndex--;
				rightIndex++;

				int comparisonResult;
				do
				{
					leftIndex++;
					comparisonResult = HandleComparison(pComparer, pSortDirection, ((TreeSizeTreeNode)pNodeCollection[leftIndex]).ReferencedObject, ((TreeSizeTreeNode)pNodeCollection[pivot]).ReferencedObject);
				} while (comparisonResult >= 0 && leftIndex < pRightIndex);

				do
				{
					rightIndex--;
					comparisonResult = HandleComparison(pComparer, pSortDirection, ((TreeSizeTreeNode)pNodeCollection[rightIndex]).ReferencedObject, ((TreeSizeTreeNode)pNodeCollection[pivot]).ReferencedObject);
				} while (comparisonResult <= 0 && rightIndex < pLeftIndex);

				if (leftIndex < rightIndex)
				{
					SwapValues(pNodeCollection, leftIndex, rightIndex);
				}
			} while (leftIndex < rightIndex);

			return leftIndex;
		}

		// static
		private static void SwapValues(TreeNodeCollection pNodeCollection, int pIndex1, int pIndex2)
		{
			TreeNode tmpSwapNode = pNodeCollection[pIndex1];
			TreeNode tmpOtherSwapNode = pNodeCollection[pIndex2];
			bool tmpSwapNodeWasExpanded = pNodeCollection[pIndex1].IsExpanded;
			bool tmpOtherSwapNodeWasExpanded = pNodeCollection[pIndex2].IsExpanded;

			// workaround to MONO bug
			pNodeCollection.Remove(tmpSwapNode);
			pNodeCollection.Remove(tmpOtherSwapNode);

			pNodeCollection.Insert(pIndex1, tmpOtherSwapNode);
			pNodeCollection.Insert(pIndex2, tmpSwapNode);

			// Toggle of the treenode is needed to get
			// the treenodes sorted correctly. (Mono issue?)
			if (tmpSwapNodeWasExpanded)
			{
				// workaround to MONO bug
				tmpSwapNode.Toggle();
			}
			if (tmpOtherSwapNodeWasExpanded)
			{
				tmpOtherSwapNode.Toggle();
			}
			// workaround to MONO bug end
		}

		// static
		private static int HandleComparison(System.Collections.IComparer pComparer, SortDirection pSortDirection, Object x, Object y)
		{
			int result = pComparer.Compare(x, y);
			if (pSortDirection == SortDirection.Ascending)
			{
				result *= -1;
			}
			return result;
		}

		// static
		private static string FormatNodeNameWithGlobalSettings(IHierarchicalObject pHierarchicalObject, Font pFont)
		{
			ICysarenFont font = new TreeSizeMobileFont(pFont);
			return pHierarchicalObject.GetFormattedString(GlobalSettings.DisplayViewType, GlobalSettings.DisplayUnitType, GlobalSettings.DecimalPlaces, font, true, true);
		}

		private void InvokeRefreshNodeText()
		{
			SetText(FormatNodeNameWithGlobalSettings(ReferencedObject, TreeView.Font));
			SetImageIndex();
		}

		public void QueryCommandList(ICommandList pCommandList)
		{
			QueryCommandList(pCommandList, this);
		}

		public void QueryCommandList(ICommandList pCommandList, ICommandHandler pHandler)
		{
			((ICommandHandler)ReferencedObject).QueryCommandList(pCommandList, pHandler);
			pCommandList.AddCommand("Open with File Explorer", Command.OpenFileManager, this);
		}

		public void ExecuteCommand(Command pCommand)
		{
			ExecuteCommand(pCommand, OnCommandExecuted);
		}

		public void ExecuteCommand(Command pCommand, TreeSizeEventHandler<Command> pEventHandler)
		{
			if (TreeView != null && TreeSizeTreeView.HandleCommand(pCommand) == false)
			{
				return;
			}

			if (pCommand == Command.Refresh)
			{
				if (ReferencedObject.ObjectType != HierarchicalObjectType.ItemCollection)
				{
					Nodes.Clear();
				}
				((TreeSizeTreeView)TreeView).StartTimer();
			}
			else if (pCommand == Command.OpenFileManager)
			{
				string path = null;
				if (ReferencedObject.ObjectType == HierarchicalObjectType.Folder)
				{
					path = ReferencedObject.FullPath;
				}
				else
				{
					path = ReferencedObject.Parent.FullPath;
				}
				OSSpecificFactoryCreator.GetOSSpecificFactory().GetSystemFileManager()(path);
			}
			((ICommandHandler)ReferencedObject).ExecuteCommand(pCommand, pEventHandler);
		}

		private void OnCommandExecuted(Object pSender, EventArgs<Command> pEventArgs)
		{
			if (pEventArgs == null)
			{
				return;
			}

			if (TreeView != null && TreeView.InvokeRequired)
			{
				TreeView.BeginInvoke(new InvokeDelegate(PerformCommand), new object[] { pEventArgs.ReferencedObject });
			}
			else
			{
				PerformCommand(pEventArgs.ReferencedObject);
			}
		}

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
		}

		private void Refresh()
		{
			if (ReferencedObject.ObjectType == HierarchicalObjectType.ItemCollection && TreeView != null)
			{
				if (TreeView.InvokeRequired)
				{
					TreeView.BeginInvoke(new MethodInvoker(InvokeTreeNodeParentSort));
				}
				else
				{
					InvokeTreeNodeParentSort();
				}
			}
		}

		private void InvokeTreeNodeParentSort()
		{
			if (Parent != null && TreeView != null)
			{
				Sort(Parent.Nodes, ((TreeSizeTreeView)TreeView).TreeViewNodeSorter, ((TreeSizeTreeView)TreeView).Sorting);
				((TreeSizeTreeView)TreeView).RefreshNodeNames();
			}
		}

		private void OnNewChild(Object sender, EventArgs e)
		{
			IHierarchicalObject childObject = sender as IHierarchicalObject;
			if (TreeView != null && TreeView.InvokeRequired)
			{
				TreeView.BeginInvoke(new MethodInvoker<IHierarchicalObject>(ProcessNewChild), new object[] { childObject });
			}
			else
			{
				ProcessNewChild(childObject);
			}
		}

		private void ProcessNewChild(IHierarchicalObject pChildObject)
		{
			if (WasExpanded || Parent == null)
			{
				if (pChildObject == null)
				{
					return;
				}
				TreeSizeTreeNode node = TransformToTreeSizeTreeNode(pChildObject, TreeView);
				node.SetImageIndex();
				Nodes.Add(node);
				node.RegisterForNewChildEvent();
				node.RegisterForInstanceChangedEvent();
				if (IsExpanded == false && Parent == null)
				{
					Expand();
				}
				SortChildNodes();
			}
			else
			{
				if (Nodes.Count == 0)
				{
					Nodes.Add(new DummyNode());
					TreeView.Update();
				}
			}
		}

		private void OnInstanceChanged(Object sender, EventArgs<ChangedCause> e)
		{
			if (TreeView == null)
			{
				return;
			}

			if (TreeView.InvokeRequired)
			{
				TreeView.BeginInvoke(new MethodInvoker<ChangedCause>(ProcessInstanceChanged), new object[] { e.ReferencedObject });
			}
			else
			{
				ProcessInstanceChanged(e.ReferencedObject);
			}
		}

		private void ProcessInstanceChanged(ChangedCause pCause)
		{
			// A change queued for a node that has left the tree in the meantime has nothing to show.
			if (TreeView == null)
			{
				return;
			}
			if (((TreeSizeTreeView)TreeView).IsTimerActive && pCause == ChangedCause.ValueChanged)
			{
				return;
			}

			switch (pCause)
			{
				case ChangedCause.ValueChanged:
					RefreshNodeText();
					break;
				case ChangedCause.Deleted:
					Remove();
					break;
				case ChangedCause.Error:
					TreeSizeTreeView.HandleCommand(MessageType.Error, ReferencedObject.GetFormattedString(ViewType.Error), "Error");
					break;
			}
		}

		private delegate void InvokeDelegate(Command pCommand);
	}

	public class DummyNode : TreeNode
	{
		public DummyNode()
		{
		}
	}
}
