using Cysaren.TreeSize.Properties;
using System;

namespace Cysaren.TreeSize
{
    /// <summary>
    /// Represents the most elemental size informations.
    /// </summary>
    public class BasicSizeData : ITreeSizeComparable<BasicSizeData>
    {
        #region size unit related 
        /// <summary>
        /// Indexed by (int)UnitType: bytes at 0, then one entry per power of 1024 up to Peta. Only
        /// resolved units reach this table, never Mixed.
        /// </summary>
        private static readonly string[] cSizeUnit = {
                      " " + Resources.BasicSizeData_SizeUnit_Byte,
                      Resources.BasicSizeData_SizeUnit_Kilo,
                      Resources.BasicSizeData_SizeUnit_Mega,
                      Resources.BasicSizeData_SizeUnit_Giga,
                      Resources.BasicSizeData_SizeUnit_Tera,
                      Resources.BasicSizeData_SizeUnit_Peta};
        #endregion

        #region member fields
        /// <summary>
        /// Inputs are checked to be non-negative, but a total can still drop below zero if more is
        /// subtracted than was added.
        /// </summary>
        private long m_Size;
        private long m_Allocated;
        private CompressionStates m_Compression;
        #endregion
        
        /// <summary>
        /// Standard constructor
        /// </summary>
        public BasicSizeData()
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
        public BasicSizeData(long pSize, long pAllocated, CompressionStates pCompression)
        {
            Size = pSize;
            Allocated = pAllocated;
            Compression = pCompression;
        }

        /// <summary>
        /// Copy-constructor
        /// </summary>
        /// <param name="pSizeData"> Instance to copy from. </param>
        public BasicSizeData(BasicSizeData pSizeData)
            : this(pSizeData.Size, pSizeData.Allocated, pSizeData.Compression)
        {

        }

        #region properties
        /// <summary>
        /// Gets the size value of this instance.
        /// </summary>
        public long Size
        {
            get { return m_Size; }
            protected set { m_Size = value; }
        }

        /// <summary>
        /// Gets the allocated size value of this instance.
        /// </summary>
        public long Allocated
        {
            get { return m_Allocated; }
            protected set { m_Allocated = value; }
        }

        /// <summary>
        /// Gets or sets the compression value of the instance.
        /// </summary>
        public CompressionStates Compression
        {
            get { return m_Compression; }
            set { m_Compression = value; }
        }
        #endregion

        #region member functions
        /// <summary>
        /// This method adds a <see cref="BasicSizeData"/> instance.
        /// </summary>
        /// <param name="pAddSizeData">The instance to add.</param>
        public virtual void Add(BasicSizeData pAddSizeData)
        {
            if (pAddSizeData == null) throw new ArgumentNullException("pAddSizeData");

            // Compression flags are OR-ed, so a flag brought by any added part stays until Reset.
            this.Compression |= pAddSizeData.Compression;
            Add(pAddSizeData.Size, pAddSizeData.Allocated);

        }

        /// <summary>
        /// Add method with Size and Allocated value as parameter
        /// </summary>
        /// <param name="pSize">The size value of the parameter.</param>
        /// <param name="pAllocatedSize">The allocated size value of the parameter.</param>
        public virtual void Add(long pSize, long pAllocatedSize)
        {
            // Negative amounts are rejected; Substract is the way to reduce totals. Zero is
            // allowed.
            ValidateRange("pValue", pSize);
            ValidateRange("pAllocatedSize", pAllocatedSize);

            this.Size += pSize;
            Allocated += pAllocatedSize;
        }

        /// <summary>
        /// Substracts a <see cref="BasicSizeData"/> instance from this instance.
        /// </summary>
        /// <param name="pSubSizeData">The instance to substract.</param>
        public virtual void Substract(BasicSizeData pSubSizeData)
        {
            if (pSubSizeData == null) throw new ArgumentNullException("pSubSizeData");

            Substract(pSubSizeData.Size, pSubSizeData.Allocated);
        }

        /// <summary>
        /// Substracts size valuesparameters from this instance.
        /// </summary>
        /// <param name="pSize">The size value.</param>
        /// <param name="pAllocatedSize">The allocated size value.</param>
        public virtual void Substract(long pSize, long pAllocatedSize)
        {
            ValidateRange("pValue", pSize);
            ValidateRange("pAllocatedSize", pAllocatedSize);

            // Compression is left unchanged; only the amounts go down.
            Size -= pSize;
            Allocated -= pAllocatedSize;
        }

        /// <summary>
        /// <param name="pViewType">Determines which value is to return.</param>
        /// Returns the plain size value.
        /// </summary>
        /// <returns>The requested size.</returns>
        public virtual long GetPlainValue(ViewType pViewType)
        {
            switch (pViewType)
            {
                case ViewType.Size:
                    return Size;

                case ViewType.Allocated:
                    return Allocated;

                case ViewType.Wasted:
                    // Example: Size 1000 and Allocated 4096 give 3096 wasted. The result is
                    // negative when Allocated is below Size.
                    return Allocated - Size;

                default:
                    throw new ArgumentException(Resources.Exception_InvalidEnumerationValueForThisMethod, "pViewType");
            }
        }

        /// <summary>
        /// Returns a formatted value.
        /// </summary>
        /// <param name="pViewType">Determines which value is to return.</param>
        /// <param name="pUnitType">Determines which unit-type should used for formatting.</param>
        /// <returns>The formatted value.</returns>
        public double GetFormattedValue(ViewType pViewType, UnitType pUnitType)
        {
            return GetFormattedValue(GetPlainValue(pViewType), pUnitType);
        }

        /// <summary>
        /// Gets a formatted value relative to the given unit-type.
        /// </summary>
        /// <param name="pBytes">The value to format.</param>
        /// <param name="pUnitType">Determines which unit-type should used for formatting.</param>
        /// <returns>The formatted value.</returns>
        public static double GetFormattedValue(long pBytes, UnitType pUnitType)
        {
            double dValue = pBytes;

            // The numeric UnitType value is the number of divisions by 1024. Example: 3,145,728
            // bytes as Mega gives 3.0.
            int divisionsTotal = (int)pUnitType;

            // This overload cannot report a unit, so Mixed cannot be resolved here and falls back
            // to Mega.
            if (divisionsTotal == (int)UnitType.Mixed)
                divisionsTotal = (int)UnitType.Mega;
            for (int currDivision = 0; currDivision < divisionsTotal; currDivision++)
            {
                dValue /= 1024;
            }

            return dValue;
        }

        /// <summary>
        /// Returns a formatted value and a return argument the used UnitType.
        /// </summary>
        /// <param name="pViewType">Determines which value is to return.</param>
        /// <param name="pUnitType">Determines which unit-type should used for formatting.</param>
        /// <param name="pUsedUnitType">If pUnitType was set to <see cref="UnitType.Mixed"/>, 
        /// this value contains the used unit.</param>
        /// <returns>The formatted value.</returns>
        public double GetFormattedValue(ViewType pViewType, UnitType pUnitType, out UnitType pUsedUnitType)
        {
            double returnValue;

            // A fixed unit is passed through unchanged. Mixed picks the unit from the size of the
            // value.
            if (pUnitType != UnitType.Mixed)
            {
                pUsedUnitType = pUnitType;

                returnValue = GetFormattedValue(pViewType, pUnitType);
            }
            else
            {
                returnValue = FormatValueForMixedUnitType(GetPlainValue(pViewType), out pUsedUnitType);
            }

            return returnValue;
        }

        /// <summary>
        /// Gets a formatted value relative to the given unit-type.
        /// </summary>
        /// <param name="pBytes">The value to format.</param>
        /// <param name="pUnitType">Determines which unit-type should used for formatting.</param>
        /// <param name="pUsedUnitType">If pUnitType was set to <see cref="UnitType.Mixed"/>, 
        /// this value contains the used unit.</param>
        /// <returns>The formatted value.</returns>
        public static double GetFormattedValue(long pBytes, UnitType pUnitType, out UnitType pUsedUnitType)
        {
            double returnValue;

            if (pUnitType != UnitType.Mixed)
            {
                pUsedUnitType = pUnitType;

                returnValue = GetFormattedValue(pBytes, pUnitType);
            }
            else
            {
                returnValue = FormatValueForMixedUnitType(pBytes, out pUsedUnitType);
            }
            
            return returnValue;
        }

        /// <summary>
        /// Returns formatted string.
        /// </summary>
        /// <param name="pViewType">Determines which value is to return.</param>
        /// <param name="pUnitType">Determines which unit-type should used for formatting.</param>
        /// <param name="pDecimalPlaces">Determines the length of the decimal places.</param>
        /// <returns>The formatted string.</returns>
        public virtual string GetFormattedString(ViewType pViewType, UnitType pUnitType, int pDecimalPlaces)
        {
            // pUnitType is reused as the out argument, so the label names the unit actually
            // applied. This matters when Mixed was requested.
            return CommonHelpFunctions.FormatWithDecimalPlaces(
                GetFormattedValue(pViewType, pUnitType, out pUnitType), pDecimalPlaces) + " " +
                GetSizeUnitString(pUnitType);
        }

        /// <summary>
        /// Returns formatted string.
        /// </summary>
        /// <param name="pBytes">The value to format.</param>
        /// <param name="pUnitType">Determines which unit-type should used for formatting.</param>
        /// <param name="pDecimalPlaces">Determines the length of the decimal places.</param>
        /// <returns>The formatted string.</returns>
        public static string GetFormattedString(long pBytes, UnitType pUnitType, int pDecimalPlaces)
        {
            // Same as the instance overload: the label always matches the resolved unit.
            return CommonHelpFunctions.FormatWithDecimalPlaces(
                GetFormattedValue(pBytes, pUnitType, out pUnitType), pDecimalPlaces) + " " +
                GetSizeUnitString(pUnitType);
        }

        /// <summary>
        /// Returns true if all values are zero.
        /// </summary>
        /// <returns>True if all values are zero.</returns>
        public virtual bool IsZero()
        {
            // Compression is ignored.
            return Size == 0 && Allocated == 0;
        }

        /// <summary>
        /// Sets all values of this instance to zero.
        /// </summary>
        public virtual void Reset()
        {
            Size = 0;
            Allocated = 0;
            // Also clears compression, so a reused instance starts with no flags.
            Compression = CompressionStates.None;
        }

        /// <summary>
        /// Performs the actual comparison to another <see cref="BasicSizeData"/>.
        /// </summary>
        /// <param name="pOtherObject">An instance of <see cref="BasicSizeData"/> to compare with.</param>
        /// <param name="pViewType">Determinues in which displayViewType both objects has to compared.</param>
        /// <returns>-1 if <paramref name="pOtherObject"/> is less than this instance.
        /// 1 if <paramref name="pOtherObject"/> is greater than this instance.
        /// 0 if both instances has the same value.</returns>
        public virtual int CompareTo(BasicSizeData pOtherObject, ViewType pViewType)
        {
            // Ascending by the chosen value: positive when this value is larger. pOtherObject must
            // not be null.
            return GetPlainValue(pViewType).CompareTo(pOtherObject.GetPlainValue(pViewType));
        }

        #endregion

        #region "private functions"
        /// <summary>
        /// Helps with MixedUnitType.
        /// </summary>
        /// <param name="pSizeValue">The value to format.</param>
        /// <param name="pUsedUnitType">Contains the used unit.</param>
        /// <returns>The formatted value.</returns>
        private static double FormatValueForMixedUnitType(long pSizeValue, out UnitType pUsedUnitType)
        {
            // Divides by 1024 while the magnitude is above 1024. The number of divisions is the
            // unit. Example: 5,242,880 becomes 5120, then 5.0 Mega. Exactly 1024 stays as 1024
            // bytes.
            double dValue = pSizeValue;
            bool neg = false;

            // No negative values
            if (dValue < 0)
            {
                neg = true;
                dValue *= -1;
            }

            int n = 0;

            while (dValue > 1024)
            {
                dValue /= 1024;
                ++n;
            }

            // Restore sign
            if (neg)
            {
                dValue *= -1;
            }

            pUsedUnitType = (UnitType)n;

            return dValue;
        }

        private static string GetSizeUnitString(UnitType pUnitType)
        {
            return cSizeUnit[(int)pUnitType];
        }

        /// <summary>
        /// Validates the specified range.
        /// </summary>
        /// <param name="pSizeParameterName">Name of the size parameter.</param>
        /// <param name="pSizeParameter">The size parameter.</param>
        protected static void ValidateRange(string pSizeParameterName, long pSizeParameter)
        {
            // Zero passes; only negative values throw.
            if (pSizeParameter < 0)
                throw new ArgumentOutOfRangeException(pSizeParameterName, Resources.Exception_ValueLessThenZero);
        }

        #endregion
    }
}
