namespace Cysaren.TreeSize.GUI
{
	// Main view for the Treesize application.
	public interface ITreeSizeView
	{
		/// <summary>
		/// Gives access to the three sub-views and a way to close the main view.
		/// </summary>
		IDetailsView DetailsView { get; }

	    TreeSizeTreeView TreeView { get; }

	    TopXXXListView TopXXXListView { get; }

	    void Close();
	}
}
