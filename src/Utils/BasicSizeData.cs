/*
 * Holds a pair of byte counts, logical Size and Allocated space, together with compression flags,
 * and turns them into numbers and strings in binary units. Add and Substract change both counts
 * together after rejecting negative amounts. GetPlainValue picks one count or their difference,
 * and the formatting methods divide that value by 1024 per unit step. The step is either the
 * requested unit or, for Mixed, the one found by dividing until the value is at most 1024.
 */
using System;
using Cysaren.TreeSize;
using Cysaren.TreeSize.Model;

namespace Cysaren.Utils
{
    public class BasicSizeData : ITreeSizeComparable<BasicSizeData>
    {
        #region constructors
        public BasicSizeData() { }
        
        public BasicSizeData(long pSize, long pAllocated, CompressionStates pCompression)
        {
            Size = pSize;
            Allocated = pAllocated;
            Compression = pCompression;
        }
        
        public BasicSizeData(BasicSizeData pSizeData) : this ( pSizeData.Size, pSizeData.Allocated, pSizeData.Compression )
        { }
        #endregion
    
        #region data
        private long m_Size;
        private long m_Allocated;
        #endregion
        
        #region properties
        public long Size { get { return m_Size; } protected set { m_Size = value; } }

        public long Allocated { get { return m_Allocated; } protected set { m_Allocated = value; } }
        
        public CompressionStates Compression { get ; set; }
        #endregion
        
        
        #region methods
        /// <summary>
        /// Compression flags are combined with bitwise OR, so Add never clears a flag; Substract
        /// leaves them unchanged.
        /// </summary>
        public virtual void Add(BasicSizeData pAddSizeData)
        {
            if ( pAddSizeData == null )
            {
                throw new ArgumentNullException("pAddSizeData");
            }
            
            this.Compression |= pAddSizeData.Compression;
            
            Add(pAddSizeData.Size, pAddSizeData.Allocated);
        }
        
        /// <summary>
        /// Both amounts are checked before either is applied, so a negative argument throws and
        /// leaves the counts as they were.
        /// </summary>
        public virtual void Add (long pSize, long pAllocatedSize)
        {
            ValidateRange("pValue", pSize);
            ValidateRange ( "pAllocatedSize", pAllocatedSize );
            
            Size += pSize;
            Allocated += pAllocatedSize;
        }
        
        public virtual void Substract(BasicSizeData pSubSizeData)
        {
            if ( pSubSizeData == null )
            {
                throw new ArgumentNullException("pSubSizeData");
            }
            
            Substract( pSubSizeData.Size, pSubSizeData.Allocated);
        }
        
        /// <summary>
        /// Only the amounts are validated, not the result: Size 10 minus 20 gives -10.
        /// </summary>
        public virtual void Substract (long pSize, long pAllocatedSize)
        {
            ValidateRange("pValue", pSize);
            ValidateRange ( "pAllocatedSize", pAllocatedSize );
            
            Size -= pSize;
            Allocated -= pAllocatedSize;
        }
    
        /// <summary>
        /// Wasted is Allocated - Size: 4096 allocated for 1000 bytes gives 3096, and it turns
        /// negative when Size exceeds Allocated.
        /// </summary>
        public virtual long GetPlainValue(ViewType pViewType) 
        {
            switch(pViewType)
            {
                case ViewType.Size:
                    return Size;
                case ViewType.Allocated:
                    return Allocated;
                case ViewType.Wasted:
                   return Allocated - Size;
                default:
                    throw new ArgumentException("Value is not a valid enumeration value for this method.", "pViewType");
            }
        }
        
        public double GetFormattedValue(ViewType pViewType, UnitType pUnitType)
        {
            return GetFormattedValue(GetPlainValue(pViewType),pUnitType);
        }
        
        /// <summary>
        /// Divides once per step of the unit's enum value. Mega divides 3,145,728 twice, to 3072
        /// and then 3. This overload does not adapt to the value: Mixed is treated as Mega here.
        /// </summary>
        public static double GetFormattedValue(long pBytes, UnitType pUnitType)
        {
            double displayValue = (double)pBytes;
            
            // the sizeunit-representation of an formattedvalue is equal to its "division index" in powers of 1024 (e.g. Peta = 5)
            int divisionsTotal = (int)pUnitType;
            
            if ( pUnitType == UnitType.Mixed)
            {
                divisionsTotal = (int)UnitType.Mega;
            }
            
            for ( int currDivision=0; currDivision < divisionsTotal; currDivision++)
            { // convert to the most suiting format
                displayValue /= 1024.0;
            }
            
            return displayValue; 
        }
        
        /// <summary>
        /// For Mixed, the unit is chosen from the value and returned in pUsedUnitType; otherwise
        /// pUsedUnitType echoes pUnitType.
        /// </summary>
        public double GetFormattedValue(ViewType pViewType, UnitType pUnitType, out UnitType pUsedUnitType)
        {
            double internalDisplayValue;
            if ( pUnitType == UnitType.Mixed )
            {
                internalDisplayValue = FormatValueForMixedUnitType(GetPlainValue(pViewType), out pUsedUnitType);
            }
            else
            {
                pUsedUnitType = pUnitType;
                internalDisplayValue = GetFormattedValue(pViewType, pUnitType);
            }
            
            return internalDisplayValue;
        }
        
        /// <summary>
        /// Static counterpart for a raw byte count, with the same Mixed handling.
        /// </summary>
        public static double GetFormattedValue(long pBytes, UnitType pUnitType, out UnitType pUsedUnitType)
        {
            double internalDisplayValue;
            if ( pUnitType == UnitType.Mixed )
            {
                internalDisplayValue = FormatValueForMixedUnitType(pBytes, out pUsedUnitType);
            }
            else
            {
                pUsedUnitType = pUnitType;
                internalDisplayValue = GetFormattedValue(pBytes, pUnitType);
            }
            
            return internalDisplayValue;
        }
        
        /// <summary>
        /// pUnitType is both the requested unit and the out target, so after the call it holds the
        /// unit actually used, and that unit picks the suffix from cSizeUnit.
        /// </summary>
        public virtual string GetFormattedString(ViewType pViewType, UnitType pUnitType, int pDecimalPlaces)
        {
            return CommonHelpFunctions.FormatWithDecimalPlaces(this.GetFormattedValue(pViewType, pUnitType, out pUnitType), pDecimalPlaces) + " " + GetSizeUnitString(pUnitType);
        }
        
        public static string GetFormattedString(long pBytes, UnitType pUnitType, int pDecimalPlaces)
        {
            return CommonHelpFunctions.FormatWithDecimalPlaces(GetFormattedValue(pBytes, pUnitType, out pUnitType), pDecimalPlaces) + " " + GetSizeUnitString(pUnitType);
        }
        
        public virtual bool IsZero ( )
        {
            return ( Size == 0 && Allocated == 0 );
        }
        
        public virtual void Reset()
        {
            Size = 0;
            Allocated = 0;
            Compression = CompressionStates.None;
        }
        
        /// <summary>
        /// Compares the selected view's plain values; a null pOtherObject throws
        /// NullReferenceException.
        /// </summary>
        public virtual int CompareTo ( BasicSizeData pOtherObject, ViewType pComparisonCriterion )
        {
            return GetPlainValue(pComparisonCriterion).CompareTo( pOtherObject.GetPlainValue(pComparisonCriterion) );
        }
        #endregion

        #region helping functions
        /// <summary>
        /// Works on the absolute value so negative amounts scale the same way, and counts divisions
        /// while the value is above 1024. For example, 1,572,864 becomes 1536 and then 1.5, which
        /// gives unit 2 (Mega in cSizeUnit's order). Exactly 1024 is not divided and stays at unit
        /// 0, the byte entry, because the test is strictly greater.
        /// </summary>
        static double FormatValueForMixedUnitType(long pSizeValue, out UnitType pUsedUnitType)
        {
            double sizeInternalDisplayValue = pSizeValue;
            bool isValueNegative = false;
            
            if (sizeInternalDisplayValue < 0)
            {
                isValueNegative = true;
                sizeInternalDisplayValue *= (-1); // switch sign
            }
            
            int sizeDivisionsCount = 0;
            while (sizeInternalDisplayValue > 1024)
            {
                sizeInternalDisplayValue /= 1024;
                sizeDivisionsCount++;
            }
            
            if (isValueNegative)
            {
                sizeInternalDisplayValue *= (-1); // switch back sign
            }
            
            pUsedUnitType = (UnitType)sizeDivisionsCount;
            
            return sizeInternalDisplayValue;
        }
        
        /// <summary>
        /// Suffixes indexed by unit number from 0 for bytes up to 5. GetSizeUnitString indexes the
        /// array directly, so a unit outside 0..5 throws IndexOutOfRangeException.
        /// </summary>
        private static readonly string[] cSizeUnit =
        {
            " " + Cysaren.TreeSize.Properties.Resources.BasicSizeData_SizeUnit_Byte , 
            Cysaren.TreeSize.Properties.Resources.BasicSizeData_SizeUnit_Kilo,
            Cysaren.TreeSize.Properties.Resources.BasicSizeData_SizeUnit_Mega,
            Cysaren.TreeSize.Properties.Resources.BasicSizeData_SizeUnit_Giga,
            Cysaren.TreeSize.Properties.Resources.BasicSizeData_SizeUnit_Tera,
            Cysaren.TreeSize.Properties.Resources.BasicSizeData_SizeUnit_Peta
        };

        private static string GetSizeUnitString(UnitType pUnitType)
        {
            return cSizeUnit[(int)pUnitType];
        }
        
        /// <summary>
        /// Lets subclasses reject negative counts with ArgumentOutOfRangeException naming the given
        /// parameter.
        /// </summary>
        protected static void ValidateRange ( string pSizeParameterName, long pSizeParameter )
        {
            if ( pSizeParameter < 0 )
            {
                throw new ArgumentOutOfRangeException (pSizeParameterName, "Value must be greater or equal than zero.");
            }
        }
        #endregion
    }
}
