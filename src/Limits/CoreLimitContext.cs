using Common;
using Zenlelio.WELVIREL.PiWeb.Common.Util;

namespace Zenlelio.WELVIREL.PiWeb.Metrology.Limits
{
    /// <summary>
    /// Holds the effective boundaries and the reference value. Any of them may be null, and a
    /// calculation that needs a null one returns null.
    /// </summary>
    internal class CoreLimitContext
    {
        public CoreLimitContext(double? lowerBoundary, double? upperBoundary, double? referenceValue)
        {
            this.LowerBoundary = lowerBoundary;
            this.UpperBoundary = upperBoundary;
            this.ReferenceValue = referenceValue;
        }

        public double? LowerBoundary { get; }
        public double? UpperBoundary { get; }
        public double? ReferenceValue { get; }

        // ===== RELATIVE LIMITS AKA AUTO LIMITS =====

        /// <summary>
        /// Derived limit from upper boundary:
        /// derivedUpperLimit = nominal + (upperBoundary - nominal) * limitUsageFactor
        /// e.g., nominal=10, boundary=12, factor=0.8 → 10 + (12-10)*0.8 = 11.6
        /// </summary>
        public double? CalculateDerivedUpperLimit(double usageFactor)
        {
            if (!this.UpperBoundary.HasValue || !this.ReferenceValue.HasValue)
                return null;

            return CalculateLimitValue(this.UpperBoundary.Value, this.ReferenceValue.Value, usageFactor);
        }

        /// <summary>
        /// Derived limit from lower boundary:
        /// derivedLowerLimit = nominal + (lowerBoundary - nominal) * limitUsageFactor
        /// e.g., nominal=10, boundary=8, factor=0.8 → 10 + (8-10)*0.8 = 8.4
        /// </summary>
        public double? CalculateDerivedLowerLimit(double usageFactor)
        {
            if (!this.LowerBoundary.HasValue || !this.ReferenceValue.HasValue)
                return null;

            return CalculateLimitValue(this.LowerBoundary.Value, this.ReferenceValue.Value, usageFactor);
        }

        /// <summary>
        /// Derived tolerance from both boundaries:
        /// calls CalculateDerivedLowerLimit and CalculateDerivedUpperLimit
        /// e.g., derivedLowerLimit=8.4, derivedUpperLimit=11.6 → Tolerance(8.4, 11.6)
        /// </summary>
        public Tolerance CalculateDerivedLimit(double usageFactor)
        {
            var derivedLowerBoundary = this.CalculateDerivedLowerLimit(usageFactor);
            var derivedUpperBoundary = this.CalculateDerivedUpperLimit(usageFactor);
            return new Tolerance(derivedLowerBoundary, derivedUpperBoundary);
        }

        private static double CalculateLimitValue(double boundary, double referenceValue, double usageFactor)
        {
            // Interpolates from the reference towards the boundary. A factor of 1 gives the
            // boundary, 0 gives the reference, and values above 1 go past the boundary.
            return referenceValue + (boundary - referenceValue) * usageFactor;
        }

        // ===== DISTANCE CALCULATIONS =====

        /// <summary>
        /// Calculates distance from reference value:
        /// For actual < reference: distance = reference - lowerBoundary
        /// For actual ≥ reference: distance = upperBoundary - reference
        /// </summary>
        public double? CalculateLimitDistance(double value)
        {
            return this.CalculateDistance(value, this.LowerBoundary, this.UpperBoundary);
        }

        /// <summary>
        /// Passes the value as both boundaries, which gives its absolute distance from the
        /// reference. With reference 10, both 8 and 12 give 2.
        /// </summary>
        public double? CalculateDistance(double value)
        {
            return this.CalculateDistance(value, value, value);
        }

        private double? CalculateDistance(double value, double? lowerBoundary, double? upperBoundary)
        {
            if (!this.ReferenceValue.HasValue)
                return null;

            // ReSharper disable once PossibleInvalidOperationException
            return value.IsLessThan(this.ReferenceValue.Value, 1e-12) ? this.ReferenceValue - lowerBoundary : upperBoundary - this.ReferenceValue;
        }

        // ===== USAGE CALCULATIONS =====

        /// <summary>
        /// Calculates limit usage ratio as deviation/distance, where:
        /// - Distance is boundary - reference (upper or lower)
        /// - Deviation is actual - reference
        /// </summary>
        public double? CalculateLimitUsage(double actual)
        {
            if (!this.ReferenceValue.HasValue)
                return null;

            var limitDistance = this.CalculateLimitDistance(actual);
            // The deviation is signed while the distance is positive on both sides, so usage is
            // negative below the reference. With reference 10 and lower 8, actual 9 gives -0.5.
            // With upper 12, actual 11.5 gives 0.75.
            var deviation = actual - this.ReferenceValue;

            if (!limitDistance.HasValue || !deviation.HasValue)
                return null;

            if (limitDistance.Value.IsEqualTo(0, 1e-6)) // <- if limitDistance is 0 (zero), the limit usage function will not work (nominal value == limit value)
            {
                return deviation.Value.IsEqualTo(0, 1e-6) ? 0 : null; // if deviation is 0 too, the limit usage is 0 (actual == nominal == limit value)
            }

            return deviation / limitDistance;
        }
    }
}
