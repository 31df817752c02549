using System;
using System.Collections;

namespace Cysaren.TreeSize
{
    /// <summary>
    /// A comparer-class for use as a parameter for a <see cref="ListViewItem"/>-sorting.
    /// </summary>
    public class TreeSizeComparer : IComparer
    {
        /// <summary>
        /// Only used when the first compared object implements ITreeSizeComparable.
        /// </summary>
        private ViewType m_CompareViewType;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pViewType">The <see cref="ViewType"/> for the sorting process.</param>
        public TreeSizeComparer(ViewType pViewType)
        {
            CompareViewType = pViewType;
        }

        /// <summary>
        /// Gets or sets the internally used <see cref="ViewType"/>.
        /// </summary>
        public ViewType CompareViewType
        {
            get { return m_CompareViewType; }
            set { m_CompareViewType = value; }
        }

        /// <summary>
        /// Implementation of the <see cref="IComparer.Compare"/> interface.
        /// </summary>
        public int Compare(object x, object y)
        {
            // Tree objects are compared by the chosen view type. Any other object falls back to
            // IComparable, which ignores the view type.
            int result = 0;

            ITreeSizeComparable<IHierarchicalObject> ts1 = x as ITreeSizeComparable<IHierarchicalObject>;

            if (ts1 == null)
            {
                IComparable c1 = x as IComparable;

                // With neither interface there is no way to order the object, so sorting stops
                // with an ArgumentException.
                if (c1 == null)
                    throw new ArgumentException(
                        "Object must implement either IComparable or ITreeSizeComparable.");

                result = c1.CompareTo(y);
            }
            else
            {
                // The cast throws InvalidCastException unless y is an IHierarchicalObject, so both
                // sides must be tree objects.
                result = ts1.CompareTo((IHierarchicalObject)y, CompareViewType);
            }

            return result;
        }
    }
}
