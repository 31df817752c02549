using System;
using System.Windows.Forms;


namespace Cysaren.TreeSize.GUI
{
    /// <summary>
    /// These methods cannot be merged into the xP implementation, since WinMo code will not compile.
    /// </summary>
    public class WMSpecificPresenter
    {
        private IWMForm m_Form;
        private Control m_ParentControl; // Control that we use to control (ha!) the resizing        
        


        public WMSpecificPresenter(IWMForm pForm, Control pParentControl)
        {
            m_Form          = pForm;
            m_ParentControl = pParentControl;
            m_Form.InputPanel.EnabledChanged += OnSIPEnabledChanged;
        }



        private void OnSIPEnabledChanged(object sender, EventArgs e)
        {
            // Layout is suspended while the height changes, so the form lays out only once.
            m_Form.SuspendLayout();

            if (m_Form.InputPanel.Enabled)
            {
                // The control shrinks by the input panel's height when the panel shows and grows
                // by the same amount when it hides. The two steps must stay paired or the height
                // drifts.
                m_ParentControl.Height -= m_Form.InputPanel.Bounds.Height;
            }
            else
            {
                m_ParentControl.Height += m_Form.InputPanel.Bounds.Height;
            }

            m_Form.ResumeLayout();
        } // OnSIPEnabledChanged
    }
}
