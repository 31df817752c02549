/*
 * Gives access to the details view and the concrete tree view, and lets the window be closed.
 */
using System.Windows.Forms;

namespace Cysaren.TreeSize
{
    public interface ITreeSizeView
    {
	#region Properties
	IDetailsView DetailsView
	{
	    get;
	}
	TreeSizeTreeView TreeView
	{
	    get;
	}
	#endregion
	#region Methods
	void Close();
	#endregion
    }
}
