using System;
using System.Collections;
using Cysaren.Utils;


namespace Cysaren.TreeSize.Model
{
    /// <summary>
    /// Summary description for TreeSizeComparer.
    /// </summary>
    public class TreeSizeComparer : IComparer
    {
        private ViewType m_CompareViewType;



        public TreeSizeComparer(ViewType pViewType)
        {
            CompareViewType = pViewType;
        }



        public ViewType CompareViewType
        {
            get { return m_CompareViewType; }
            set { m_CompareViewType = value; }
        }



        #region Implementation of IComparer
        /// <summary>
        /// Implements IComparer.Compare() by using IComparable.CompareTo() for comparison.
        /// </summary>
        public int Compare(object x, object y)
        {
            // try interface ITreeSizeComparable, if not possible use interface IComparable
            ITreeSizeComparable<IHierarchicalObject> treeSizeComparable = x as ITreeSizeComparable<IHierarchicalObject>;

            // When x is not an ITreeSizeComparable, fall back to IComparable. CompareViewType is
            // then ignored.
            if (treeSizeComparable == null)
            {
                // just to make sure that some object implements either ITreeSizeComparable or
                // IComparable
                IComparable comparable = x as IComparable;


                if (comparable == null)
                {
                    throw new ArgumentException("Object must implement either IComparable or ITreeSizeComparable.");
                }

                return comparable.CompareTo(y);
            }

            // y is cast without a check, so a y that is not an IHierarchicalObject throws
            // InvalidCastException.
            return treeSizeComparable.CompareTo((IHierarchicalObject) y, CompareViewType);
        } // Compare
        #endregion
    } // TreeSizeComparer
}
