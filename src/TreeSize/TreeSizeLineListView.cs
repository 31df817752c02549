/*
 * Shows the details of one hierarchical object as two-column rows of property name and formatted
 * value. ShowFor clears the list, adds two blank rows, then walks GlobalSettings.ColumnData in
 * order, keeping only visible entries that ShouldBeAdded accepts for the object's type. The three
 * gap flags insert one blank separator row before the first date row, the first Size or Allocated
 * row and the error row. ShowFor resets the flags to true on each call, so each group gets at most
 * one separator per call.
 */
using System;
using System.Windows.Forms;

namespace Cysaren.TreeSize
{
    /// <summary>
    /// Represents a <see cref="ListView"/> which draws its items line by line.
    /// </summary>
    public class TreeSizeLineListView : ListView, IDetailsView
    {
        #region member variables
        /// <summary>
        /// Each flag is cleared by SetGapFlag right after its separator row is added.
        /// </summary>
        bool m_DrawDateTimeGap;
        bool m_DrawSizeGap;
        bool m_DrawErrorGap;
        #endregion

        /// <summary>
        /// Standard constructor
        /// </summary>
        public TreeSizeLineListView()
        {
            // Besides enabling all gaps, this hides the header row and switches to details view,
            // which the two-column layout relies on.
            SetDefaultSettings();
        }

        #region properties
        private bool DrawDateTimeGap
        {
            get { return m_DrawDateTimeGap; }
            set { m_DrawDateTimeGap = value; }
        }

        private bool DrawSizeGap
        {
            get { return m_DrawSizeGap; }
            set { m_DrawSizeGap = value; }
        }

        private bool DrawErrorGap
        {
            get { return m_DrawErrorGap; }

            set { m_DrawErrorGap = value; }
        }
        #endregion

        #region member funcions
        private void AddEmptyItem()
        {
            this.Items.Add(new ListViewItem());
        }

        private void AddItem(IHierarchicalObject pHierarchicalObject, TreeSizeColumnData pColumn)
        {
            // The first sub-item is the column's header text. The second is the object's value,
            // formatted with GlobalSettings.DetailsUnitType and DecimalPlaces. The row keeps a
            // reference to the object.
            Items.Add(new TreeSizeListViewItem(new string[]{
                            pColumn.HeaderText,
                            pHierarchicalObject.GetFormattedString(pColumn.RepresentedViewType, GlobalSettings.DetailsUnitType, GlobalSettings.DecimalPlaces)},
                            pHierarchicalObject));
        }

        private static bool ShouldBeAdded(IHierarchicalObject pHierarchicalObject, ViewType pViewType)
        {
            bool returnValue = true;

            // The Undefined view type is never shown, and the Error view type is shown only for
            // Undefined objects. The checks run in order: Undefined objects, then item
            // collections, then the root. A non-root object of any other type passes every view
            // type except these two exclusions. For example, a non-root folder with Folders gives
            // true, while an item collection with Folders gives false.
            if ((pViewType == ViewType.Error && pHierarchicalObject.ObjectType != HierarchicalObjectType.Undefined)
                || pViewType == ViewType.Undefined)
            {
                returnValue = false;
            }
            else if (pHierarchicalObject.ObjectType == HierarchicalObjectType.Undefined)
            {
                returnValue = IsViewTypeForUndefined(pViewType);
            }
            else if (pHierarchicalObject.ObjectType == HierarchicalObjectType.ItemCollection)
            {
                returnValue = IsItemCollectionViewType(pViewType);
            }
            else if (pHierarchicalObject.IsRoot())
            {
                returnValue = IsRootViewType(pViewType);
            }

            return returnValue;
        }

        /// <summary>
        /// Undefined objects get only name, path and error rows, so no size or date rows appear for
        /// them.
        /// </summary>
        private static bool IsViewTypeForUndefined(ViewType pViewType)
        {
            bool returnValue;

            switch (pViewType)
            {
                case ViewType.Name:
                case ViewType.FullPath:
                case ViewType.PathWithoutName:
                case ViewType.Error:
                    returnValue = true;
                    break;
                default:
                    returnValue = false;
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// None of the date view types are listed, so the root never shows date rows.
        /// </summary>
        private static bool IsRootViewType(ViewType pViewType)
        {
            bool returnValue;

            switch (pViewType)
            {
                case ViewType.Name:
                case ViewType.FullPath:
                case ViewType.Size:
                case ViewType.Allocated:
                case ViewType.Wasted:
                case ViewType.Files:
                case ViewType.Folders:
                case ViewType.Attributes:
                case ViewType.PathWithoutName:
                case ViewType.AverageFileSize:
                    returnValue = true;
                    break;
                default:
                    returnValue = false;
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Unlike the root list, this one includes the three date view types but not Folders.
        /// </summary>
        private static bool IsItemCollectionViewType(ViewType pViewType)
        {
            bool returnValue;

            switch (pViewType)
            {
                case ViewType.Name:
                case ViewType.FullPath:
                case ViewType.Size:
                case ViewType.Allocated:
                case ViewType.Wasted:
                case ViewType.Files:
                case ViewType.LastAccessDate:
                case ViewType.LastChangeDate:
                case ViewType.CreationDate:
                case ViewType.Attributes:
                case ViewType.PathWithoutName:
                case ViewType.AverageFileSize:
                    returnValue = true;
                    break;
                default:
                    returnValue = false;
                    break;
            }

            return returnValue;
        }

        private void CreateDefaultColumns()
        {
            // The first column uses a third of the width of the listview.
            int left = this.Width / 3;
            // For example, a width of 300 gives left 100 and right 198.
            int right = this.Width - left - 2;

            this.Columns.Add("Property", left, HorizontalAlignment.Left);
            this.Columns.Add("Value", right, HorizontalAlignment.Left);
        }

        private bool DrawGap(ViewType pViewType)
        {
            // Wasted is not counted as a size here, so a Wasted row never receives the size
            // separator.
            return (DrawDateTimeGap && IsDate(pViewType)) || (DrawSizeGap && IsSize(pViewType))
                || (DrawErrorGap && pViewType == ViewType.Error);
        }

        private static bool IsDate(ViewType pViewType)
        {
            return pViewType == ViewType.LastChangeDate
                || pViewType == ViewType.LastAccessDate
                || pViewType == ViewType.CreationDate;
        }

        private static bool IsSize(ViewType pViewType)
        {
            return pViewType == ViewType.Size || pViewType == ViewType.Allocated;
        }

        private void SetDefaultSettings()
        {
            DrawDateTimeGap = true;
            DrawSizeGap = true;
            DrawErrorGap = true;

            HeaderStyle = ColumnHeaderStyle.None;
            View = View.Details;
        }

        /// <summary>
        /// The view type's group decides which flag is changed. View types in no group leave every
        /// flag unchanged.
        /// </summary>
        private void SetGapFlag(ViewType pViewType, bool pFlag)
        {
            if (IsDate(pViewType))
            {
                DrawDateTimeGap = pFlag;
                return;
            }

            if (IsSize(pViewType))
            {
                DrawSizeGap = pFlag;
                return;
            }

            if (pViewType == ViewType.Error)
                DrawErrorGap = pFlag;
        }
        #endregion

        #region IDetailsView Members

        /// <summary>
        /// Shows all detailed informations of a <see cref="IHierarchicalObject"/>.
        /// </summary>
        /// <param name="pHierarchicalObject">The object whose details are shown.</param>
        public void ShowFor(IHierarchicalObject pHierarchicalObject)
        {
            if (pHierarchicalObject == null)
                throw new ArgumentNullException("pHierarchicalObject");

            //Make sure all neccessary columns are available
            if (Columns.Count == 0)
                CreateDefaultColumns();

            Items.Clear();

            // These two blank rows always open the list, even when no property row follows.
            AddEmptyItem();
            AddEmptyItem();

            // Resetting here keeps the separators working on every call, because a previous call
            // may have cleared them.
            DrawDateTimeGap = true;
            DrawSizeGap = true;
            DrawErrorGap = true;

            // The row order follows the order of GlobalSettings.ColumnData, so a separator lands
            // before whichever member of its group comes first there.
            foreach (TreeSizeColumnData data in GlobalSettings.ColumnData)
            {
                if (data.IsVisible && ShouldBeAdded(pHierarchicalObject, data.RepresentedViewType))
                {
                    if (DrawGap(data.RepresentedViewType))
                    {
                        AddEmptyItem();
                        SetGapFlag(data.RepresentedViewType, false);
                    }

                    AddItem(pHierarchicalObject, data);
                }
            }

            // In WinForms, a width of -1 sizes the value column to its longest item once all rows
            // are added.
            Columns[1].Width = -1;
        }
        #endregion
    }
}
