using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Cysaren.TreeSize.Model;
using Cysaren.Utils;

namespace Cysaren.TreeSize.GUI
{
    /// <summary>
    /// List of the largest files of a scan, one item per file and one column per column of the
    /// settings. Like TreeSizeTreeView it hides the sorter and sort members of its base control:
    /// it sorts the files behind the items, not the items' texts.
    /// </summary>
    public class TopXXXListView : ListView, IHierarchicalObjectView
    {
        #region Fields
        private ISortedList m_CurrentTopXXXList;
        private IComparer m_ListViewItemSorter;
        private SortDirection m_Sorting;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the list that is shown, or null while nothing is shown or once that list has changed.
        /// </summary>
        public ISortedList CurrentTopXXXList
        {
            get { return m_CurrentTopXXXList; }
            private set
            {
                if (m_CurrentTopXXXList != null)
                {
                    m_CurrentTopXXXList.InstanceChanged -= new DelegateParameterless(OnCurrentTopXXXListChanged);
                }
                m_CurrentTopXXXList = value;
                if (m_CurrentTopXXXList != null)
                {
                    m_CurrentTopXXXList.InstanceChanged += new DelegateParameterless(OnCurrentTopXXXListChanged);
                }
            }
        }

        /// <summary>
        /// Gets or sets the comparer that Sort() applies to the files behind the items.
        /// </summary>
        public new IComparer ListViewItemSorter
        {
            get { return m_ListViewItemSorter; }
            set { m_ListViewItemSorter = value; }
        }

        /// <summary>
        /// Gets or sets whether Sort() puts the smaller (Ascending) or the larger (Descending) first.
        /// </summary>
        public new SortDirection Sorting
        {
            get { return m_Sorting; }
            set { m_Sorting = value; }
        }

        /// <summary>
        /// Gets the selected item, or null when none is selected.
        /// </summary>
        public HierarchicalListViewItem SelectedItem
        {
            get { return SelectedItems.Count > 0 ? SelectedItems[0] as HierarchicalListViewItem : null; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Shows the files of the given list in its order, with the columns of the settings.
        /// </summary>
        public void DisplayTopXXXList(ISortedList pTopXXXList)
        {
            BeginUpdate();
            try
            {
                Clear();
                List<TreeSizeColumnData> lColumns = new List<TreeSizeColumnData>();
                foreach (TreeSizeColumnData lColumnData in GlobalSettings.ColumnData)
                {
                    if (lColumnData.IsVisible)
                    {
                        HierarchicalListViewColumn lColumn = new HierarchicalListViewColumn();
                        lColumn.ViewType = lColumnData.RepresentedViewType;
                        lColumn.Text = lColumnData.HeaderText;
                        lColumn.Width = lColumnData.Width;
                        lColumn.TextAlign = lColumnData.TextAlignment;
                        Columns.Add(lColumn);
                        lColumns.Add(lColumnData);
                    }
                }
                foreach (IHierarchicalObject lFile in pTopXXXList)
                {
                    string[] lTexts = new string[lColumns.Count];
                    for (int i = 0; i < lColumns.Count; i++)
                    {
                        // A hidden column (width 0) may hold a value that a file does not have.
                        lTexts[i] = lColumns[i].Width == 0 ? string.Empty : lFile.GetFormattedString(lColumns[i].RepresentedViewType,
                            GlobalSettings.DisplayUnitType, GlobalSettings.DecimalPlaces);
                    }
                    Items.Add(new HierarchicalListViewItem(lTexts, lFile));
                }
                CurrentTopXXXList = pTopXXXList;
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Empties the list and forgets the list it showed, so the next display fills it again.
        /// </summary>
        public new void Clear()
        {
            base.Clear();
            CurrentTopXXXList = null;
        }

        /// <summary>
        /// Orders the items by their files with ListViewItemSorter in the direction of Sorting.
        /// </summary>
        public new void Sort()
        {
            HierarchicalListViewItem[] lItems = new HierarchicalListViewItem[Items.Count];
            Items.CopyTo(lItems, 0);
            Array.Sort(lItems, delegate(HierarchicalListViewItem x, HierarchicalListViewItem y)
            {
                int lResult = ListViewItemSorter.Compare(x.ReferencedObject, y.ReferencedObject);
                return (Sorting == SortDirection.Descending) ? -lResult : lResult;
            });
            BeginUpdate();
            Items.Clear();
            Items.AddRange(lItems);
            EndUpdate();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Forgets the shown list when its entries change, so the next visit fills the view again.
        /// The event can come from the scan's thread, so nothing else is done here.
        /// </summary>
        private void OnCurrentTopXXXListChanged()
        {
            CurrentTopXXXList = null;
        }
        #endregion

        #region IHierarchicalObjectView Members
        /// <summary>
        /// Gets the selected item, whose commands the context menu offers.
        /// </summary>
        public ICommandHandler SelectedCommandHandler
        {
            get { return SelectedItem; }
        }
        #endregion
    }
}
