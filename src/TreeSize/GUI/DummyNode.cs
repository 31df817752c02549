using System.Windows.Forms;

namespace Cysaren.TreeSize.GUI
{
    /// A <see cref="TreeNode" /> implementation that is used to indicate that a majority of existing child nodes
    /// are not loaded into the memory in order to accelerate the nodes' initialization.
    /// When the child nodes are requested <see cref="TreeSizeTreeNode.ProcessNextLevel()" /> method is called to load the child nodes.
    /// The <see cref="DummyNode" /> instance is only used to indicate that a <see cref="TreeSizeTreeNode" /> instance contains child nodes.
    public class DummyNode : TreeNode
    {
        /// Creates a new <see cref="DummyNode" /> instance.
        public DummyNode()
            : base()
        {
        }
    }
}
