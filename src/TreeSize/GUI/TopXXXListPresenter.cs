/*
 * Drives the top file list view for the main view. GotFocus shows the list of the selected tree
 * node's root, ShowDetails forwards the selection to the details view, and SortColumn sorts on a
 * clicked column. Work that may take a while runs inside ProcessUserFriendly, which shows a wait
 * cursor for its duration.
 */
using System;
using System.Windows.Forms;
using System.Security.Permissions;

using Cysaren.TreeSize.Model;
using Cysaren.Utils;

namespace Cysaren.TreeSize.GUI
{
	class TopXXXListPresenter
	{
		private ITreeSizeView m_View;
		/// <summary>
		/// The last sorted column, used to tell a repeat click, which toggles the direction, from a
		/// click on a new column.
		/// </summary>
		private HierarchicalListViewColumn m_OldSortColumn;

		public TopXXXListPresenter(ITreeSizeView pView)
		{
			View = pView;
		}

		private ITreeSizeView View
		{
			get { return m_View; }
			set { m_View = value; }
		}


		private ISortedList CurrentTopXXXList
		{
			get { return View.TopXXXListView.CurrentTopXXXList; }
		}

		public void GotFocus()
		{
			IHierarchicalRoot root = ((TreeSizeTreeNode)View.TreeView.SelectedNode).ReferencedObject.Root;
			ISortedList lTopXXXList = root.TopXXXFileList;  
			
			// While its root is scanning, the list is cleared instead of shown. Otherwise it is
			// redrawn only when the view holds a different list from the root's.
			if (root.IsCurrentlyTraversing)
			{
				View.TopXXXListView.Clear();
			}
			else if (CurrentTopXXXList == null || !CurrentTopXXXList.Equals(lTopXXXList))
			{
				ProcessUserFriendly(delegate
				{
					View.TopXXXListView.DisplayTopXXXList(root.TopXXXFileList);
				});
			}
		}

		public void ShowDetails()
		{
			if (View.TopXXXListView.SelectedItem != null)
			{
				View.DetailsView.ShowFor(View.TopXXXListView.SelectedItem.ReferencedObject);
			}
		}

		public void SortColumn(object sender, ColumnClickEventArgs e)
		{
			TopXXXListView topList = sender as TopXXXListView;
			HierarchicalListViewColumn currentColumn = topList.Columns[e.Column] as HierarchicalListViewColumn;
			// A click on a zero-width column changes nothing.
			if (currentColumn.Width == 0)
			{
				return;
			}
			// On the first click no column is remembered, so Sorting keeps its current value.
			// After that, the same column toggles the direction and a new column starts ascending.
			if (m_OldSortColumn != null)
			{
				if (m_OldSortColumn.Equals(currentColumn))
				{
					topList.Sorting = (topList.Sorting == SortDirection.Ascending) ? SortDirection.Descending : SortDirection.Ascending;
				}
				else
				{
					topList.Sorting = SortDirection.Ascending;
				}
			}
			// An existing comparer is reused, with only its view type switched.
			TreeSizeComparer comparer = topList.ListViewItemSorter as TreeSizeComparer;
			if (comparer != null)
			{
				comparer.CompareViewType = currentColumn.ViewType;
			}
			else
			{
				comparer = new TreeSizeComparer(currentColumn.ViewType);
				topList.ListViewItemSorter = comparer;
			}

			this.ProcessUserFriendly(topList.Sort);

			m_OldSortColumn = currentColumn;
		}
		private void ProcessUserFriendly(DelegateParameterless pExecute)
		{
			try
			{
				GUIOperationHelper.SetWaitCursor();
				pExecute.Invoke();
			}
			finally
			{
				GUIOperationHelper.ReleaseWaitCursor();
			}
		}
	}
}
