using System;
using System.Windows.Forms;
using Cysaren.TreeSize;
using Cysaren.TreeSize.GUI;
using Cysaren.TreeSize.Properties;


namespace Cysaren.TreeSize.GUI
{
    /// <summary>
    /// Presenter responsible for handling the details section of the program.
    /// </summary>
    public class DetailsPresenter
    {
        private ITreeSizeView m_View;



        /// <summary>
        /// Ctor.
        /// </summary>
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
        /// If details view is visible (i.e. the view with the tab component which is passed as argument is the
        /// the one containing the details) view details of currently selected ReferencedObject of ITreeSizeTreeNode in view.
        /// </summary>
        public void ShowDetails(TabControl pTabControl)
        {
            if (pTabControl != null)
            {
                // Expects a tab to be selected.
                TabPage              TabContainingDetails = pTabControl.TabPages[pTabControl.SelectedIndex];
                Control.ControlCollection CurrentControls = TabContainingDetails.Controls;

                // Details are loaded only when the details view is on the selected tab, so a
                // hidden details tab costs no work.
                if (CurrentControls.Contains((Control) View.DetailsView))
                {
                    // The cast requires the selected node to be a TreeSizeTreeNode.
                    TreeSizeTreeNode Node = (TreeSizeTreeNode) View.TreeView.SelectedNode;
                    
                    if (Node != null)
                    {
                        View.DetailsView.ShowFor(Node.ReferencedObject);
                    }
                }
            }
        }



        /// <summary>
        /// Takes the hyperlink and shows the associated site.
        /// </summary>
        public static void OpenUrl(string pUrl)
        {
            // Hands the URL to the shell with an empty argument string, so it opens in the
            // registered handler.
            System.Diagnostics.Process.Start(pUrl, "");
        }



        /// <summary>
        /// Opens a mail action with the adress of the author.
        /// </summary>
        public static void SendMailtoCysaren()
        {
            // The mailto: prefix makes the shell open the mail client addressed to the resource
            // address.
            System.Diagnostics.Process.Start("mailto:" + Cysaren.TreeSize.Properties.Resources.EmailAddress_TreeSizeMobile, "");
        }
    }
}
