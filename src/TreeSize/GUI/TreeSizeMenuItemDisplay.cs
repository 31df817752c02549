using System;


namespace Cysaren.TreeSize.GUI
{
    /// <summary>
    /// Specialized menu item for the prefix display.
    /// </summary>
    public class TreeSizeMenuItemDisplay : TreeSizeMenuItem
    {
        private ViewType m_DisplayPrefix; // either ViewType.DisplayPrefix, which deletes all prefixes or
        // any other singe format to check
        private SettingsPresenter m_SettingsPresenter;



        public TreeSizeMenuItemDisplay()
        {
            Click += OnClick;
        }



        /// <summary>
        /// Gets or sets the associated SettingsPresenter.
        /// </summary>
        public SettingsPresenter SettingsPresenter
        {
            get { return m_SettingsPresenter; }
            set { m_SettingsPresenter = value; }
        }



        /// <summary>
        /// Gets or sets the ViewType of the prefix to use for display. Either ViewType.DisplayPrefix, which deletes
        /// all prefixes or any other singe format to check.
        /// </summary>
        public ViewType DisplayPrefix
        {
            get { return m_DisplayPrefix; }
            set { m_DisplayPrefix = value; }
        }



        private void OnClick(object sender, EventArgs e)
        {
            // SettingsPresenter must be set before the item can be clicked. The checkmark moves
            // only after the presenter call returns, so an exception in it leaves the old check in
            // place.
            SettingsPresenter.DisplayPrefix(DisplayPrefix);
            CheckCurrentItem();
        }
    } // class
}
