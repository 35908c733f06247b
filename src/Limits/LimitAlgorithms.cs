/*
 * Turns tolerances, predefined limits and a nominal value into effective limits and limit usages.
 * GetLimit either passes a fixed limit through or has CalculateAutoLimit scale each tolerance side
 * toward a reference value taken from a CoreLimitContext built by GetEffectiveLimitContext.
 * GetLimitUsage builds the same kind of context from a limit and asks it for the signed usage
 * ratio. Natural boundaries either drop a side or become the reference value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenlelio.WELVIREL.PiWeb.Metrology.Configuration;
using Zenlelio.WELVIREL.PiWeb.Metrology.Precision;
using Common;

namespace Zenlelio.WELVIREL.PiWeb.Metrology.Limits
{
    /// <summary>
    /// Calculates measurement limits considering fixed limits and derived limits.
    /// </summary>
    public static class LimitAlgorithms
    {
        /// <summary>
        /// The calculated interval is used when autoLimit is set; either way, sides flagged natural
        /// are then removed.
        /// </summary>
        public static Tolerance GetControlChartInterval(bool autoLimit, Tolerance intervalFromDatabase, Tolerance intervalFromCalculation, bool lowerBoundaryIsNatural, bool upperBoundaryIsNatural)
        {
            return GetNaturalBoundedLimit(autoLimit ? intervalFromCalculation : intervalFromDatabase, lowerBoundaryIsNatural, upperBoundaryIsNatural);
        }

        public static Tolerance GetLimit(bool autoLimit, ToleranceUsageMode toleranceUsageMode, double autoLimitToleranceUsage, Tolerance limit, Tolerance tolerance, double? nominalValue, bool lowerBoundaryIsNatural, bool upperBoundaryIsNatural)
        {
            // A fixed limit is returned unchanged, so the natural-boundary flags do not affect it.
            if (!autoLimit)
                return limit;

            return CalculateAutoLimit(toleranceUsageMode, autoLimitToleranceUsage, limit, tolerance, nominalValue, lowerBoundaryIsNatural, upperBoundaryIsNatural);
        }

        public static Tolerance CalculateAutoLimit(ToleranceUsageMode toleranceUsageMode, double toleranceUsageFactor, Tolerance preDefinedLimit, Tolerance tolerance, double? nominalValue, bool lowerBoundaryIsNatural, bool upperBoundaryIsNatural)
        {
            var relativeLimitContext = GetEffectiveLimitContext(toleranceUsageMode, tolerance, nominalValue, lowerBoundaryIsNatural, upperBoundaryIsNatural);

            // A predefined side always wins, and a side is derived only if the raw tolerance has
            // that side. Example: tolerance (8, 12), nominal 10 and factor 0.8 give (8.4, 11.6); a
            // predefined upper limit of 11 gives (8.4, 11).
            double? lowerBoundary = preDefinedLimit.LowerTol ?? (tolerance.LowerTol == null ? null : relativeLimitContext.CalculateDerivedLowerLimit(toleranceUsageFactor));
            double? upperBoundary = preDefinedLimit.UpperTol ?? (tolerance.UpperTol == null ? null : relativeLimitContext.CalculateDerivedUpperLimit(toleranceUsageFactor));

            return new Tolerance(lowerBoundary, upperBoundary);
        }

        public static Tolerance GetNaturalBoundedLimit(Tolerance limit, bool lowerBoundaryIsNatural, bool upperBoundaryIsNatural)
        {
            double? lowerBoundary = limit.LowerTol.HasValue && !lowerBoundaryIsNatural ? limit.LowerTol : null;
            double? upperBoundary = limit.UpperTol.HasValue && !upperBoundaryIsNatural ? limit.UpperTol : null;

            return new Tolerance(lowerBoundary, upperBoundary);
        }

        internal static CoreLimitContext GetEffectiveLimitContext(ToleranceUsageMode toleranceUsageMode, Tolerance tolerance, double? nominalValue, bool lowerBoundaryIsNatural, bool upperBoundaryIsNatural)
        {
            // The nominal counts only if it is present, the limit is not unbounded and the nominal
            // is not outside the limit.
            bool ValidateNominalValue(Tolerance limit)
            {
                return !limit.IsUnbounded && nominalValue != null && !ValueIsOutOfLimit(nominalValue.Value, limit);
            }

            bool nominalValueIsInsideTolerance = ValidateNominalValue(tolerance);

            // A missing tolerance side is filled with the nominal value, but only when the nominal
            // passes that check.
            double? effectiveLowerBoundary = tolerance.LowerTol ?? (nominalValueIsInsideTolerance ? nominalValue : null);
            double? effectiveUpperBoundary = tolerance.UpperTol ?? (nominalValueIsInsideTolerance ? nominalValue : null);
            double? effectiveReferenceValue;

            // natural boundary
            if (lowerBoundaryIsNatural && !upperBoundaryIsNatural)
            {
                // With only the lower side natural, usage is measured from the lower boundary, so
                // a value at that boundary has usage 0.
                effectiveReferenceValue = effectiveLowerBoundary;
            }
            else if (!lowerBoundaryIsNatural && upperBoundaryIsNatural)
            {
                effectiveReferenceValue = effectiveUpperBoundary;
            }
            else
            {
                // When neither side or both sides are natural, MiddleOfTolerance mode uses the
                // middle. Any other mode uses the nominal, or the middle if the nominal is missing
                // or outside the effective boundaries.
                double? midTol = new Tolerance(effectiveLowerBoundary, effectiveUpperBoundary).MidTol;
                if (toleranceUsageMode == ToleranceUsageMode.MiddleOfTolerance)
                {
                    effectiveReferenceValue = midTol;
                }
                else
                {
                    effectiveReferenceValue = ValidateNominalValue(new Tolerance(effectiveLowerBoundary, effectiveUpperBoundary)) ? nominalValue : midTol;
                }
            }

            return new CoreLimitContext(effectiveLowerBoundary, effectiveUpperBoundary, effectiveReferenceValue);
        }

        public static double? GetLimitUsage(double? actual, Tolerance limit, double? nominalValue, int? decimals, bool lowerBoundaryIsNatural, bool upperBoundaryIsNatural, ToleranceUsageMode toleranceUsageMode)
        {
            if (limit.IsUnbounded || actual == null)
                return null;

            // The limit serves as the boundaries. Example: limit (8, 12) and reference 10: actual
            // 11 gives 1 / (12 - 10) = 0.5, and actual 9 gives -1 / (10 - 8) = -0.5.
            double? usage = GetEffectiveLimitContext(toleranceUsageMode, limit, nominalValue, lowerBoundaryIsNatural, upperBoundaryIsNatural).CalculateLimitUsage(actual.Value);
            if (!usage.HasValue)
                return null;
            // Digits are decimals + 2, at least 6 and at most MaxPrecision, and missing decimals
            // count as 4. Example: decimals 5 gives 7 digits, none gives 6, and 15 gives 15.
            return Math.Round(usage.Value, Math.Min(Math.Max((decimals ?? 4) + 2, 6), DecimalPrecisionValidator.MaxPrecision), MidpointRounding.AwayFromZero);
        }

        public static WellKnownToleranceLimits? ValueIsOutOfLimit(double? value, IEnumerable<ToleranceLimits> limitDefinitions, Func<ToleranceLimits, Tolerance> getLimit)
        {
            if (!value.HasValue || limitDefinitions == null)
                return null;

            // Definitions are checked from last to first, so a later definition takes precedence
            // when several are violated.
            foreach (var limitDef in limitDefinitions.Reverse())
            {
                Tolerance limit = getLimit(limitDef);

                if (ValueIsOutOfLimit(value.Value, limit))
                    return limitDef.WellKnownLimitKey;
            }

            return null;
        }

        public static bool ValueIsOutOfLimit(double value, Tolerance limit)
        {
            // An unbounded limit is never violated.
            return !limit.IsUnbounded && !limit.Contains(value);
        }
    }
}
