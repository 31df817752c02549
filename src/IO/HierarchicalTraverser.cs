/*
 * Walks an IHierarchicalEnumerator tree, builds the matching IHierarchicalObject tree and feeds
 * each file into the root's TopXXXFileList as it goes. Start is the entry point for a full scan:
 * it marks the ancestors as traversing and recurses through ReadTree, which gives each folder a
 * fresh item collection for its files and creates child objects for subfolders. It then asks the
 * list to register its items on their parents. GetItemCollection and AddFiles instead re-read the
 * files of a single level through TraverseFilesInOneLevel, which skips subfolders and brackets the
 * work with BeginUpdate and EndUpdate on both the parent and the list.
 */
using System;

using Cysaren.Utils;
using Cysaren.TreeSize;


namespace Cysaren.IO
{	
	public class HierarchicalTraverser 
	{
		/// <summary>
		/// Root of the object being scanned. Start sets it, and ReadTree reads it to create item
		/// collections, so ReadTree depends on Start having run first.
		/// </summary>
		private IHierarchicalRoot m_Root;
		
		IHierarchicalRoot Root
		{
			get { return m_Root; }
			set { m_Root = value; }
		}

		public void GetItemCollection(IHierarchicalObject pItemCollection, IHierarchicalEnumerator pEnumerator)
		{

			GetItemCollectionDoWork(pItemCollection, pEnumerator);
		}

		/// <summary>
		/// For each file of the level, a new child is created under pParent from the enumerator's
		/// current entry and registered in the top list with pParent as its owner.
		/// </summary>
		public void AddFiles(IHierarchicalObject pParent, IHierarchicalEnumerator pEnumerator)
		{
			TraverseFilesInOneLevel(pParent, pEnumerator, delegate{
				pParent.Root.TopXXXFileList.Add(pParent.CreateChild(pEnumerator), pParent);
			});
		}

		/// <summary>
		/// Fills an existing item collection. Each file goes into the collection with true as the
		/// second argument of Add, where ProcessItem passes false, and also into the root's top
		/// list.
		/// </summary>
		private void GetItemCollectionDoWork(IHierarchicalObject pItemCollection, IHierarchicalEnumerator pEnumerator)
		{
			TraverseFilesInOneLevel(pItemCollection, pEnumerator, delegate
			{					
				pItemCollection.Add(pEnumerator, true);
				pItemCollection.Root.TopXXXFileList.Add(pEnumerator, pItemCollection);
			});
		}

		private void TraverseFilesInOneLevel(IHierarchicalObject pParent, IHierarchicalEnumerator pEnumerator, DelegateParameterless pDoWorkDelegate)
		{
			// The root's flag tells whether a traversal is already running. Only the call that
			// raised the flags lowers them again, so a nested call does not end a traversal it did
			// not start.
			bool lStartsTraversal = !pParent.Root.IsCurrentlyTraversing;
			//wichtig: das flag seklektiv zurücksetzen
			if (lStartsTraversal)
			{
				this.SetTraversingPropertyRecursively(pParent, true);
			}
			pParent.BeginUpdate(true);
			pParent.Substract(pParent, true);
			pParent.Root.TopXXXFileList.BeginUpdate();
			// Each entry is handled on its own: a denied or failing file is skipped silently so
			// the rest of the level is still read, and folders are passed over.
			while (pEnumerator.MoveNext())
			{
				try
				{
					if (!pEnumerator.IsFolder())
					{
						pDoWorkDelegate.Invoke();
					}
				}
				catch (UnauthorizedAccessException)
				{
				}
				catch (System.IO.IOException)
				{
				}
			}

			if (lStartsTraversal)
			{
				this.SetTraversingPropertyRecursively(pParent, false);
			}
			pParent.EndUpdate(true);
			pParent.Root.TopXXXFileList.EndUpdate();
		}

		/// <summary>
		/// Walks up through Parent until null, so the whole ancestor chain carries the flag. A null
		/// start is accepted, which lets Start pass the parent of a root.
		/// </summary>
		private void SetTraversingPropertyRecursively(IHierarchicalObject pHierarchicalObject, bool pValue)
		{
			if (pHierarchicalObject == null)
			{
			    return;
			}

			pHierarchicalObject.IsCurrentlyTraversing = pValue;
			if (pHierarchicalObject.Parent != null)
			{
				this.SetTraversingPropertyRecursively(pHierarchicalObject.Parent, pValue);
			}
		}



		public void Start(IHierarchicalObject pHierarchicalObject)
		{

			if (pHierarchicalObject.Root == null)
			{
				throw new ArgumentException("Root is missing.");
			}
			Root = pHierarchicalObject.Root;
			// Only a scan of the root replaces the top list; a scan of a subtree keeps adding to
			// the existing one.
			if (pHierarchicalObject.IsRoot())
			{
				Root.TopXXXFileList = new Cysaren.TreeSize.Model.TopXXXFileList(Root, 100);
			}

			// Ancestors are flagged here and the scanned object itself in ReadTree, so every
			// object from it up to the root reports a traversal in progress.
			this.SetTraversingPropertyRecursively(pHierarchicalObject.Parent, true);
			Root.TopXXXFileList.BeginUpdate();
			this.ReadTree((IHierarchicalEnumerator)pHierarchicalObject.GetEnumerator(), pHierarchicalObject);
			// The listed files join their collections once every collection is in the tree.
			Root.TopXXXFileList.RegisterItemsOnParents();

		    Root.TopXXXFileList.EndUpdate();
			this.SetTraversingPropertyRecursively(pHierarchicalObject.Parent, false);
		}

		/// <summary>
		/// Recursion depth follows folder depth. Each level's files go into a new collection, which
		/// is attached only if it ends up holding files, so empty collection nodes stay out of the
		/// tree.
		/// </summary>
		private void ReadTree(IHierarchicalEnumerator pEnumerator, IHierarchicalObject pCurrentObject)
		{
			pCurrentObject.IsCurrentlyTraversing = true;
			IHierarchicalObject lItemCollection = Root.CreateHierarchicalObject(HierarchicalObjectType.ItemCollection);
			lItemCollection.Compression = pCurrentObject.Compression;
			ProcessEnumerator(pEnumerator, pCurrentObject, lItemCollection);
			AddItemCollectionNodeIfRequired(pCurrentObject, lItemCollection);
			pCurrentObject.IsCurrentlyTraversing = false;
		}

		private void ProcessEnumerator(IHierarchicalEnumerator pEnumerator, IHierarchicalObject pCurrentObject,IHierarchicalObject pItemCollection)
		{
			while (pEnumerator.MoveNext())
			{
				try
				{
					if (pEnumerator.IsFolder())
					{
						ProcessContainer(pEnumerator, pCurrentObject);
					}
					else
					{
						ProcessItem(pEnumerator, pItemCollection);
					}
				}
				catch (UnauthorizedAccessException e)
				{
					HierarchicalObjectType lHOType = (pEnumerator.IsFolder()) ? HierarchicalObjectType.Folder : HierarchicalObjectType.Item;
					pCurrentObject.CreateChild(lHOType, pEnumerator.GetDisplayName(), e.Message);
				}
			}
		}

		private void ProcessContainer(IHierarchicalEnumerator pEnumerator, IHierarchicalObject pCurrentObject)
		{
			this.ReadTree(pEnumerator.GetHierarchicalEnumerator(), pCurrentObject.CreateChild(pEnumerator));
		}

		private void ProcessItem(IHierarchicalEnumerator pEnumerator, IHierarchicalObject pItemCollection)
		{
			pItemCollection.Root.TopXXXFileList.Add(pEnumerator, pItemCollection);
			pItemCollection.Add(pEnumerator, false);
		}

		private void AddItemCollectionNodeIfRequired(IHierarchicalObject pCurrentObject, IHierarchicalObject pItemCollection)
		{
			// Checks the collection's Files value, so a folder without files gets no collection
			// node.
			if (pItemCollection.GetPlainSizeValue(ViewType.Files) > 0)
			{
				pCurrentObject.Add(pItemCollection, true);
			}
		}
	}
}
