using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace Cysaren.TreeSize
{
    /// <summary>
    /// Contains code to presents the details view
    /// </summary>
    public class DetailsPresenter
    {
        private ITreeSizeView m_View;

        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="pView">The underlying tree size view.</param>
        public DetailsPresenter(ITreeSizeView pView)
        {
            View = pView;
        }

        private ITreeSizeView View
        {
            get { return m_View; }
            set { m_View = value; }
        }

        /// <summary>
        /// Shows details for the selceted node
        /// </summary>
        /// <param name="pTabControl">The <see cref="TabControl"/> to work on.</param>
        public void ShowDetails(TabControl pTabControl)
        {
            // A null tab control is ignored.
            if(pTabControl != null)
            {
                // SelectedIndex must point to an existing page; -1 throws.
                TabPage tabPage = pTabControl.TabPages[pTabControl.SelectedIndex];

                Control.ControlCollection controls = tabPage.Controls;

                // The details are refreshed only while the details view sits on the selected tab.
                if (controls.Contains((Control)View.DetailsView))
                {
                    // The cast throws unless the selected node is a TreeSizeTreeNode.
                    TreeSizeTreeNode node = (TreeSizeTreeNode)View.TreeView.SelectedNode;
                    if (node != null)
                    {
                        View.DetailsView.ShowFor(node.ReferencedObject);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the browser with the vendor's homepage
        /// </summary>
        public static void OpenCysarenUrl()
        {
            // Opens the address with the handler registered for its scheme.
            Process.Start("http://www.vendor.example", "");
        }

        /// <summary>
        /// Sends an e-mail to the support
        /// </summary>
        public static void SendMailtoCysaren()
        {
            Process.Start("mailto:support@vendor.example", "");
        }
    }
}
