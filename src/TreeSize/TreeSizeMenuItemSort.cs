using System;

namespace Cysaren.TreeSize
{
    /// <summary>
    /// Represents a menu item for sorting the hierarchical tree
    /// </summary>
    public class TreeSizeMenuItemSort : TreeSizeMenuItem
    {
        ViewType m_ViewType;
        SortDirection m_SortDirection;
        SettingsPresenter m_SettingsPresenter;

        /// <summary>
        /// Standard constructor
        /// </summary>
        public TreeSizeMenuItemSort()
        {
            // Defaults for an item created without explicit settings: sort by allocated size,
            // ascending.
            ViewType = ViewType.Allocated;
            SortDirection = SortDirection.Ascending;

            Click += OnClick;
        }

        /// <summary>
        /// Gets or sets the type of the view for sorting the tree
        /// </summary>
        public ViewType ViewType
        {
            get { return m_ViewType; }
            set { m_ViewType = value; }
        }

        /// <summary>
        /// Gets or sets the direction for the sorting
        /// </summary>
        public SortDirection SortDirection
        {
            get { return m_SortDirection; }
            set { m_SortDirection = value; }
        }

        /// <summary>
        /// Gets or sets the settings presenter
        /// </summary>
        public SettingsPresenter SettingsPresenter
        {
            get { return m_SettingsPresenter; }

            set { m_SettingsPresenter = value; }
        }

        /// <summary>
        /// SettingsPresenter must be assigned before the first click. The global sort key is stored
        /// before sorting, so it always names the key the tree was last sorted by.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            //Set global setting
            GlobalSettings.SortBy = ViewType;

            SettingsPresenter.Sort(ViewType, SortDirection);

            // The check mark moves only after the sort has run.
            CheckCurrentItem();
        }
    }
}
