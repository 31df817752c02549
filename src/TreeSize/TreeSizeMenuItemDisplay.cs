using System;
using System.Windows.Forms;

namespace Cysaren.TreeSize
{
    /// <summary>
    /// Describes a ContextMenu for displaying the Size- and the Allocated-Value with different units.
    /// </summary>
    public class TreeSizeMenuItemDisplay : TreeSizeMenuItem
    {
        #region constructor
        /// <summary>
        /// Standard constructor
        /// </summary>
        public TreeSizeMenuItemDisplay()
        {
            // DisplayPrefix and SettingsPresenter are not set here and must be assigned before the
            // item is clicked.
            Click += OnClick;
        }
        #endregion
        #region member variables
        /// <summary>
        /// Holds the enum's default value until it is assigned.
        /// </summary>
        private ViewType m_DisplayPrefix;
        private SettingsPresenter m_SettingsPresenter;
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the settings presenter
        /// </summary>
        public SettingsPresenter SettingsPresenter
        {
            get { return m_SettingsPresenter; }
            set { m_SettingsPresenter = value; }
        }

        /// <summary>
        /// The ViewType to show as first column
        /// </summary>
        public ViewType DisplayPrefix
        {
            get { return m_DisplayPrefix; }
            set { m_DisplayPrefix = value; }
        }
        #endregion

        #region member functions
        private void OnClick(object sender, EventArgs e)
        {
            // The item is checked only after the new prefix has been applied.
            SettingsPresenter.DisplayPrefix(DisplayPrefix);
            CheckCurrentItem();
        }
        #endregion
    }
}
