/*
 * Holds a column's visibility and the view type it displays.
 */
namespace Cysaren.TreeSize
{
    public interface ITreeSizeColumnData
    {
	#region Properties
	bool IsVisible
	{
	    get;
	    set;
	}
	ViewType RepresentedViewType
	{
	    get;
	    set;
	}
	#endregion
    }
}
