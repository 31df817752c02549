namespace Cysaren.TreeSize.GUI
{
    // An item for an IHierarchicalView.
    public interface ITreeSizeListViewItem
    {
        /// <summary>
        /// The hierarchical object this item shows.
        /// </summary>
        Cysaren.Utils.IHierarchicalObject ReferencedObject { get; set; }
    }
}
