/*
 * Column settings: whether the column is visible and which ViewType it shows.
 */
namespace Cysaren.TreeSize.Model
{
    public interface ITreeSizeColumnData
    {
    	bool IsVisible { get; set; }
        ViewType RepresentedViewType { get; set; }
    }
}
