/*
 * A unit-type menu entry: when clicked, it passes its own UnitType to the assigned
 * SettingsPresenter and then calls the inherited CheckCurrentItem.
 */
namespace Cysaren.TreeSize
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Menu item to select Unit Type.
    /// </summary>
    public class TreeSizeMenuItemUnitType : TreeSizeMenuItem
    {
        // ------------------------------------------------------------------------------ -+- ------------------------
        #region Fields and Properties
        private UnitType m_UnitType;

        /// <summary>
        /// Must be assigned before the first click, since OnClick calls it without a null check;
        /// MainForm assigns it in InitializeMenuSettings.
        /// </summary>
        private SettingsPresenter m_SettingsPresenter = null;

        public TreeSizeMenuItemUnitType()
        {
            // Event for setting the unit type
            this.Click += new EventHandler(OnClick);
        }

        public SettingsPresenter SettingsPresenter
        {
            get { return this.m_SettingsPresenter; }
            set { this.m_SettingsPresenter = value; }
        }

        public UnitType UnitType
        {
            get { return this.m_UnitType; }
            set { this.m_UnitType = value; }
        }
        #endregion

        // ------------------------------------------------------------------------------ -+- ------------------------
        #region Functions
        private void OnClick(object sender, EventArgs e)
        {
            // Applies the setting first and only then updates the checkmark, so the check follows
            // the value just sent.
            this.SettingsPresenter.UnitType(this.UnitType);
            CheckCurrentItem();
        }

        #endregion

    }
}
