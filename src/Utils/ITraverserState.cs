namespace Cysaren.Utils
{
    // Represents a property for a situation where a long lasting operation
    // has to be done and the object should not be able to be deleted in the same time.
    public interface ITraverserState
    {
        /// <summary>
        /// While this is true, refresh is not offered, so long operations don't overlap.
        /// </summary>
        bool IsCurrentlyTraversing { get; set; }
    }
}
