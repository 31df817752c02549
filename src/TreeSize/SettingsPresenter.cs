/*
 * Carries the choices made in the settings UI over to the tree view of the view passed in. Display
 * changes write the shared GlobalSettings first and only then refresh node names, so the new text
 * is built from the updated values. Sorting sets the direction and a view-type comparer before
 * sorting.
 */
using System;
using System.Windows.Forms;
using Cysaren.TreeSize.GUI;
using Cysaren.TreeSize.Model;

namespace Cysaren.TreeSize
{
    public class SettingsPresenter
    {
	#region Instance data members

	private ITreeSizeView m_View;

	#endregion
	#region Constructor
	public SettingsPresenter(ITreeSizeView pView)
    {
		View = pView;
    }
    #endregion


    #region Instance properties
    private ITreeSizeView View
	{
	    get
	    {
		return m_View;
	    }
	    set
	    {
		m_View = value;
	    }
	}
	#endregion
	/// <summary>
	/// Direction and comparer are set before Sort() so that the sort uses the chosen view type and
	/// order; ITreeSizeView returns the concrete TreeSizeTreeView, which offers TreeViewNodeSorter
	/// and Sort().
	/// </summary>
	public void Sort(ViewType pViewType, SortDirection pSortDirection)
	{
	    View.TreeView.Sorting = pSortDirection;
	    View.TreeView.TreeViewNodeSorter = new TreeSizeComparer(pViewType);
	    View.TreeView.Sort();
	}
	public void DisplayPrefix(ViewType pViewType)
	{
	    GlobalSettings.DisplayViewType = pViewType;
	    View.TreeView.RefreshNodeNames();
	}
	public void UnitType(UnitType pUnitType)
	{
	    GlobalSettings.DisplayUnitType = pUnitType;
	    View.TreeView.RefreshNodeNames();
	}
	public void Decimals(int pDecimals)
	{
	    GlobalSettings.DecimalPlaces = pDecimals;
	    View.TreeView.RefreshNodeNames();
	}
	public void SaveCurrentSettings()
	{
	    GlobalSettings.Save();
	}
	/// <summary>
	/// Once the defaults are loaded, node names are refreshed and the tree is sorted ascending by
	/// the default view type.
	/// </summary>
	public void LoadDefaultSettings()
	{
	    GlobalSettings.LoadDefaultSettings();
	    View.TreeView.RefreshNodeNames();
	    Sort(GlobalSettings.DisplayViewType, SortDirection.Ascending);
	}
	public void Exit()
	{
		View.Close();
	}
    }
}
