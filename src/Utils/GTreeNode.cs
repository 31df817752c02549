using System;
using System.Collections.Generic;

namespace Cysaren.Utils
{
    // Base class for a generic tree node. A node is associated with one
    // object (represented by type T) and can have n childs.
    // This node is part of a linked list and has a reference to its
    // parent node.
    // The class is used by GTreeNodeCollection which manages a collection
    // of child nodes.
    public class GTreeNode<T>
    {
        private T m_ReferencedObject = default (T);
        private GTreeNode<T> m_Parent = null;
        private GTreeNodeCollection<T> m_Nodes = null;

        // Constructs a node without a parent (a root node)
        public GTreeNode(T pReferencedObject)
        {
            this.ReferencedObject = pReferencedObject;
            // The child collection is created after the referenced object is set, so it is never
            // null on a constructed node.
            this.m_Nodes = new GTreeNodeCollection<T>(this);
        }

        // Constructs a node with a parent
        public GTreeNode(GTreeNode<T> pParentNode, T pReferencedObject)
            : this(pReferencedObject)
        {
            // Parent is set after the base constructor has built the child collection, so the
            // parent can add this node at once.
            this.Parent = pParentNode;
        }

        // Returns or defines the parent of the node. The setter tells the node
        // collection to add/remove the new/old node.
        public GTreeNode<T> Parent
        {
            get
            {
                return this.m_Parent;
            }

            set
            {
                // Returning early on the same parent keeps the node from being removed and
                // re-added, which would move it to the end of the sibling list.
                if (value == this.m_Parent)
                    return;

                // The Contains checks keep the node from being listed twice in a collection and
                // allow the collection to set Parent back without repeating work.
                if ((this.m_Parent != null) && (this.m_Parent.Nodes.Contains(this)))
                {
                    this.m_Parent.Nodes.Remove(this);
                }

                if ((value != null) && (!value.Nodes.Contains(this)))
                {
                    value.Nodes.Add(this);
                }

                // The field is written only after both collections are updated, so a node is never
                // listed under two parents once the setter returns.
                this.m_Parent = value;
            }
        }

        // Returns or defines the referenced objects - the node is associated with.
        // If this object implements the IKnowsGTreeNode interface the setter sends
        // itself to its referenced object.
        public T ReferencedObject
        {
            get
            {
                return this.m_ReferencedObject;
            }

            set
            {
                this.m_ReferencedObject = value;

                // Inform the object which node references it (if the object is capable to receive this information).
                IKnowsGTreeNode<T> lNodeReceiver = value as IKnowsGTreeNode<T>;
                if (lNodeReceiver != null)
                {
                    lNodeReceiver.Node = this;
                }
            }
        }

        // Returns the collection of child nodes
        public GTreeNodeCollection<T> Nodes
        {
            get { return this.m_Nodes; }
        }

        // Returns the depth of a node (calculates recursively)
        public int Depth
        {
            get
            {
                // A root has depth 0; for example, a grandchild of a root gives (0 + 1) + 1 = 2.
                // The cost grows with the depth because each call walks up to the root.
                return ((this.Parent == null ? -1 : this.Parent.Depth) + 1);
            }
        }

        public override string ToString()
        {
            // This throws when ReferencedObject is null.
            return this.ReferencedObject.ToString() + " Node";
        }

        // Returns a list of the referenced objects of the child nodes
        public List<T> GetChildReferencedObjectsAsList()
        {
            List<T> result = new List<T>();
            foreach (Cysaren.Utils.GTreeNode<T> Node in Nodes)
            {
                result.Add(Node.ReferencedObject);
            }

            return result;
        }
    }
}
