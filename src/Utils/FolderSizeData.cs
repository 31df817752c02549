/*
 * Adds counts of files and folders to the size pair for a folder's totals. Adding or subtracting a
 * FolderSizeData carries over its counts, while any other BasicSizeData counts as a single file,
 * so a total can be built from files and subfolder totals alike. Files and Folders become extra
 * view types for values, formatting and comparison. AverageFileSize, which is Allocated per file,
 * works for formatting and comparison only.
 */
using System;
using Cysaren.Utils;
using Cysaren.TreeSize;

namespace Cysaren.Utils
{
    public class FolderSizeData : BasicSizeData
    {
        #region constructors
        public FolderSizeData() { }
        
        public FolderSizeData ( long pSize, long pAllocated, CompressionStates pCompression ) : base( pSize, pAllocated, pCompression)
        { }
        
        /// <summary>
        /// Copies the counts as well. The BasicSizeData overload below copies only sizes and
        /// compression, so it leaves both counts at zero.
        /// </summary>
        public FolderSizeData( FolderSizeData pFolderSizeData ) : this( pFolderSizeData.Size, pFolderSizeData.Allocated, pFolderSizeData.Compression )
        {
            Files = pFolderSizeData.Files;
            Folders = pFolderSizeData.Folders;
        }
        
        public FolderSizeData ( BasicSizeData pSizeData ) : base(pSizeData) 
        { }
        #endregion
        
        #region data
        private int m_Folders;
        private int m_Files;
        #endregion
        
        #region  properties
        public int Files { get { return m_Files; } protected set { m_Files = value; } }
        
        public int Folders { get { return m_Folders; } protected set { m_Folders = value; } }
        
        /// <summary>
        /// Uses Allocated, not Size, with integer division: 10,000 allocated over 3 files gives
        /// 3333. Zero files give 0 instead of a division by zero.
        /// </summary>
        public long AverageFileSize { get { return Files != 0 ? Allocated / Files : 0; } }
        #endregion
        
        #region methods
        /// <summary>
        /// A plain BasicSizeData counts as one file, so adding three of them to an empty folder
        /// gives Files 3, Folders 0. A FolderSizeData adds its own counts, and Folders is not
        /// raised for that folder itself.
        /// </summary>
        public override void Add(BasicSizeData pAddSizeData)
        {
            base.Add(pAddSizeData);
            
            FolderSizeData folderSizeData = pAddSizeData as FolderSizeData;
            if ( folderSizeData != null )
            {
                this.Folders += folderSizeData.Folders;
                this.Files += folderSizeData.Files;
            }
            else
            {
                this.Files ++;
            }
        }
        
        /// <summary>
        /// Sizes are validated and added before the counts are checked, so a negative pFolders or
        /// pFiles throws after Size and Allocated have already changed.
        /// </summary>
        public void Add (long pSize, long pAllocatedSize, int pFolders, int pFiles )
        {
            base.Add (pSize, pAllocatedSize);
            ValidateRange("pFolders",pFolders);
            ValidateRange("pFiles",pFiles);
            
            Folders += pFolders;
            Files += pFiles;
        }
        
        /// <summary>
        /// Mirrors Add: a plain BasicSizeData removes one file.
        /// </summary>
        public override void Substract(BasicSizeData pSubSizeData)
        {
            base.Substract(pSubSizeData);
            
            FolderSizeData folderSizeData = pSubSizeData as FolderSizeData;
            if ( folderSizeData != null )
            {
                this.Folders -= folderSizeData.Folders;
                this.Files -= folderSizeData.Files;
            }
            else
            {
                this.Files --;
            }
        }
        
        /// <summary>
        /// As in the four-argument Add, the sizes are already subtracted when a negative count
        /// throws.
        /// </summary>
        public void Substract (long pSize, long pAllocatedSize, int pFolders, int pFiles )
        {
            base.Substract (pSize, pAllocatedSize);
            ValidateRange("pFolders",pFolders);
            ValidateRange("pFiles",pFiles);
            
            Folders -= pFolders;
            Files -= pFiles;
        }
        
        public override void Reset()
        {
            base.Reset();
            
            Files = 0;
            Folders = 0;
        }

        /// <summary>
        /// AverageFileSize is not handled here and throws like any other unlisted type.
        /// </summary>
        public override long GetPlainValue(ViewType pViewType)
        {
            switch(pViewType)
            {
                case ViewType.Size:
                case ViewType.Allocated:
                case ViewType.Wasted:
                    return base.GetPlainValue(pViewType);
                case ViewType.Files:
                    return this.Files;
                case ViewType.Folders:
                    return this.Folders;
                default:
                    throw new ArgumentException("Value is not a valid enumeration value for this method.", "pViewType");
            }
        }
        
        /// <summary>
        /// Size views use the base formatting. Files and Folders print as plain integers in the
        /// current culture with no unit. AverageFileSize goes through the static byte formatter,
        /// because GetPlainValue rejects it.
        /// </summary>
        public override string GetFormattedString(ViewType pViewType, UnitType pUnitType, int pDecimalPlaces)
        {
            string formattedString = string.Empty;
            if ( pViewType != ViewType.Files && pViewType != ViewType.Folders && pViewType != ViewType.AverageFileSize )
            {
                formattedString = base.GetFormattedString(pViewType, pUnitType, pDecimalPlaces);
            }
            
            switch (pViewType)
            {
                case ViewType.Files:
                case ViewType.Folders:
                    formattedString = GetPlainValue(pViewType).ToString(System.Globalization.CultureInfo.CurrentCulture);
                    break;
                case ViewType.AverageFileSize:
                    formattedString = GetFormattedString(this.AverageFileSize, pUnitType, pDecimalPlaces);
                    break;
            }
            
            return formattedString;
        }
        
        /// <summary>
        /// Count and average criteria need pOtherObject to be a FolderSizeData; otherwise
        /// TransformToFolderSizeData throws ArgumentException, and so does an unlisted criterion.
        /// </summary>
        public override int CompareTo(BasicSizeData pOtherObject, ViewType pComparisonCriterion )
        {
            int ComparisonResult;

            switch(pComparisonCriterion)
            {
                case ViewType.Size:
                case ViewType.Allocated:
                case ViewType.Wasted:
                    ComparisonResult = base.CompareTo(pOtherObject, pComparisonCriterion);
                    break;
                case ViewType.Folders:
                    ComparisonResult = this.Folders.CompareTo(TransformToFolderSizeData(pOtherObject).Folders);
                    break;
                case ViewType.Files:
                    ComparisonResult = this.Files.CompareTo(TransformToFolderSizeData(pOtherObject).Files);
                    break;
                case ViewType.AverageFileSize:
                    ComparisonResult = this.AverageFileSize.CompareTo(TransformToFolderSizeData ( pOtherObject).AverageFileSize );
                    break;

                default:
                    throw new ArgumentException("Invalid DisplayViewType");
            }
            
            return ComparisonResult;
        }
        
        private static FolderSizeData TransformToFolderSizeData ( BasicSizeData pSizeData )
        {
            FolderSizeData convertedData = pSizeData as FolderSizeData;
            if ( convertedData == null )
            {
                throw new ArgumentException ("Invalid size data");
            }
            return convertedData;
        }
        #endregion
    }
}
