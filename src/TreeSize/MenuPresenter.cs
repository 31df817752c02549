namespace Cysaren.TreeSize
{
    /// <summary>
    /// Generic base class for all menu presenters.
    /// </summary>
    public class MenuPresenter
    {
        /// <summary>
        /// This function is raised whenever a ContextMenu is popping up.
        /// </summary>
        /// <param name="sender">The context menu which is popping up.</param>
        public static void ContextMenuPopup(object sender)
        {
            TreeSizeContextMenu contextMenu = sender as TreeSizeContextMenu;

            if (contextMenu != null)
            {
                // Items are rebuilt on every popup, so the menu always matches the current
                // selection.
                contextMenu.MenuItems.Clear();

                //query all items for this item
                IHierarchicalObjectView view = contextMenu.SourceControl as IHierarchicalObjectView;

                // Without a view or a command handler the menu stays empty.
                if (view != null &&
                    view.SelectedCommandHandler != null)
                {
                    //GetView context menu items
                    view.SelectedCommandHandler.QueryCommandList(contextMenu);
                }
            }
        }
    }
}
