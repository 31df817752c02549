/*
 * Roots a scan at a directory on the local file system and runs scans on background threads. The
 * constructor creates the root folder object, fills it from the directory's name, dates and
 * attributes, and copies cluster size and link handling from GlobalSettings. Scan and ScanItems
 * each start a new SingleThread that runs a HierarchicalTraverser, and Thread keeps only the
 * latest one. CreateHierarchicalObject supplies the folder, file and file-collection objects that
 * the traverser builds.
 */
using System;
using System.IO;
using Cysaren.Utils;
using Cysaren.IO;
using Cysaren.TreeSize.Model;
using System.Threading; 


namespace Cysaren.TreeSize
{
	public class FileSystemRoot : HierarchicalRoot
	{

		/// <summary>
		/// The most recently started scan thread; Scan uses it to abort a running scan before a new
		/// scan of the root.
		/// </summary>
		private ISingleThread m_Thread;
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="pPath">Root directory</param>
		public 	FileSystemRoot(string pPath) : base()
		{
			InitializeHierarchicalObject(pPath);
			SetGlobalSettings();
		}

		public override char PathDelimiter
		{
			get{return Path.DirectorySeparatorChar;}
		}

		private ISingleThread Thread
		{
			get { return m_Thread; }
			set { m_Thread = value; }
		}

		public override void Scan()
		{
			this.Scan(HierarchicalObject);
		}

		public override void Scan(IHierarchicalObject pHierarchicalObject)
		{
			this.Scan<IHierarchicalRoot>(pHierarchicalObject, null, this);
		}

		/// <summary>
		/// While a scan runs, a new scan of the root aborts it and waits before starting over,
		/// whereas a scan request for any other object is dropped.
		/// </summary>
		public override void Scan<T>(IHierarchicalObject pHierarchicalObject, TreeSizeEventHandler<T> pEventHandler, T pReferencedObject)
		{
			if (this.IsCurrentlyTraversing && this.Thread != null)
			{
			    if (pHierarchicalObject.IsRoot())
			    {
				    this.Thread.AbortAndWait();
			    }
				else
				{
					return;
				}
			}
			SingleThread<T> thread = new SingleThread<T>(() => 
			    {
				    HierarchicalTraverser ht = new HierarchicalTraverser();
				    ht.Start(pHierarchicalObject);
			    }, pReferencedObject);
			Thread = thread;
			if (pEventHandler != null)
			{
				thread.ThreadFinished += pEventHandler;
			}
			Thread.Start();
		}

		/// <summary>
		/// Re-reads only the files of a collection's parent folder. The request is ignored for a
		/// collection without a parent and while a traversal runs, so it does not start during a
		/// scan.
		/// </summary>
		public override void ScanItems<T>(IHierarchicalObject pItemCollection, TreeSizeEventHandler<T> pEventHandler, T pReferencedObject)
		{
			if (pItemCollection.Parent == null || this.IsCurrentlyTraversing) 
			{ 
				return;
			}

			SingleThread<T> thread = new SingleThread<T>(() => 
			    {
                HierarchicalTraverser ht = new HierarchicalTraverser();
				ht.GetItemCollection(pItemCollection, (IHierarchicalEnumerator)pItemCollection.Parent.GetEnumerator());
			}, pReferencedObject);
			Thread = thread;
			if (pEventHandler != null)
			{
				thread.ThreadFinished += pEventHandler;
			}
			Thread.Start();
		}

		#region Private methods 
		
		/// <summary>
		/// Unknown types throw ArgumentException.
		/// </summary>
		public override IHierarchicalObject CreateHierarchicalObject(HierarchicalObjectType pType)
		{
			switch (pType)
			{
				case HierarchicalObjectType.Folder : return new FolderData(this);
				case HierarchicalObjectType.Item :  return new SingleFileData(this);
				case HierarchicalObjectType.ItemCollection:  return new FileCollectionData(this);
				default : throw new ArgumentException();
			}
		}

		/// <summary>
		/// The directory is read once, so the full path, name, dates and attributes reflect the
		/// moment of construction; the attribute bits are cast straight across.
		/// </summary>
		private void InitializeHierarchicalObject(string pPath)
		{
			HierarchicalObject = CreateHierarchicalObject(HierarchicalObjectType.Folder);
			new GTreeNode<IHierarchicalObject>(HierarchicalObject); 
			DirectoryInfo directory = new DirectoryInfo(pPath);
			this.FullPath = directory.FullName;
			HierarchicalObject.BeginUpdate(false);
			HierarchicalObject.DisplayName = directory.Name;
			HierarchicalObject.LastAccessDate = directory.LastAccessTime;
			HierarchicalObject.LastChangeDate = directory.LastWriteTime;
			HierarchicalObject.CreationDate = directory.CreationTime;
			HierarchicalObject.Attributes = (TreeSizeFileAttributes)directory.Attributes;
		
			HierarchicalObject.EndUpdate(false);
		}
		

		/// <summary>
		/// The settings are copied here at construction, not read live from GlobalSettings.
		/// </summary>
		private void SetGlobalSettings()
		{
			this.ClusterSize = GlobalSettings.ClusterSize;
			this.FollowLinks = GlobalSettings.FollowLinks;
		}

		#endregion // Private methods
	}
}
