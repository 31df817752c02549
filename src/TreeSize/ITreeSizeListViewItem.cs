/*
 * Links a list view item to the hierarchical object it shows.
 */
namespace Cysaren.TreeSize
{
	public interface ITreeSizeListViewItem
	{
		IHierarchicalObject ReferencedObject
		{
			get;
			set;
		}
	}
}
