using Cysaren.TreeSize.Properties;
using System;
using System.Globalization;
using System.Windows.Forms;

namespace Cysaren.TreeSize
{/// <summary>
 /// Represents the most elemental size informations.
 /// </summary>
    public class FolderSizeData : BasicSizeData
    {
        #region member fields
        /// <summary>
        /// Counts kept beside the byte totals. Every way of creating an instance starts them at
        /// zero unless it copies them.
        /// </summary>
        private int m_Folders = 0;
        private int m_Files = 0;
        #endregion

        #region constructor
        /// <summary>
        /// Standard constructor
        /// </summary>
        public FolderSizeData()
        {
        }

        //--------------------------------------------------
        //constructors
        //--------------------------------------------------

        /// <summary>
        /// Constructor which allows to specify explicit values.
        /// </summary>
        /// <param name="pSize">The size value of this instance.</param>
        /// <param name="pAllocated">The allocated value of this instance.</param>
        /// <param name="pCompression">Determines the compression state of this instance.</param>
        public FolderSizeData(long pSize, long pAllocated, CompressionStates pCompression)
            : base(pSize, pAllocated, pCompression)
        {
        }

        /// <summary>
        /// Copy-constructor
        /// </summary>
        /// <param name="pFolderSizeData"> Instance to copy from. </param>
        public FolderSizeData(FolderSizeData pFolderSizeData)
            : this(pFolderSizeData.Size, pFolderSizeData.Allocated, pFolderSizeData.Compression)
        {
            // The base copy carries only sizes and compression, so the counts are copied here.
            Files = pFolderSizeData.Files;
            Folders = pFolderSizeData.Folders;
        }
        
        /// <summary>
        /// Constructor which copies the values of a <see cref="BasicSizeData"/>.
        /// </summary>
        /// <param name="pSizeData"> Instance to copy from. </param>
        public FolderSizeData(BasicSizeData pSizeData)
            : base(pSizeData)
        {
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets the number of files of this instance.
        /// </summary>
        public int Files
        {
            get { return this.m_Files; }
            protected set { m_Files = value; }
        }

        /// <summary>
        /// Gets the number of folders of this instance.
        /// </summary>
        public int Folders
        {
            get { return m_Folders; }
            protected set { m_Folders = value; }
        }

        /// <summary>
        /// Gets the average file size of this instance.
        /// </summary>
        public long AverageFileSize
        {
            // Allocated bytes per file in integer division. Example: 10,000 over 3 files gives
            // 3333. Zero files give 0.
            get { return (Files != 0 ? (Allocated / Files) : 0); }
        }

        #endregion

        #region member functions
        /// <summary>
        /// This method adds a <see cref="BasicSizeData"/> instance.
        /// </summary>
        /// <param name="pAddSizeData">The instance to add.</param>
        public override void Add(BasicSizeData pAddSizeData)
        {
            base.Add(pAddSizeData);

            // A FolderSizeData brings its own counts. A plain BasicSizeData counts as exactly one
            // file.
            FolderSizeData addFolderSizeData = pAddSizeData as FolderSizeData;
            if (addFolderSizeData != null)
            {
                Folders += addFolderSizeData.Folders;
                Files += addFolderSizeData.Files;
            }
            else
            {
                // Adding one file's size both grows the totals and counts that file.
                Files += 1;
            }
        }

        /// <summary>
        /// Add method with Size value and number of folders as parameter
        /// </summary>
        /// <param name="pSize">The size value of this instance.</param>
        /// <param name="pAllocatedSize">The allocated size value of this instance.</param>
        /// <param name="pFolders">The number of folders of this instance.</param>
        /// <param name="pFiles">The number of files of this instance.</param>
        public void Add(long pSize, long pAllocatedSize, int pFolders, int pFiles)
        {
            base.Add(pSize, pAllocatedSize);
            // Sizes are checked and added before the counts are checked. A negative count
            // therefore throws after Size and Allocated have already changed.
            ValidateRange("pFolders", pFolders);
            ValidateRange("pFiles", pFiles);

            Folders += pFolders;
            Files += pFiles;
        }

        /// <summary>
        /// Substracts a <see cref="BasicSizeData"/> instance.
        /// </summary>
        /// <param name="pSubSizeData">The instance to substract.</param>
        public override void Substract(BasicSizeData pSubSizeData)
        {
            base.Substract(pSubSizeData);

            FolderSizeData subFolderSizeData = pSubSizeData as FolderSizeData;
            if (subFolderSizeData != null)
            {
                Folders -= subFolderSizeData.Folders;
                Files -= subFolderSizeData.Files;
            }
            else
            {
                // Mirrors Add: a plain BasicSizeData removes exactly one file.
                Files -= 1;
            }
        }

        /// <summary>
        /// Substracts size value and number of folders specified as parameters.
        /// </summary>
        /// <param name="pSize">The size value of this instance.</param>
        /// <param name="pAllocatedSize">The allocated value of this instance.</param>
        /// <param name="pFolders">The number of folders.</param>
        /// <param name="pFiles">The number of files</param>
        public void Substract(long pSize, long pAllocatedSize, int pFolders, int pFiles)
        {
            base.Substract(pSize, pAllocatedSize);
            // As in Add, the sizes are already reduced when a negative count throws.
            ValidateRange("pFolders", pFolders);
            ValidateRange("pFiles", pFiles);

            Folders -= pFolders;
            Files -= pFiles;
        }

        /// <summary>
        /// Sets all values of this instance to zero.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            
            Files = 0;
            Folders = 0;
        }
                /// <summary>
        /// <param name="pViewType">Determines which value is to return.</param>
        /// Returns the plain size value.
        /// </summary>
        /// <returns>The requested size.</returns>
        public override long GetPlainValue(ViewType pViewType)
        {
            // AverageFileSize is not a plain value here and throws ArgumentException. Callers use
            // the property instead.
            switch (pViewType)
            {
                case ViewType.Size:
                case ViewType.Allocated:
                case ViewType.Wasted:
                    return base.GetPlainValue(pViewType);

                case ViewType.Files:
                    return Files;

                case ViewType.Folders:
                    return Folders;

                default:
                    throw new ArgumentException(Resources.Exception_InvalidEnumerationValueForThisMethod, "pViewType");
            }
        }

        /// <summary>
        /// Returns formatted string.
        /// </summary>
        /// <param name="pViewType">Determines which value is to return.</param>
        /// <param name="pUnitType">Determines which unit-type should used for formatting.</param>
        /// <param name="pDecimalPlaces">Determines the length of the decimal places.</param>
        /// <returns>The formatted string.</returns>
        public override string GetFormattedString(ViewType pViewType, UnitType pUnitType, int pDecimalPlaces)
        {
            string returnString = string.Empty;

            // Counts and the average skip the base formatter. It would throw for the average and
            // would label counts as bytes.
            if (pViewType != ViewType.Files
                && pViewType != ViewType.Folders
                && pViewType != ViewType.AverageFileSize)
            {
                returnString = base.GetFormattedString(pViewType, pUnitType, pDecimalPlaces);
            }

            switch (pViewType)
            {
                case ViewType.Files:
                case ViewType.Folders:
                    // Counts are plain integers without a unit, in culture-independent digits.
                    returnString = GetPlainValue(pViewType).ToString(CultureInfo.InvariantCulture);
                    break;

                case ViewType.AverageFileSize:
                    // The average goes through the static byte formatter, so it gets a unit like
                    // any size.
                    returnString = GetFormattedString(AverageFileSize, pUnitType, pDecimalPlaces);
                    break;
            }

            return returnString;
        }

        /// <summary>
        /// Performs the actual comparison to another <see cref="FolderSizeData"/>.
        /// </summary>
        /// <param name="pOtherObject"> An instance of <see cref="FolderSizeData"/> to compare with. </param>
        /// <param name="pViewType">Determinues in which displayViewType both objects has to compared.</param>
        /// <returns> -1 if <paramref name="pOtherObject"/> is less than this instance. 1 if 
        /// <paramref name="pOtherObject"/> is greater than this instance. 0 if both instances has the same value. </returns>
        public override int CompareTo(BasicSizeData pOtherObject, ViewType pViewType)
        {
            // Unlike GetPlainValue, this also compares by AverageFileSize.
            switch (pViewType)
            {
                case ViewType.Size:
                case ViewType.Allocated:
                case ViewType.Wasted:
                    return base.CompareTo(pOtherObject, pViewType);

                case ViewType.Folders:
                    return Folders.CompareTo(TransformToFolderSizeData(pOtherObject).Folders);

                case ViewType.Files:
                    return Files.CompareTo(TransformToFolderSizeData(pOtherObject).Files);

                case ViewType.AverageFileSize:
                    return AverageFileSize.CompareTo(TransformToFolderSizeData(pOtherObject).AverageFileSize);

                default:
                    throw new ArgumentException("Invalid DisplayViewType");
            }
        }

        /// <summary>
        /// Comparing counts or averages requires the other object to be a FolderSizeData; anything
        /// else throws ArgumentException.
        /// </summary>
        private static FolderSizeData TransformToFolderSizeData(BasicSizeData pSizeData)
        {
            FolderSizeData folderSizeData = pSizeData as FolderSizeData;

            if (folderSizeData == null)
                throw new ArgumentException("Invalid size data");

            return folderSizeData;
        }
        #endregion

    }
}
