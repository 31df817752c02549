namespace Cysaren.TreeSize
{
    // Describes the reason of an instance change.
    public enum ChangedCause
    {
        /// <summary>
        /// The numeric values are explicit, so code that compares or stores them depends on them.
        /// </summary>
        None = 0,
        ValueChanged = 1,
        Deleted = 2,
        Error = 3
    }
}
