using Cysaren.TreeSize.GUI;
using Cysaren.Utils;

namespace Cysaren.TreeSize.GUI
{
    /// Represents the <see cref="System.Windows.Forms.ContextMenu" /> management class.
    public class MenuPresenter
    {
        #region Construction

        /// Creates a new <see cref="MenuPresenter" /> instance.
        public MenuPresenter()
        {
        }
        #endregion Construction

        #region Public Methods

        /// Initializes a <see cref="System.Windows.Forms.ContextMenu"/> instance so that the 
        /// corresponding <see cref="System.Windows.Forms.MenuItem"/> instances are enabled according to the current state of the current <see cref="HierarchicalObjectData"/> instance.
        /// <param name="sender">The popup event sender.</param>
        public static void ContextMenuPopup(object sender)
        {
            // The menu is rebuilt from scratch on every popup, so its entries always match the
            // handler selected at that moment.
            TreeSizeContextMenu contextMenu = sender as TreeSizeContextMenu;
            if (contextMenu != null)
            {
                contextMenu.MenuItems.Clear();
                IHierarchicalObjectView view = contextMenu.SourceControl as IHierarchicalObjectView;
                // Without a selected handler the menu stays empty.
                if (view != null && view.SelectedCommandHandler != null)
                {
                    view.SelectedCommandHandler.QueryCommandList(contextMenu);
                }
            }
        }
        #endregion Public Methods
    }
}
