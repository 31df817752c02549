using System.Windows.Forms;

namespace Cysaren.TreeSize
{
    /// <summary>
    /// Represents a <see cref="ListViewItem"/> which is able get or set a <see cref="IHierarchicalObject"/>.
    /// </summary>
    public class TreeSizeListViewItem : ListViewItem, ITreeSizeListViewItem
    {
        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="pItems">The values of the sub-items of this object</param>
        /// <param name="pHierarchicalObject">The represented hierarchical object</param>
        public TreeSizeListViewItem(string[] pItems, IHierarchicalObject pHierarchicalObject) : base(pItems)
        {
            // Links the row back to the object it shows, so the object can be reached from a
            // selected list item without searching the tree.
            this.ReferencedObject = pHierarchicalObject;
        }

        private IHierarchicalObject m_HierarchicalObject;

        #region ITreeSizeListViewItem Members

        /// <summary>
        /// Gets or sets the referenced object of this instance.
        /// </summary>
        public IHierarchicalObject ReferencedObject
        {
            get { return m_HierarchicalObject; }
            set { m_HierarchicalObject = value; }
        }

        #endregion
    }
}
