/*
 * Computes the limit usage of a measured value for one measurement. The constructor fixes the
 * attribute source, the limits configuration and a LimitProvider over the same attributes. Each
 * GetLimitUsage call then reads the nominal value, decimal places, characteristic type and
 * boundary kinds, and passes them to LimitAlgorithms.GetLimitUsage. The overload that takes a
 * well-known limit key first resolves the limit through the LimitProvider.
 */
using System;
using Common;
using Zenlelio.WELVIREL.PiWeb.Api.Common.Data.WellKnownCatalogEntries;
using Zenlelio.WELVIREL.PiWeb.Api.Common.Data.WellKnownCatalogEntries.Attributes;
using Zenlelio.WELVIREL.PiWeb.Metrology.Attributes;
using Zenlelio.WELVIREL.PiWeb.Metrology.Configuration;
using Zenlelio.WELVIREL.PiWeb.Metrology.Precision;

namespace Zenlelio.WELVIREL.PiWeb.Metrology.Limits
{
    public class LimitUsageProvider : ILimitUsageProvider
    {
        #region private members
        private readonly IAttributeValueProvider _AttributeValueProvider;
        private readonly ToleranceLimitsConfiguration _LimitsConfiguration;
        private readonly ILimitProvider _LimitProvider;
        #endregion

        #region constructor

        /// <param name="attributeValueProvider">containing the attributes for LimitUsageProvider to calculate the limit usage</param>
        /// <param name="limitsConfiguration">optional - if no configuration is provided, the default configuration is used</param>
        public LimitUsageProvider(IAttributeValueProvider attributeValueProvider, ToleranceLimitsConfiguration limitsConfiguration = null)
        {
            this._AttributeValueProvider = attributeValueProvider ?? throw new ArgumentNullException(nameof(attributeValueProvider));
            // Without a configuration, ToleranceLimitsConfiguration.Default supplies the tolerance
            // usage mode and the limit definitions.
            this._LimitsConfiguration = limitsConfiguration ?? ToleranceLimitsConfiguration.Default;
            this._LimitProvider = new LimitProvider(this._AttributeValueProvider);
        }
        #endregion

        #region private

        private double? GetNominal(IAttributeValueProvider attributeValueProvider)
        {
            return attributeValueProvider.GetDoubleAttributeValue(WellKnownMeasurementAttribute.NominalValueAttribute.Key);
        }

        private int? GetDecimals(IAttributeValueProvider attributeValueProvider)
        {
            // Decimal places outside 0 to MaxPrecision become null. LimitAlgorithms.GetLimitUsage
            // treats null as 4, which gives rounding to 6 digits.
            return DecimalPrecisionValidator.ValidatePrecision(attributeValueProvider.GetIntAttributeValue(WellKnownMeasurementAttribute.DecimalPlacesAttribute.Key));
        }

        private WellKnownCatalogEntries.Characteristic.Type GetCharacteristicType(IAttributeValueProvider attributeValueProvider)
        {
            // Only MultiOut and Real are told apart; a missing or other index maps to None.
            int? lCharacteristicTypeIndex = attributeValueProvider.GetCatalogEntryIndex(WellKnownMeasurementAttribute.CharacteristicTypeAttribute.Key);
            if (!lCharacteristicTypeIndex.HasValue)
            {
                return WellKnownCatalogEntries.Characteristic.Type.None;
            }
            switch (lCharacteristicTypeIndex)
            {
                case (int)WellKnownCatalogEntries.Characteristic.Type.MultiOut:
                    return WellKnownCatalogEntries.Characteristic.Type.MultiOut;
                case (int)WellKnownCatalogEntries.Characteristic.Type.Real:
                    return WellKnownCatalogEntries.Characteristic.Type.Real;
                default:
                    return WellKnownCatalogEntries.Characteristic.Type.None;
            }
        }
        #endregion

        public double? GetLimitUsage(double? value, Tolerance limit)
        {
            // Only MultiOut characteristics get no usage; Real and None both proceed.
            if (this.GetCharacteristicType(this._AttributeValueProvider) == WellKnownCatalogEntries.Characteristic.Type.MultiOut)
            {
                return null; // no limit usage for multi color characteristics
            }

            // The given limit is used as is even when a side is flagged natural; the flags only
            // choose the reference value.
            return LimitAlgorithms.GetLimitUsage(
                value,
                limit,
                this.GetNominal(this._AttributeValueProvider),
                this.GetDecimals(this._AttributeValueProvider),
                this._LimitProvider.IsLowerBoundaryNatural(),
                this._LimitProvider.IsUpperBoundaryNatural(),
                this._LimitsConfiguration.ToleranceUsageMode);
        }

        public double? GetLimitUsage(double? value, WellKnownToleranceLimits limit)
        {
            // The limit is resolved first, so auto limits are derived from the tolerance before
            // usage is measured against them.
            return this.GetLimitUsage(value, this._LimitProvider.GetLimit(limit, this._LimitsConfiguration));
        }
    }
}
