/*
 * Selects which value of an IHierarchicalObject to read, format or compare; GetPlainSizeValue,
 * GetFormattedString and CompareTo take it, and None (0) is its default.
 */
namespace Cysaren.TreeSize
{
    public enum ViewType
    {
        None = 0,
        Name = 1,
        FullPath = 2,
        Size = 3,
        Allocated = 4,
        Wasted = 5,
        Files = 6,
        Folders = 7,
        LastAccessDate = 8,
        LastChangeDate = 9,
        CreationDate = 10,
        Attributes = 11,
        Filetype = 12,
        DirectoryLevel = 13,
        Owner = 14,
        PathWithoutName = 15,
        AverageFileSize = 16,
        Error = 17,
        Percent = 18
    }
}
