namespace Cysaren.Utils
{
    // Used for binding a tree node to any associated object.
    public interface IKnowsGTreeNode<T>
    {
        /// <summary>
        /// The tree node that holds this object; GTreeNode sets it when the object is assigned.
        /// </summary>
        GTreeNode<T> Node { get; set; }
    }
}
