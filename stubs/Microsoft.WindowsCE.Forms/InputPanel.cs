// Stand-in for the InputPanel of the device library Microsoft.WindowsCE.Forms: the soft keyboard
// (SIP) of a Windows Mobile device. There is no soft keyboard here; the panel only keeps its state,
// raises EnabledChanged when that state changes and reports the rectangle a device panel takes.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
    /// <summary>
    /// The soft input panel: a component whose Enabled shows or hides it.
    /// </summary>
    public class InputPanel : Component
    {
        #region Fields
        /// <summary>
        /// Height in pixels of the panel of a QVGA device.
        /// </summary>
        private const int cPanelHeight = 80;

        private bool m_Enabled;
        #endregion

        #region Events
        /// <summary>
        /// Raised when Enabled changes.
        /// </summary>
        public event EventHandler EnabledChanged;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets whether the panel is shown.
        /// </summary>
        public bool Enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (EnabledChanged != null)
                {
                    EnabledChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the panel's rectangle: the bottom of the screen, its full width.
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                Rectangle lScreen = Screen.PrimaryScreen.Bounds;
                return new Rectangle(lScreen.Left, lScreen.Bottom - cPanelHeight, lScreen.Width, cPanelHeight);
            }
        }
        #endregion
    }
}
