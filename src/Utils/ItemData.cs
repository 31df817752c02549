using System;
using Cysaren.IO;
using Cysaren.TreeSize;

namespace Cysaren.Utils
{
    /// <summary>
    /// Base for a single leaf entry; it never holds children, so its file count is always one.
    /// </summary>
    internal abstract class ItemData : HierarchicalObjectData
    {
        #region Construction
        protected ItemData(IHierarchicalRoot pRoot)
            : base(HierarchicalObjectType.Item, pRoot)
        {
        }

        protected ItemData(IHierarchicalEnumerator pEnumerator, IHierarchicalRoot pRoot)
            : base(HierarchicalObjectType.Item, pEnumerator, pRoot)
        {
        }

        protected ItemData(IHierarchicalRoot pRoot, string pDisplayName, string pErrorMessage)
            : base(HierarchicalObjectType.Item, pRoot, pDisplayName, pErrorMessage)
        {
        }
        #endregion Construction

        #region Private/Protected Methods
        /// Gets the path of the current <see cref="ItemData" /> instance.
        /// <returns>The path of the current <see cref="ItemData" /> instance.</returns> 
        public override string FullPath
        {
            get
            {
                return GetPath(ViewType.FullPath);
            }
        }
        #endregion

        #region Public Methods
        /// Returns a <see cref="string" /> that represents the current <see cref="HierarchicalObjectData"/>.
        /// <param name="pViewType">The <see cref="ViewType"/> that is returned with this call.</param>
        /// <param name="pUnitType">The <see cref="UnitType"/> that is returned with this call.</param>
        /// <param name="pDecimals">The number of decimal places which are used for formatting.</param>
        /// <returns>A <see cref="string"/> that represents the current <see cref="HierarchicalObjectData"/>. </returns>
        public override string GetFormattedString(ViewType pViewType, UnitType pUnitType, int pDecimals)
        {
            switch (pViewType)
            {
                case ViewType.FullPath:
                case ViewType.PathWithoutName:
                    return GetPath(pViewType);
                case ViewType.Files:
                    // A single item counts as exactly one file.
                    return "1";
            }
            return base.GetFormattedString(pViewType, pUnitType, pDecimals);
        }

        /// <summary>
        /// Performs a comparison between the current <see cref="IHierarchicalObject" /> instance and the specified <see cref="IHierarchicalObject" /> instance.
        /// </summary>
        /// <param name="pOtherObject">The <see cref="IHierarchicalObject" /> instance to compare with the current <see cref="IHierarchicalObject" /> instance.</param>
        /// <param name="pComparisonCriterion">A <see cref="ViewType" /> value which defines the comparison type.</param>
        /// <returns>1 if a <see cref="ViewType.Files" /> comparison is requested, 0 if a <see cref="ViewType.Folders" /> comparison is requested, otherwise the base comparison result.</returns>
        public override int CompareTo(IHierarchicalObject pOtherObject, ViewType pComparisonCriterion)
        {
            switch (pComparisonCriterion)
            {
                // Items are ordered after folders when sorting by file count and are treated as
                // equal to each other when sorting by folder count.
                case ViewType.Files:
                    return 1;
                case ViewType.Folders:
                    return 0;
            }
            return base.CompareTo(pOtherObject, pComparisonCriterion);
        }

        /// Gets the path of the current <see cref="HierarchicalObjectData" /> instance.
        /// <param name="pPathType">A <see cref="ViewType" /> value which defines the path type which is returned.</param>
        /// <returns>The path of the current <see cref="HierarchicalObjectData" /> instance.</returns>        
        private string GetPath(ViewType pPathType)
        {
            // Without a parent there is no path to build, so null is returned.
            if (Parent == null)
            {
                return null;
            }
            // A folder parent supplies its full path; a non-folder parent such as an item
            // collection supplies the path it sits in, since it is not a directory itself.
            string parentPath = Parent.IsFolder() ? Parent.GetFormattedString(ViewType.FullPath) : Parent.GetFormattedString(ViewType.PathWithoutName);
            // For example a parent path of \Storage and a name of a.txt give \Storage\a.txt;
            // PathWithoutName returns \Storage alone.
            return (pPathType == ViewType.FullPath) ? IncludeTrailingPathDelimiter(parentPath) + base.GetFormattedString(ViewType.Name) : parentPath;
        }

        /// <summary>
        /// Reloads the current <see cref="IHierarchicalObject" /> instance.
        /// </summary>
        protected virtual void Reload(TreeSizeEventHandler<Command> pEventHandler)
        {
            // The item is re-read from disk by its full path; if it no longer exists it is removed
            // from the tree.
            IHierarchicalEnumerator enumerator = new FileSystemEnumerator(GetFormattedString(ViewType.FullPath));
            if (enumerator.MoveNext())
            {
                // Change events are muted along the whole ancestor chain so the subtract, reset
                // and re-add below do not each trigger a UI update.
                SetRaiseChangedEvent(false);
                InitializeAttributes(enumerator);
                // The old size is subtracted from the parents before the reset and the new size is
                // added back as a delta, keeping ancestor totals consistent.
                Parent.Substract(this, true);
                Size.Reset();
                AddSizeFromEnumerator(enumerator);
                Parent.UpdateDelta(this);
                SetRaiseChangedEvent(true);
                return;
            }
            RemoveFromStructure();
        }

        /// <summary>
        /// Sets the flag on this object and every ancestor up to the root.
        /// </summary>
        private void SetRaiseChangedEvent(bool pRaiseChangedEvent)
        {
            for (HierarchicalObjectData currentObject = this; currentObject != null; currentObject = currentObject.Parent as HierarchicalObjectData)
            {
                currentObject.RaiseChangedEvent = pRaiseChangedEvent;
            }
        }

        /// Deletes the current <see cref="IHierarchicalObject" /> instance.
        protected virtual void Delete()
        {
            if (IsRoot())
            {
                throw new InvalidOperationException("It is not possible in the current state.");
            }
            if (DeleteCurrentFromUnderlyingStructure())
            {
                RemoveFromStructure();
            }
            // When the last file of the parent has been deleted, the now-empty parent is removed
            // as well.
            if (Parent != null && Parent.GetPlainSizeValue(ViewType.Files) == 0)
            {
                Parent.RemoveFromStructure();
            }
        }

        /// <summary>
        /// Deletes the current <see cref="IHierarchicalObject" /> instance's underlying structure.
        /// </summary>
        /// <returns>True if the deletion was successful, false if not.</returns>
        protected abstract bool DeleteCurrentFromUnderlyingStructure();

        /// <summary>
        /// Returns a value indicating whether the underlying structure of the current <see cref="IHierarchicalObject" /> instance exists.
        /// </summary>
        /// <returns>True if the current <see cref="IHierarchicalObject" /> instance exists in the underlying structure, false if not.</returns>
        protected abstract bool ExistsOnUnderlyingStructure();
        #endregion Private/Protected Methods
    }
}
