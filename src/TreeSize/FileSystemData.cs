/*
 * Represents a folder, file or item-collection node in a scanned file-system tree and gives it
 * Delete and Refresh commands. Children are created with their parent's root, so every node shares
 * one IHierarchicalRoot, which runs scans and reports whether traversal is under way.
 * QueryCommandList decides which commands a node offers, and ExecuteCommand routes them to a
 * reload or a delete from disk. GetEnumerator lists a directory's contents only for folders.
 */
#region Using directives

using System;
using System.IO;

using Cysaren.IO;

using Cysaren.TreeSize.Properties;

#endregion

namespace Cysaren.TreeSize
{
	#region FileSystemData
	public class FileSystemData : HierarchicalObjectData
	{
		#region Construction

		public FileSystemData(HierarchicalObjectType pType, IHierarchicalRoot pRoot) :
			base(pType, pRoot)
		{}

		public FileSystemData(HierarchicalObjectType pType, IHierarchicalEnumerator pEnumerator, IHierarchicalRoot pRoot) :
			base(pType, pEnumerator, pRoot)
		{}

		public FileSystemData(IHierarchicalEnumerator pEnumerator, IHierarchicalRoot pRoot, string pErrorMessage) :
			base(pEnumerator, pRoot, pErrorMessage)
		{}

		#endregion
		
		#region Methods

		public override IHierarchicalObject CreateChild(HierarchicalObjectType pType, IHierarchicalEnumerator pEnumerator)
		{
			// The child gets this node's root rather than a new one, so any rescan started from it
			// runs through the same root.
			HierarchicalObjectData lChild = new FileSystemData(pType, pEnumerator, this.Root);
			this.AddChild(lChild, false);
			return lChild;
		}

		public override IHierarchicalObject CreateChild(IHierarchicalEnumerator pEnumerator, string pErrorMessage)
		{
			HierarchicalObjectData lChild = new FileSystemData(pEnumerator, this.Root, pErrorMessage);
			this.AddChild(lChild, false);
			return lChild;
		}	

		#endregion

		#region ICommandHandler implementation

		public override void QueryCommandList(ICommandList pCommandList)
		{
			this.QueryCommandList(pCommandList, this);
		}
		
		public override void QueryCommandList(ICommandList pCommandList, ICommandHandler pHandler)
		{
			// Undefined nodes get no commands. Delete is offered only for folders below the root.
			// Refresh is always offered on the root, but other nodes offer it only while the root
			// is not traversing.
			if(this.ObjectType != HierarchicalObjectType.Undefined)
			{
				if(this.IsRoot() == false && this.ObjectType == HierarchicalObjectType.Folder)
					pCommandList.AddCommand(Resources.Command_Delete, Command.Delete, pHandler);
					
				if(this.Root.IsCurrentlyTraversing == false || this.IsRoot())
					pCommandList.AddCommand(Resources.Command_Refresh, Command.Refresh, pHandler);
			}
		}
		
		#endregion
		
		public override void ExecuteCommand(Command pCommand)
		{
			// The null handler is passed on to Reload or DeleteFromSystem, and any command other
			// than Delete or Refresh does nothing.
			this.ExecuteCommand(pCommand, null);
		}
		
		public override void ExecuteCommand(Command pCommand, TreeSizeEventHandler<Command> pEventHandler)
		{
			switch(pCommand)
			{
				case Command.Delete:
					this.DeleteFromSystem(pEventHandler);
					break;
				case Command.Refresh:
					this.Reload(pEventHandler);
					break;
			}
		}
		
		/// <summary>
		/// Any type other than Folder or Item goes to ReloadItemCollection, which throws unless the
		/// node is an ItemCollection, so an Undefined node cannot be refreshed.
		/// </summary>
		private void Reload(TreeSizeEventHandler<Command> pEventHandler)
		{
			// A single file is refreshed with the level that holds it.
			if(this.ObjectType == HierarchicalObjectType.Folder)
				this.ReloadFolder(pEventHandler);
			else if(this.ObjectType == HierarchicalObjectType.Item)
				this.Parent.ExecuteCommand(Command.Refresh, pEventHandler);
			else
				this.ReloadItemCollection(pEventHandler);
		}
		
		private void ReloadItemCollection(TreeSizeEventHandler<Command> pEventHandler)
		{
			if(this.ObjectType != HierarchicalObjectType.ItemCollection)
				throw new InvalidOperationException("It is not possible in the current state.");
			
			this.Root.ScanItems(this, pEventHandler, Command.Refresh);
		}
		
		private void ReloadFolder(TreeSizeEventHandler<Command> pEventHandler)
		{
			if(this.ObjectType != HierarchicalObjectType.Folder)
				throw new InvalidOperationException("It is not possible in the current state.");
			
			// A folder that has disappeared from disk since the scan is dropped from the tree
			// instead of being rescanned.
			if(Directory.Exists(this.FullPath) == false)
			{
				this.RemoveFromStructure();
				return;
			}
			
			// The parent loses this folder's old size, and the folder's children and size are
			// cleared before the rescan, so the new totals are not added on top of the stale ones.
			if(this.Parent != null)
				this.Parent.Substract(this, true);
				
			this.Node.Nodes.Clear();
			this.Size.Reset();
			
			this.RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
			
			this.Root.Scan(this, pEventHandler, Command.Refresh);
		}
		
		private void DeleteFromSystem(TreeSizeEventHandler<Command> pEventHandler)
		{
			if(this.ObjectType == HierarchicalObjectType.ItemCollection || this.IsRoot())
				throw new InvalidOperationException("It is not possible in the current state.");
			
			// The node leaves the tree only when the delete from disk reports success.
			if(this.DeleteCurrentFromSystem())
				this.RemoveFromStructure();
		}
		
		private bool DeleteCurrentFromSystem()
		{
			bool lDeleted = false;
			
			try
			{
				if(this.ObjectType == HierarchicalObjectType.Folder)
				{
					if(Directory.Exists(this.FullPath))
					{
						DirectoryInfo lInfo = new DirectoryInfo(this.FullPath);
						lInfo.Delete(true);
					}
				}
				else if(this.ObjectType == HierarchicalObjectType.Item)
				{
					if(File.Exists(this.FullPath))
					{
						FileInfo lInfo = new FileInfo(this.FullPath);
						lInfo.Delete();
					}
				}
				// A path that no longer exists still counts as deleted, so its stale node is
				// removed. Any exception instead keeps the node and records an error on it.
				lDeleted = true;
			}
			catch(Exception)
			{
				this.ErrorMessage = "Problems with deleting " + this.FullPath;
				this.RaiseInstanceChangedEvent(ChangedCause.Error);
			}
			
			return lDeleted;
		}

		public override System.Collections.IEnumerator GetEnumerator()
		{
			System.Collections.IEnumerator lEnumerator = null;

			// Non-folders return null and have nothing to enumerate.
			if(this.ObjectType == HierarchicalObjectType.Folder)
				lEnumerator = new FileSystemEnumerator(this.FullPath, this.Root.FollowLinks);

			return lEnumerator;
		}
	}
	#endregion
}
