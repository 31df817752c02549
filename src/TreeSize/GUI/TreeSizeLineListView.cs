/*
 * Shows a single object's details as a two-column property and value list. Each call to ShowFor
 * rebuilds the rows, walking GlobalSettings.ColumnData in order and keeping the visible columns
 * that ShouldBeAdded accepts for the object's kind. ShouldBeAdded picks one of the view-type sets
 * below, depending on whether the object has an error or is an item collection, an item or the
 * root. The three gap flags let ShowFor insert one blank row before the first date row, the first
 * size row and the first error row.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Cysaren.Utils;
using Cysaren.TreeSize.Model;

namespace Cysaren.TreeSize.GUI
{
	public class TreeSizeLineListView : ListView, IDetailsView
	{
		/// <summary>
		/// Each flag stays true until ShowFor has inserted the blank row before the first row of
		/// its group, so each group gets a single separator.
		/// </summary>
		private bool m_DrawDateTimeGap;
		private bool m_DrawSizeGap;
		private bool m_DrawErrorGap;

		public TreeSizeLineListView()
		{
			this.SetDefaultSettings();
		}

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

		private void AddEmptyItem()
		{
			this.Items.Add(new ListViewItem());
		}

		private void AddItem(IHierarchicalObject pHierarchicalObject, TreeSizeColumnData pColumn)
		{
			string[] lItemHeader = new string[2];
			lItemHeader[0] = pColumn.HeaderText;
			lItemHeader[1] = pHierarchicalObject.GetFormattedString(pColumn.RepresentedViewType, GlobalSettings.DetailsUnitType,
				GlobalSettings.DecimalPlaces);
			Items.Add(new HierarchicalListViewItem(lItemHeader, pHierarchicalObject));
		}


		/// <summary>
		/// The first test reads as (Error without an error) or None, because &amp;&amp; binds
		/// tighter than ||. Objects with an error show only name, path and error rows. A non-root
		/// folder that matches no branch keeps true and shows every view type except None. For
		/// example, Size on an item gives true and Folders on an item gives false.
		/// </summary>
		private static bool ShouldBeAdded(IHierarchicalObject pHierarchicalObject, ViewType pRepresentedViewType)
		{
			bool Result = true;
			if (pRepresentedViewType == ViewType.Error && !HasError(pHierarchicalObject) || pRepresentedViewType == ViewType.None)
			{
				Result = false;
			}
			else if (HasError(pHierarchicalObject))
			{
				Result = IsViewTypeForUndefined(pRepresentedViewType);
			}
			else if (pHierarchicalObject is ItemCollectionData)
			{
				Result = IsItemCollectionViewType(pRepresentedViewType);
			}
			else if (pHierarchicalObject is ItemData)
			{
				Result = IsItemViewType(pRepresentedViewType);
			}
			else if (pHierarchicalObject.IsRoot())
			{
				Result = IsRootViewType(pRepresentedViewType);
			}
			return Result;
		}

		private static bool HasError(IHierarchicalObject pHierarchicalObject)
		{
			// An object counts as failed when its formatted Error value is non-empty.
			return !(string.IsNullOrEmpty(pHierarchicalObject.GetFormattedString(ViewType.Error)));
		}

		private static bool IsViewTypeForUndefined(ViewType pViewType)
		{
			bool Result = false;
			switch (pViewType)
			{
				case ViewType.Name:
				case ViewType.FullPath:
				case ViewType.PathWithoutName:
				case ViewType.Error:
					Result = true;
					break;
			}
			return Result;
		}
		private static bool IsRootViewType(ViewType pViewType)
		{
			bool Result = false;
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
					Result = true;
					break;
			}
			return Result;
		}

		private static bool IsItemViewType(ViewType pViewType)
		{
			bool Result = false;
			switch (pViewType)
			{
				case ViewType.Name:
				case ViewType.FullPath:
				case ViewType.Size:
				case ViewType.Allocated:
				case ViewType.Wasted:
				case ViewType.LastAccessDate:
				case ViewType.LastChangeDate:
				case ViewType.CreationDate:
				case ViewType.Attributes:
				case ViewType.PathWithoutName:
				case ViewType.AverageFileSize:
					Result = true;
					break;
			}
			return Result;
		}
		/// <summary>
		/// Adds Files to the item set; every other type falls back to IsItemViewType.
		/// </summary>
		private static bool IsItemCollectionViewType(ViewType pViewType)
		{
			bool Result = false;
			switch (pViewType)
			{
				case ViewType.Files:
					Result = true;
					break;
				default:
					Result = IsItemViewType(pViewType);
					break;
			}
			return Result;
		}

		private void CreateDefaultColumns()
		{
			// With a width of 300, the property column is 110 and the value column 188.
			int lPropertyWidth = (this.Width / 3) + 10;
			int lValueWidth = this.Width - lPropertyWidth - 2;

			this.Columns.Add("Property", lPropertyWidth, HorizontalAlignment.Left);
			this.Columns.Add("Value", lValueWidth, HorizontalAlignment.Left);
		}

		/// <summary>
		/// A date, size or error row gets a gap only while its group's flag is still set.
		/// </summary>
		private bool DrawGap(ViewType pViewType)
		{
			return (DrawDateTimeGap && IsDate(pViewType))
		|| (DrawSizeGap && IsSize(pViewType))
		|| (DrawErrorGap && pViewType == ViewType.Error);
		}

		private static bool IsDate(ViewType pViewType)
		{
			return pViewType == ViewType.LastChangeDate || pViewType == ViewType.LastAccessDate
				|| pViewType == ViewType.CreationDate;
		}

		/// <summary>
		/// Only Size and Allocated form the size group; Wasted is outside it and does not trigger
		/// the size gap.
		/// </summary>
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
		/// Types outside the three groups leave every flag unchanged.
		/// </summary>
		private void SetGapFlag(ViewType pViewType, bool pFlag)
		{
			if (IsDate(pViewType))
			{
				DrawDateTimeGap = pFlag;
			}
			else if (IsSize(pViewType))
			{
				DrawSizeGap = pFlag;
			}
			else if (pViewType == ViewType.Error)
			{
				DrawErrorGap = pFlag;
			}
		}
		
		#region IDetailsView Members

		public void ShowFor(IHierarchicalObject pHierarchicalObject)
		{
			if (pHierarchicalObject == null)
			{
				throw new ArgumentNullException("pHierarchicalObject");
			}
			if (Columns.Count == 0)
			{
				CreateDefaultColumns();
			}
			// Two blank rows open every list, and the flags are raised again so each call gets its
			// own gaps.
			Items.Clear();
			AddEmptyItem();
			AddEmptyItem();
			DrawDateTimeGap = true;
			DrawSizeGap = true;
			DrawErrorGap = true;
			foreach (TreeSizeColumnData lColumn in GlobalSettings.ColumnData)
			{

				if (lColumn.IsVisible && ShouldBeAdded(pHierarchicalObject, lColumn.RepresentedViewType))
				{
					if (DrawGap(lColumn.RepresentedViewType))
					{
						AddEmptyItem();
						SetGapFlag(lColumn.RepresentedViewType, false);
					}
					AddItem(pHierarchicalObject, lColumn);
				}
			}

			// In WinForms, a width of -1 sizes the column to its longest item text.
			this.Columns[1].Width = -1;
		}

		#endregion
	}
}
