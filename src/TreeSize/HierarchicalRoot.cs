/*
 * Holds the state shared by one scan tree: the root object, the link and cluster settings, the
 * full path and the top file list. Scanning and object creation are left to subclasses.
 * IsCurrentlyTraversing is not stored here but forwarded to the root object, so it reads false and
 * ignores writes while no root object is set.
 */
using Cysaren.Utils;
using Cysaren.TreeSize.Model;

namespace Cysaren.TreeSize
{
	public abstract class HierarchicalRoot : IHierarchicalRoot, ITraverserState
	{
		#region Private Variables

		private IHierarchicalObject m_HierarchicalObject;
		private bool m_FollowLinks;
		private int m_ClusterSize;
		private string m_FullPath;
		private ISortedList m_TopXXXFileList;

		#endregion

		#region Public properties
		
		public IHierarchicalObject HierarchicalObject
		{
			get { return m_HierarchicalObject; }
			set { m_HierarchicalObject = value; }
		}

		public bool FollowLinks
		{
			get { return m_FollowLinks; }
			set { m_FollowLinks = value; }
		}

		public int ClusterSize
		{
			get { return m_ClusterSize; }
			set { m_ClusterSize = value; }
		}

		public string FullPath
		{
			get { return m_FullPath; }
			set { m_FullPath = value; }
		}

		public bool IsCurrentlyTraversing
		{
			get 
			{
				if (HierarchicalObject == null)
				{
				    return false;
				}
				else
				{
				    return HierarchicalObject.IsCurrentlyTraversing;
				}
			}
			set 
			{
				if (HierarchicalObject != null)
				{
					HierarchicalObject.IsCurrentlyTraversing = value;
				}
			}
		}

		public ISortedList TopXXXFileList
		{
			get 
			{
				if (m_TopXXXFileList == null)
				{
					// Created on first read, so callers get a list even before any scan; the
					// setter lets a scan of the root replace it.
					m_TopXXXFileList = new TopXXXFileList(this, 100);
				}
				return m_TopXXXFileList; 
			}
			set { m_TopXXXFileList = value; }
		}


		public abstract char PathDelimiter { get;}

		#endregion

		#region Life cycle

		protected HierarchicalRoot()
		{

		}

		#endregion

		public abstract void Scan();
		public abstract void Scan(IHierarchicalObject pHierarchicalObject);
		public abstract void Scan<T>(IHierarchicalObject pHierarchicalObject, TreeSizeEventHandler<T> pEventHandler, T pReferencedObject);
		public abstract void ScanItems<T>(IHierarchicalObject pItemCollection, TreeSizeEventHandler<T> pEventHandler, T pReferencedObject);
		public abstract IHierarchicalObject CreateHierarchicalObject(HierarchicalObjectType pType);
	}
}
