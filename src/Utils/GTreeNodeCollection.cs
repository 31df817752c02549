/*
 * Child list of a generic tree node. It points each added node's Parent at the owning node and
 * keeps a node from being listed twice.
 */
using System;
using System.Collections.Generic;


namespace Cysaren.Utils
{
    public class GTreeNodeCollection<T> : List<GTreeNode<T>>
    {
        private GTreeNode<T> m_Parent;


        public GTreeNodeCollection(GTreeNode<T> pParent)
        {
            m_Parent = pParent;
        }



        public GTreeNode<T> Add(T pObject)
        {
            return Add(new GTreeNode<T>(pObject));
        }



        public GTreeNode<T> Add(GTreeNode<T> pNode)
        {
            // A node already listed here is not listed a second time.
            if (!Contains(pNode))
            {
                base.Add(pNode);
            }
            // This runs even for a node already present, so Parent is the owner after every Add.
            pNode.Parent = m_Parent;
            return pNode;
        }



        public bool Remove(GTreeNode<T> pNode)
        {
            if (pNode != null)
            {
                for (int i = 0; i < Count; ++i)
                {
                    // Equals decides the match. Only the first match is removed, and a null node
                    // returns false.
                    if (this[i].Equals(pNode))
                    {
                        RemoveAt(i);
                        return true;
                    }
                }
            }

            return false;
        }
    } // GTreeNodeCollection
}
