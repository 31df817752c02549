using System;

namespace Cysaren.TreeSize.GUI
{
    /// <summary>
    ///  Implements the Menu Item for the UnitType.
    /// </summary>
    public class TreeSizeMenuItemUnitType : TreeSizeMenuItem
    {
        private UnitType m_UnitType;
        private SettingsPresenter m_SettingsPresenter;

        /// <summary>
        ///  Constructor.
        /// </summary>
        public TreeSizeMenuItemUnitType()
            : base()
        {
            // Wired once in the constructor; UnitType and SettingsPresenter must be assigned
            // before the first click, or OnClick will fail on a null presenter.
            this.Click += new EventHandler(OnClick);
        }

        /// <summary>
        ///  Gets and sets the SettingsPresenter.
        /// </summary>
        public SettingsPresenter SettingsPresenter
        {
            get
            {
                return m_SettingsPresenter;
            }
            set
            {
                m_SettingsPresenter = value;
            }
        }

        /// <summary>
        /// Gets and Sets the UnitType.
        /// </summary>
        public UnitType UnitType
        {
            get
            {
                return m_UnitType;
            }
            set
            {
                m_UnitType = value;
            }
        }

        /// <summary>
        ///  Called when the Menu Item is clicked.
        /// </summary>
        /// <param name="sender"> Sender of this method.</param>
        /// <param name="e"> Event arguments.</param>
        private void OnClick(object sender, EventArgs e)
        {
            // Stores the chosen unit through the presenter first, so that the item marked as
            // checked afterwards matches the setting that is now in force.
            SettingsPresenter.UnitType(UnitType);
            CheckCurrentItem();
        }
    }
}
