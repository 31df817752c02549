/*
 * Contract for a GUI tree node bound to an IHierarchicalObject, with a children flag, next-level
 * expansion and text refresh.
 */
using Cysaren.TreeSize;
using Cysaren.Utils;

namespace Cysaren.TreeSize.GUI
{
    public interface ITreeSizeTreeNode
    {
        bool HasChildren { get; set; }
        void ProcessNextLevel();
        IHierarchicalObject ReferencedObject { get; set; }
        void RefreshNodeText();
    }
}
