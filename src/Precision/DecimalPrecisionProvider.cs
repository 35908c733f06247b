using System;
using System.Linq;

namespace Zenlelio.WELVIREL.PiWeb.Metrology.Precision
{
    /// <summary>
    /// Provides methods to format and determine the decimal precision of numeric values.
    /// </summary>
    public static class DecimalPrecisionProvider
    {
        /// <summary>
        /// Precomputed for precisions 0 to 29. Precision 3 gives "0.000" or "0.###", and 0 gives
        /// "0.".
        /// </summary>
        private static readonly string[] PrecisionToFormat_TrailingZeros_LookupTable = Enumerable.Range(0, 30).Select(i => "0." + new string('0', i)).ToArray();
        private static readonly string[] PrecisionToFormat_NoTrailingZeros_LookupTable = Enumerable.Range(0, 30).Select(i => "0." + new string('#', i)).ToArray();

        /// <summary>
        /// Returns the appropriate format string for a given decimal precision.
        /// </summary>
        public static string PrecisionToFormatString(ushort precision, bool showTrailingZeros = true)
        {
            string[] lookupTable = showTrailingZeros ? PrecisionToFormat_TrailingZeros_LookupTable : PrecisionToFormat_NoTrailingZeros_LookupTable;

            if (precision < lookupTable.Length)
                return lookupTable[precision];

            // for non common values build string immediately
            return "0." + new string(showTrailingZeros ? '0' : '#', precision);
        }

        /// <summary>
        /// Determines the minimal required decimal precision to represent the given value.
        /// It uses the specified precision as the minimum if not null; otherwise, it calculates
        /// the required precision based on the full value and the specified <paramref name="globalDecimalPrecision"/> as maximums.
        /// </summary>
        /// <param name="value">The target value to compute precision for.</param>
        /// <param name="precision">
        /// A user-specified minimum precision.
        /// If null, only the global precision will be considered as the maximum.
        /// </param>
        /// <param name="globalDecimalPrecision">
        /// The default (maximum) precision to use when none is explicitly specified.
        /// </param>
        public static int GetPrecision(double? value, int? precision, int globalDecimalPrecision)
        {
            // if precision is null, fall back to globalDecimalPrecision
            return GetPrecision(value, precision ?? globalDecimalPrecision);
        }

        /// <summary>
        /// Determines the maximum required decimal precision to represent the given value.
        /// </summary>
        public static int GetPrecision(double? value, int precision)
        {
            if (value == null)
                return precision;

            // Only the derived precision is capped at MaxPrecision. A larger precision passed in
            // is returned unchanged.
            int lnMinimalPrecision = Math.Min(DecimalPrecisionValidator.MaxPrecision, GetMinimalPrecision(value.Value));

            // max precision
            return Math.Max(precision, lnMinimalPrecision);
        }

        private static int GetMinimalPrecision(double value)
        {
            // Counts the decimals needed to reach the first significant digit. For 0.0042, log10
            // is about -2.38 and floors to -3, giving 3. Values of 1 or more give 0. Zero, NaN and
            // infinities also give 0.
            double value_log10 = Math.Floor(Math.Log10(Math.Abs(value)));
            int lnResult = double.IsNaN(value_log10) || double.IsInfinity(value_log10) ? 0 : -(int)value_log10;
            return Math.Max(0, lnResult);
        }
    }
}
