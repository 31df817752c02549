/*
 * Fixed image positions, where each folder or collection icon's WithGlass variant sits at the next
 * index, e.g. OpenFolder 2 and OpenFolderWithGlass 3.
 */
namespace Cysaren.TreeSize
{
    public enum ImageListIndex
    {
        ClosedFolder = 0,
        ClosedFolderWithGlass = 1,
        OpenFolder = 2,
        OpenFolderWithGlass = 3,
        ItemCollection = 4,
        ItemCollectionWithGlass = 5,
        Error = 6,
        Empty = 7
    }
}
