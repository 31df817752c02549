/*
 * Keeps a bounded, ordered list of the largest files found in a scan: at most MaxLength entries,
 * sorted by a size comparer, with the last entry the first one dropped. Both Add overloads turn
 * away a file that is too small for a full list or whose full path is already listed. DoAdd then
 * finds the slot by binary search, evicts the last entry if the list is full, records the file's
 * parent in ParentList, and subscribes to the file so that a Deleted change removes it. FileList
 * and ParentList change together under the list's SyncRoot lock, and enumeration works on a
 * snapshot.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Cysaren.IO;
using Cysaren.Utils;
using Cysaren.TreeSize;

namespace Cysaren.TreeSize.Model
{
    /// <summary>
    /// Invariant: every element of FileList is a key of ParentList and has OnFileChanged attached.
    /// DoAdd sets up all three and RemoveAt undoes them, so the ParentList[...] lookups elsewhere
    /// can index without checking.
    /// </summary>
    internal class TopXXXFileList : ISortedList, IEnumerable<IHierarchicalObject>
    {
        /// <summary>
        /// pLength only becomes a capacity when the list and dictionary are first created, so a
        /// negative value throws on first use, not here. Events start enabled.
        /// </summary>
        public TopXXXFileList(IHierarchicalRoot pRoot, int pLength)
        {
            m_Root = pRoot;
            m_MaxLength = pLength;
            m_RaiseEvents = true;
        }

        #region Properties
        public int MaxLength { get { return m_MaxLength; } }
        
        /// <summary>
        /// Created on first use and fixed to ViewType.Size, so FindPosition always orders entries
        /// by size.
        /// </summary>
        private TreeSizeComparer CurrentComparer
        {
            get
            {
                if (m_CurrentComparer == null)
                {
                    m_CurrentComparer = new TreeSizeComparer(ViewType.Size);
                }
                
                return m_CurrentComparer;
            }
        }
        
        private IHierarchicalRoot Root { get { return m_Root; } }
        
        private List<IHierarchicalObject> FileList
        {
            get
            {
                if (m_List == null)
                {
                    // The capacity is MaxLength because the list never holds more: AddToList
                    // evicts before it inserts into a full list.
                    m_List = new List<IHierarchicalObject>(m_MaxLength);
                }
                
                return m_List;
            }
        }
        
        private Dictionary<IHierarchicalObject, IHierarchicalObject> ParentList
        {
            get
            {
                if (m_ParentList == null)
                {
                    m_ParentList = new Dictionary<IHierarchicalObject, IHierarchicalObject>(m_MaxLength);
                }
                
                return m_ParentList;
            }
        }
        #endregion
            
        #region member functions
        /// <summary>
        /// Returns the SingleFileData now in the list, or null when nothing was added.
        /// </summary>
        public IHierarchicalObject Add(IHierarchicalEnumerator pEnumerator, IHierarchicalObject pParent)
        {
            // An entry of this path listed under another collection comes from an earlier scan of
            // the folder, so it gives way to the rescanned file.
            lock (((System.Collections.ICollection)FileList).SyncRoot)
            {
                // Matches on the full-path text and a different recorded parent. An entry with the
                // same path and the same parent stays, and ContainsEntry below rejects the new
                // one.
                int lPosition = FileList.FindIndex(delegate(IHierarchicalObject pEntry)
                {
                    return pEnumerator.GetFullPath().Equals(pEntry.GetFormattedString(ViewType.FullPath)) && ParentList[pEntry] != pParent;
                });
                if (lPosition >= 0)
                {
                    RemoveAt(lPosition);
                }
            }

            // Returns null without building anything when the list is full and the file is smaller
            // than the last (smallest) entry, or when its path is already listed under this collection.
            if (
                (FileList.Count == MaxLength && pEnumerator.GetSize().CompareTo(FileList[FileList.Count - 1].GetPlainSizeValue(ViewType.Size)) < 0)
                || ContainsEntry(pEnumerator.GetFullPath()))
            {
                return null;
            }

            // DoAdd can still return null when FindPosition lands past MaxLength or on an object
            // equal to the new one.
            return DoAdd(new SingleFileData(pEnumerator, this.Root), pParent);
        }
        
        /// <summary>
        /// Uses the same admission test as the enumerator overload, without removing a stale entry
        /// listed under another parent, and discards the result.
        /// </summary>
        public void Add(IHierarchicalObject pFile, IHierarchicalObject pParent)
        {
            if (
                (FileList.Count == MaxLength && pFile.GetPlainSizeValue(ViewType.Size).CompareTo(FileList[FileList.Count - 1].GetPlainSizeValue(ViewType.Size)) < 0)
                || ContainsEntry(pFile.FullPath))
            {
                return;
            }
            
            DoAdd(pFile, pParent);
        }
        
        /// <summary>
        /// Each listed file whose Parent is still null gets the folder recorded for it in
        /// ParentList, and that folder's Substract and then Add are called with the file.
        /// </summary>
        public void RegisterItemsOnParents( )
        {
            //  create an array to avoid exceptions thrown when removing and adding to a collection in a foreach loop
            lock (((System.Collections.ICollection)FileList).SyncRoot)
            {
                IList<IHierarchicalObject> copyOfFileList = new List<IHierarchicalObject>(FileList);
                foreach (IHierarchicalObject file in copyOfFileList)
                {
                    if (file.Parent == null)
                    {
                        IHierarchicalObject parentFolder = ParentList[file];
                        parentFolder.Substract(file, true);
                        parentFolder.Add(file, true);
                    }
                }
            }
        }

        /// <summary>
        /// Until EndUpdate, InstanceChanged is suppressed. EndUpdate then raises it once, whether or
        /// not anything changed.
        /// </summary>
        public void BeginUpdate()
        {
            m_RaiseEvents = false;
        }        
        
        public void EndUpdate()
        {
            m_RaiseEvents = true;

            RaiseInstanceChangedEvent();
        }
        #endregion
        #region private member functions
        /// <summary>
        /// The lock covers both the insert and the bookkeeping, so code taking the same lock never
        /// sees a listed file without its ParentList entry and handler.
        /// </summary>
        private IHierarchicalObject DoAdd(IHierarchicalObject pFile, IHierarchicalObject pParent)
        {
            lock (((System.Collections.ICollection)FileList).SyncRoot)
            {
                if (AddToList(pFile, FindPosition(pFile)))
                {
                    ParentList.Add(pFile, pParent);
                    pFile.InstanceChanged += new TreeSizeEventHandler<ChangedCause>(OnFileChanged);
                    return pFile;
                }
                
                return null;
            }
        }
        
        /// <summary>
        /// Returns false and changes nothing when pPosition is outside 0..MaxLength-1 or the object
        /// already at that slot equals pNewFile. FindPosition returns Count for a file that sorts
        /// after every entry, so on a full list the index here is MaxLength and the file is
        /// refused.
        /// </summary>
        private bool AddToList(IHierarchicalObject pNewFile, int pPosition)
        {
            if (!IsValidIndex(pPosition) || (pPosition < FileList.Count && pNewFile.Equals(FileList[pPosition])))
            {
                return false;
            }
            
            // The evicted last entry is at or after pPosition, so pPosition is still a valid
            // insert index after removal.
            if (FileList.Count >= MaxLength)
            {
                RemoveAt(FileList.Count - 1);
            }
            
            FileList.Insert(pPosition, pNewFile);

            // Only insertion raises InstanceChanged; evictions and deletions through RemoveAt
            // raise nothing of their own.
            RaiseInstanceChangedEvent();
            
            return true;
        }
        
        /// <summary>
        /// Binary search for an insertion index in 0..Count. A negative comparison puts pFile after
        /// the probed entry, and zero returns the probe's index at once. For Count 3, the bounds
        /// start at 0 and 2 and the probe is 1; a negative result moves leftBound to 2, the loop
        /// stops, and the last compare against entry 2 returns 2, or 3 if it is negative again.
        /// </summary>
        private int FindPosition(IHierarchicalObject pFile)
        {
            int CurrentIndex = 0;

            if (FileList.Count == 0)
            {
                return CurrentIndex;
            }
            
            int leftBound = 0;
            int rightBound = FileList.Count - 1;
            
            while (leftBound < rightBound)
            {
                // Integer division rounds down, so CurrentIndex < rightBound; each branch shrinks
                // the range, and the loop ends with both bounds equal.
                CurrentIndex = (leftBound + rightBound) / 2;
                int comparison = CurrentComparer.Compare(pFile, FileList[CurrentIndex]);
                
                if (comparison == 0)
                {
                    return CurrentIndex;
                }
                
                if (comparison < 0)
                {
                    leftBound = CurrentIndex + 1;
                }
                else
                {
                    rightBound = CurrentIndex;
                }
            }
            
            if (leftBound == rightBound)
            {
                CurrentIndex = rightBound;

                if (CurrentComparer.Compare(pFile, FileList[rightBound]) < 0)
                {
                    CurrentIndex++;
                }
            }
            
            return CurrentIndex;
        }
        
        private bool IsValidIndex(int pIndex)
        {
            return (pIndex >= 0) && (pIndex < MaxLength);
        }
        
        /// <summary>
        /// Only a Deleted cause from an IHierarchicalObject sender has any effect.
        /// </summary>
        private void OnFileChanged(object sender, EventArgs<ChangedCause> e)
        {
            IHierarchicalObject changedObject = sender as IHierarchicalObject;
            
            if (changedObject == null)
            {
                return;
            }
            
            ChangedCause changeCause = e.ReferencedObject;
            
            if (changeCause != ChangedCause.Deleted)
            { //don't wanna be notified when a file is renamed or anything else
                return;
            }
            
            //  list is subscribed to the change event of all of it's elements and updates itself automatically
            lock (((System.Collections.ICollection)FileList).SyncRoot)
            {
                // IndexOf uses Equals. A file already evicted gives -1 and is ignored.
                int position = FileList.IndexOf(changedObject);
                if (position >= 0)
                {
                    RemoveAt(position);
                }
            }
        }
        
        private void RemoveAt(int pPosition)
        {
            // The parent entry and the change subscription are removed first because they are
            // looked up through the element at pPosition.
            ParentList.Remove(FileList[pPosition]);
            FileList[pPosition].InstanceChanged -= new TreeSizeEventHandler<ChangedCause>(OnFileChanged);
            FileList.RemoveAt(pPosition);
        }

        /// <summary>
        /// Suppressed between BeginUpdate and EndUpdate, and when there are no subscribers.
        /// </summary>
        private void RaiseInstanceChangedEvent()
        {
            if (m_RaiseEvents && InstanceChanged != null)
            {
                InstanceChanged();
            }
        }

        /// <summary>
        /// string.Equals compares ordinally, so path matching is case-sensitive. The loop runs over
        /// a copy made under the lock.
        /// </summary>
        private bool ContainsEntry(string pPath)
        {
            lock (((System.Collections.ICollection)FileList).SyncRoot)
            {
                IList<IHierarchicalObject> copyList = new List<IHierarchicalObject>(FileList);
                foreach (IHierarchicalObject entry in copyList)
                {
                    if ( pPath.Equals( entry.GetFormattedString( Cysaren.TreeSize.ViewType.FullPath ) ) )
                    {
                        return true;
                    }
                }
                
                return false;
            }
        }
        #endregion

        #region IEnumerable<IHierarchicalObject> Members

        /// <summary>
        /// The enumerator walks a copy taken under the lock. Later adds or removals neither show up
        /// in it nor invalidate it.
        /// </summary>
        public IEnumerator<IHierarchicalObject> GetEnumerator()
        {
            lock (((System.Collections.ICollection)FileList).SyncRoot)
            {
                List<IHierarchicalObject> copyList = new List<IHierarchicalObject>(FileList);
                return copyList.GetEnumerator();
            }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            lock (((System.Collections.ICollection)FileList).SyncRoot)
            {
                List<IHierarchicalObject> copyList = new List<IHierarchicalObject>(FileList);
                return copyList.GetEnumerator();
            }
        }

        #endregion

        
        #region Data
        public event DelegateParameterless InstanceChanged;
        /// <summary>
        /// Maps each listed file to the parent object passed with it to Add.
        /// </summary>
        private Dictionary<IHierarchicalObject, IHierarchicalObject> m_ParentList;
        private List<IHierarchicalObject> m_List;
        private TreeSizeComparer m_CurrentComparer;
        private int m_MaxLength;
        private IHierarchicalRoot m_Root;
        private bool m_RaiseEvents;
        #endregion
    }
}
