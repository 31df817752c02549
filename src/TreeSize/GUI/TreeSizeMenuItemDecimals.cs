/*
 * Menu entry for one number of decimal places: a click passes Decimals (0 unless set) to the
 * SettingsPresenter and then calls CheckCurrentItem.
 */
using System;
using Cysaren.Utils;


namespace Cysaren.TreeSize.GUI
{

    public class TreeSizeMenuItemDecimals : TreeSizeMenuItem
    {
        private int m_Decimals;
        private SettingsPresenter m_SettingsPresenter;


        public TreeSizeMenuItemDecimals() : base()
        {
            this.Decimals = 0;

            this.Click += OnClick;
        }


        public SettingsPresenter SettingsPresenter
        {
            get { return this.m_SettingsPresenter; }
            set { this.m_SettingsPresenter = value; }
        }

        public int Decimals
        {
            get { return this.m_Decimals; }
            set { this.m_Decimals = value; }
        }



        private void OnClick(object sender, EventArgs e)
        {
            // SettingsPresenter must be assigned before the first click. The presenter is updated
            // before the check mark moves.
            this.SettingsPresenter.Decimals(this.Decimals);
            this.CheckCurrentItem();
        }

    }
}
