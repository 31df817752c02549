namespace Cysaren.Utils
{
    public interface ITreeSizeComparable<T>
    {
        /// <summary>
        /// Compares by the value that pComparisonCriterion selects, not by a single fixed key.
        /// </summary>
        int CompareTo(T pOtherObject, Cysaren.TreeSize.ViewType pComparisonCriterion);
    }
}
