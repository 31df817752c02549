/*
 * Compares two objects by the measure chosen with a view type.
 */
namespace Cysaren.TreeSize
{
    public interface ITreeSizeComparable<T>
    {
	int CompareTo(T pOtherObject, ViewType pViewType);
    }
}
