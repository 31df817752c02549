/*
 * Object kinds passed to CreateChild and CreateHierarchicalObject: folder, item, or item
 * collection.
 */
namespace Cysaren.TreeSize
{
	public enum HierarchicalObjectType
	{
		Folder,
		Item,
		ItemCollection
	}
}
