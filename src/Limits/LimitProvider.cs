/*
 * Reads a measurement's tolerance, limit and boundary-kind attributes through an
 * IAttributeValueProvider and turns them into Tolerance values. GetTolerance builds the tolerance
 * from absolute or nominal-relative attributes. GetLimit combines that tolerance with the stored
 * values of a limit definition and the natural-boundary flags, then hands them to
 * LimitAlgorithms.GetLimit. Attributes are read anew on each call and nothing is cached.
 */
using System;
using Common;
using Zenlelio.WELVIREL.PiWeb.Api.Common.Data.WellKnownCatalogEntries;
using Zenlelio.WELVIREL.PiWeb.Api.Common.Data.WellKnownCatalogEntries.Attributes;
using Zenlelio.WELVIREL.PiWeb.Metrology.Configuration;
using Zenlelio.WELVIREL.PiWeb.Metrology.Attributes;

namespace Zenlelio.WELVIREL.PiWeb.Metrology.Limits
{
    public class LimitProvider : ILimitProvider
    {
        private readonly IAttributeValueProvider _AttributeValueProvider;

        public LimitProvider(IAttributeValueProvider attributeValueProvider)
        {
            this._AttributeValueProvider = attributeValueProvider ?? throw new ArgumentNullException(nameof(attributeValueProvider));
        }

        #region private methods
        private static BoundaryKindType GetBoundaryKindType(IAttributeValueProvider attributeValueProvider, ushort boundaryKey)
        {
            // A missing catalog entry index becomes -1. Only the two boundary-kind entries map to
            // a kind; any other index gives None.
            switch (attributeValueProvider.GetCatalogEntryIndex(boundaryKey) ?? -1)
            {
                case (int)WellKnownCatalogEntries.BoundaryKind.LimitValue:
                    return BoundaryKindType.LimitValue;
                case (int)WellKnownCatalogEntries.BoundaryKind.NaturalLimit:
                    return BoundaryKindType.NaturalLimit;
                default:
                    return BoundaryKindType.None;
            }
        }

        #endregion

        public Tolerance GetTolerance()
        {
            double? tolerancePlus = this._AttributeValueProvider.GetDoubleAttributeValue(WellKnownMeasurementAttribute.TolerancePlusAttribute.Key);
            double? toleranceMinus = this._AttributeValueProvider.GetDoubleAttributeValue(WellKnownMeasurementAttribute.ToleranceMinusAttribute.Key);
            // The relative attributes are used only when both absolute attributes are missing; if
            // just one is present, the other side stays null.
            if (!tolerancePlus.HasValue &&
                !toleranceMinus.HasValue)
            {
                // Lifted nullable addition leaves a side null when the nominal or its relative
                // value is missing. Example: nominal 10, plus 0.5 and minus -0.3 give (9.7, 10.5).
                double? nominalValue = this._AttributeValueProvider.GetDoubleAttributeValue(WellKnownMeasurementAttribute.NominalValueAttribute.Key);
                tolerancePlus = nominalValue + this._AttributeValueProvider.GetDoubleAttributeValue(WellKnownMeasurementAttribute.TolerancePlusValueAttribute.Key);
                toleranceMinus = nominalValue + this._AttributeValueProvider.GetDoubleAttributeValue(WellKnownMeasurementAttribute.ToleranceMinusValueAttribute.Key);
            }

            return new Tolerance(toleranceMinus, tolerancePlus);
        }

        public Tolerance GetLimit(ToleranceLimits limit, ToleranceUsageMode toleranceUsageMode)
        {
            // The None key stands for the tolerance itself rather than a separate limit.
            if (limit.WellKnownLimitKey == WellKnownToleranceLimits.None)
            {
                return this.GetTolerance();
            }

            // The usage percentage is scaled to a factor, so 80 becomes 0.8. The stored limit
            // values are read through the definition's own attribute keys.
            return LimitAlgorithms.GetLimit(
                    limit.AutoLimit,
                    toleranceUsageMode,
                    limit.AutoLimitToleranceUsage / 100.0,
                    new Tolerance(this._AttributeValueProvider.GetDoubleAttributeValue(limit.LowerLimitKey), this._AttributeValueProvider.GetDoubleAttributeValue(limit.UpperLimitKey)),
                    this.GetTolerance(),
                    this._AttributeValueProvider.GetDoubleAttributeValue(WellKnownMeasurementAttribute.NominalValueAttribute.Key),
                    this.IsLowerBoundaryNatural(),
                    this.IsUpperBoundaryNatural());
        }

        public Tolerance GetLimit(WellKnownToleranceLimits limit, ToleranceLimitsConfiguration limitsConfiguration)
        {
            // The definition is resolved through the configuration's indexer, together with that
            // configuration's tolerance usage mode.
            return this.GetLimit(limitsConfiguration[limit], limitsConfiguration.ToleranceUsageMode);
        }

        public bool IsLowerBoundaryNatural()
        {
            // Only the NaturalLimit entry counts; a plain limit value or a missing entry means the
            // boundary is not natural.
            return GetBoundaryKindType(this._AttributeValueProvider, WellKnownMeasurementAttribute.LimitLowerBoundaryKindAttribute.Key) ==
                   BoundaryKindType.NaturalLimit;
        }

        public bool IsUpperBoundaryNatural()
        {
            return GetBoundaryKindType(this._AttributeValueProvider, WellKnownMeasurementAttribute.LimitUpperBoundaryKindAttribute.Key) ==
                   BoundaryKindType.NaturalLimit;
        }
    }
}
