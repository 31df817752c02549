/*
 * Menu entry that, when clicked, makes its ViewType the global sort key. It asks the
 * SettingsPresenter to sort by that key in the global sort direction, then marks itself as the
 * checked choice among its siblings.
 */
using System;


namespace Cysaren.TreeSize.GUI
{
    /// <summary>
    /// Summary description for MenuItemSort.
    /// </summary>
    public class TreeSizeMenuItemSort : TreeSizeMenuItem
    {
        #region Private Fields
        private ViewType m_ViewType;
        private SortDirection m_SortDirection;
        private SettingsPresenter m_SettingsPresenter;
        #endregion Private Fields


        #region Constructor
        public TreeSizeMenuItemSort()
        {
            // These defaults, Allocated and Ascending, hold until the item is configured.
            ViewType = ViewType.Allocated;
            SortDirection = SortDirection.Ascending;
            Click += OnClick;
        }
        #endregion Constructor


        #region Properties
        /// <summary>
        /// Gets or sets the ViewType input.
        /// </summary>
        public ViewType ViewType
        {
            get { return m_ViewType; }
            set { m_ViewType = value; }
        }



        /// <summary>
        /// Gets or sets the <see cref="SortDirection"/> input.
        /// </summary>
        public SortDirection SortDirection
        {
            get { return m_SortDirection; }
            set { m_SortDirection = value; }
        }



        public SettingsPresenter SettingsPresenter
        {
            get { return m_SettingsPresenter; }
            set { m_SettingsPresenter = value; }
        }
        #endregion Properties

        #region Private Methods
        private void OnClick(object sender, EventArgs e)
        {
            GlobalSettings.SortBy = ViewType;
            // SettingsPresenter must be set before the first click. The direction passed on is
            // read from GlobalSettings.
            SettingsPresenter.Sort(ViewType, GlobalSettings.SortDirection);

            // This throws InvalidOperationException unless the parent is a TreeSizeMenuItem. In
            // single-check mode the siblings are unchecked first.
            CheckCurrentItem();
        }
        #endregion Private Methods
    }
}
