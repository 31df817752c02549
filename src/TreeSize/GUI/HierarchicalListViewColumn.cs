using System.Windows.Forms;

namespace Cysaren.TreeSize.GUI
{
    /// <summary>
    /// This is a extension of the ColumnHeader to support our own view Types.
    /// </summary>
    internal class HierarchicalListViewColumn : ColumnHeader
    {
        /// <summary>
        /// Links the column to the ViewType whose value it shows; m_Sorting has no accessor in this
        /// class.
        /// </summary>
        ViewType m_ViewType;
        SortDirection m_Sorting;

        /// <summary>
        /// Gets and Sets the columns viewtype
        /// </summary>
        public ViewType ViewType
        {
            get
            {
                return (m_ViewType);
            }
            set
            {
                m_ViewType = value;
            }
        }
    }
}
