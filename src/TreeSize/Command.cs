namespace Cysaren.TreeSize
{
    // Represents all commands that can be taken with an IHierarchicalObject.
    public enum Command
    {
        /// <summary>
        /// Each item can add its own subset of these commands to a command list.
        /// </summary>
        Delete,
        Refresh,
        OpenFileManager
    }
}
