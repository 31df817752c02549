namespace Cysaren.TreeSize.GUI
{
	// Shows details of an IHierarchicalObject.
	public interface IDetailsView
	{
		/// <summary>
		/// Shows the details of the given object.
		/// </summary>
		void ShowFor(Cysaren.Utils.IHierarchicalObject pHierarchicalObject);
	}
}
