/*
 * Declares the view that shows the details of a single hierarchical object.
 */
using System.Windows.Forms;
using System.Media;

using Cysaren.TreeSize.Model;
using Cysaren.Utils;
using Cysaren.TreeSize;


namespace Cysaren.TreeSize.GUI
{
	public interface IDetailsView 
	{
		void ShowFor(IHierarchicalObject pHierarchicalObject);
	}
}
