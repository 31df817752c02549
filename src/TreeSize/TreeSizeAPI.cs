/*
 * Generic event handler signature; IHierarchicalObject raises InstanceChanged with T set to
 * ChangedCause.
 */
using System;

namespace Cysaren.TreeSize
{
    public delegate void TreeSizeEventHandler<T>(object sender, EventArgs<T> e);
}
