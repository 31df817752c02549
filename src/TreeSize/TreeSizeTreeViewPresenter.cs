/*
 * Presents the directory tree through an ITreeSizeView. For each path it creates a FileSystemRoot,
 * adds it to the view's tree and starts its scan, with a callback that refreshes node names when
 * the scan completes. A flag makes the initial scan from the settings path run once, and
 * RefreshAllRoots rebuilds every root from the paths of the roots currently shown.
 */
namespace Cysaren.TreeSize
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Cysaren.TreeSize.GUI;
    using Cysaren.Utils;

    /// <summary>
    ///  Presenter for the tree view.
    /// </summary>
    public class TreeSizeTreeViewPresenter
    {
        // ------------------------------------------------------------------------------ -+- ------------------------
        #region Fields and Properties
        private ITreeSizeView m_View;
        
        /// <summary>
        /// Set after the first InitializeFirstScan call and never reset, so later calls do nothing.
        /// </summary>
        private bool m_IsScanned;

        public TreeSizeTreeViewPresenter(ITreeSizeView pView)
        {
            View = pView;
        }

        private ITreeSizeView View
        {
            get { return this.m_View; }
            set { this.m_View = value; }
        }

        private bool IsScanned
        {
            get { return m_IsScanned; }
            set { m_IsScanned = value; }
        }
		#endregion

        // ------------------------------------------------------------------------------ -+- ------------------------
        #region Functions
        public void AfterSelect()
        {
            TreeSizeTreeNode tSelectedNode = View.TreeView.SelectedNode as TreeSizeTreeNode;
        }

        public void RefreshAllRoots()
        {
            // Every current root path is collected before any scan starts. ScanRootNodes adds a
            // fresh root per path, so the existing roots are removed first.
            List<string> tRootPaths = GetRootPaths(View.TreeView.Nodes);
            View.TreeView.Nodes.Clear();
            ScanRootNodes(tRootPaths);
        }

        public void InitializeFirstScan(string pPath)
        {
            // Initial Scan of the root path found in the Settings
            if (! IsScanned)
            {
                List<string> tPaths = new List<string>();
                tPaths.Add(pPath);
                ScanRootNodes(tPaths);
                IsScanned = true;
            }
        }

        /// <summary>
        /// Shows the selected entry on the details page when the tree is left.
        /// </summary>
        public void LostFocus()
        {
            // With no selection, or a selected node that is not a TreeSizeTreeNode, nothing is
            // shown.
            TreeSizeTreeNode tSelectedNode = View.TreeView.SelectedNode as TreeSizeTreeNode;
            if (tSelectedNode != null)
            {
                View.DetailsView.ShowFor(tSelectedNode.ReferencedObject);
            }
        }

        public void KeyDown(Keys pKey)
        {
            // Enter expands or collapses the selected node; other keys and an empty selection are
            // ignored.
            if (pKey == Keys.Enter && View.TreeView.SelectedNode != null)
            {
                View.TreeView.SelectedNode.Toggle();
            }
        }

        // ------ Private helper functions ------

        private static List<string> GetRootPaths(TreeNodeCollection pNodes)
        {
            List<string> tPaths = new List<string>();
            // foreach casts each top-level node to TreeSizeTreeNode, so a node of any other type
            // throws InvalidCastException.
            foreach (TreeSizeTreeNode node in pNodes)
            {
                tPaths.Add(node.ReferencedObject.Root.FullPath);
            }
            return tPaths;
        }

        private void ScanRootNodes(List<string> pPaths)
        {
            foreach (string tPath in pPaths)
            {
				IHierarchicalRoot tRoot = new FileSystemRoot(tPath);
				// The root is added to the tree before Scan is called, with OnRootCompleted as the
				// callback and the root itself as the state argument.
				View.TreeView.AddRoot(tRoot);
				tRoot.Scan<IHierarchicalRoot>(tRoot.HierarchicalObject, new TreeSizeEventHandler<IHierarchicalRoot>(OnRootCompleted), tRoot);
			}
        }


		private void OnRootCompleted(object pSource, EventArgs<IHierarchicalRoot> e)
		{
			// Ignores which root finished and refreshes the names of all nodes in the tree.
			View.TreeView.RefreshNodeNames();
		}
		#endregion
	}
}
