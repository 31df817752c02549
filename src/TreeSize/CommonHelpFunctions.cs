/*
 * Formats a number with a chosen count of fixed decimal places in the current culture, e.g.
 * 3.14159 with 2 gives "3.14", or "3,14" where comma is the decimal separator.
 */
using System;
using System.Globalization;



namespace Cysaren.TreeSize
{
    internal static class CommonHelpFunctions
    {
        public static string FormatWithDecimalPlaces(double pValue, int pDecimalPlaces)
        {
            if (pDecimalPlaces < 0)
            {
                // A negative count would build an invalid "F" format specifier, so it is rejected
                // here.
                throw new ArgumentOutOfRangeException("pDecimalPlaces", "Value must be greater or equal than zero.");
            }



            return String.Format(CultureInfo.CurrentCulture, "{0:F" + pDecimalPlaces + "}", pValue);
        } // FormatWithDecimalPlaces
    }
}
