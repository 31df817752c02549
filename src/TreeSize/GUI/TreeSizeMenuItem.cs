using System;
using System.Windows.Forms;


namespace Cysaren.TreeSize.GUI
{
    /// <summary>
    /// Menu item that supports single or multi-check behavior of its children.
    /// </summary>
    public class TreeSizeMenuItem : MenuItem
    {
        private bool m_IsSingleCheckMode;



        /// <summary>
        /// Ctor ...
        /// </summary>
        public TreeSizeMenuItem()
        {
            // Single-check is the default: checking one child unchecks its siblings, like a radio
            // group.
            IsSingleCheckMode = true;
        } // Ctor

        #region Properties
        /// <summary>
        /// Gets or sets whether single or multi-check behavior is desired.
        /// </summary>
        public bool IsSingleCheckMode
        {
            get { return m_IsSingleCheckMode; }
            set { m_IsSingleCheckMode = value; }
        }
        #endregion Properties



        #region Public Methods
        /// <summary>
        /// Forwards this instance to parent which internaly toggles all childs to unchecked (if on single
        /// check mode) and sets this checked. How does the parent now? Overriding dervided class has to
        /// deal with that.
        /// </summary>
        protected void CheckCurrentItem()
        {
            // Unlike CheckCurrent, this throws InvalidOperationException when the parent is not a
            // TreeSizeMenuItem. The click handlers of the derived items therefore depend on having
            // one.
            TreeSizeMenuItem ParentItem = Parent as TreeSizeMenuItem;

            if (ParentItem == null)
            {
                throw new InvalidOperationException();
            }

            ParentItem.CheckChildren(this);
        } // CheckCurrentItem



        /// <summary>
        /// Checks this item via its parent, if the parent is a TreeSizeMenuItem.
        /// </summary>
        public void CheckCurrent()
        {
            // Does nothing when there is no parent or the parent is a plain MenuItem.
            TreeSizeMenuItem ParentItem = Parent as TreeSizeMenuItem;

            if (ParentItem != null)
            {
                ParentItem.CheckChildren(this);
            }
        } // CheckCurrent



        /// <summary>
        /// First unchecks all children of this menu item if configured accordingly. Then checks
        /// the specified item, which shall be a child of this item (recursively).
        /// </summary>
        /// <param name="pItem"></param>
        public void CheckChildren(MenuItem pItem)
        {
            // Only direct children are accepted; passing a grandchild throws ArgumentException.
            if (! MenuItems.Contains(pItem))
            {
                throw new ArgumentException("MenuItem must be a child of this instance.");
            }

            if (IsSingleCheckMode)
            {
                // Unchecking everything before checking pItem leaves exactly one checked child in
                // single-check mode.
                UncheckChildren();
            }

            pItem.Checked = true;
        } // CheckChildren



        /// <summary>
        /// Unchecks all the children of this menu item.
        /// </summary>
        public void UncheckChildren()
        {
            foreach (MenuItem mi in MenuItems)
            {
                mi.Checked = false;
            }
        } // UncheckChildren
        #endregion Public Methods
    } // class
}
