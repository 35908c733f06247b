namespace Zenlelio.WELVIREL.PiWeb.Metrology.Precision
{
    /// <summary>
    /// Provides fixed values and rules for validating decimal precision.
    /// </summary>
    public static class DecimalPrecisionValidator
    {
        /// <summary>
        /// The maximum supported number of decimal places (precision).
        /// This value does not include the digit before the decimal point.
        /// </summary>
        public const int MaxPrecision = 15;

        /// <summary>
        /// Validates the given precision and returns it if the value is not null and valid; otherwise returns null.
        /// A valid precision is greater than or equale to zero, and less than or equal to <c>MaxPrecision</c>.
        /// </summary>
        public static int? ValidatePrecision(int? precision)
        {
            // A null precision and an out-of-range one both give null, so callers cannot tell them
            // apart.
            if (precision is null || !IsValidPrecision(precision.Value))
                return null;
            return precision;
        }

        /// <summary>
        /// Determines whether the given precision value is valid.
        /// A valid precision is greater than or equale to zero, and less than or equal to <c>MaxPrecision</c>.
        /// </summary>
        public static bool IsValidPrecision(int precision)
        {
            // Both bounds are inclusive: 0 and 15 are valid, while -1 and 16 are not.
            return precision >= 0 && precision <= MaxPrecision;
        }

        /// <summary>
        /// Clamps the given precision value so that it is lower than default or equal to <see cref="MaxPrecision"/>.
        /// </summary>
        public static int ClampPrecision(int precision)
        {
            // For example, -3 becomes 0, 20 becomes 15, and 7 stays 7.
            return System.Math.Max(0, System.Math.Min(MaxPrecision, precision));
        }
    }
}
