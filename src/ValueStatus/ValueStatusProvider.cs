/*
 * Picks the status strategy for a measurement once, at construction. MultiOut characteristics get
 * a CatalogBasedValueStatusProvider. All other characteristics get a
 * LimitBasedValueStatusProvider, whose red and yellow limits come from the configuration through a
 * LimitProvider. GetStatus only delegates to the chosen provider, so attribute changes after
 * construction do not alter the limits in use.
 */
using Common;
using Zenlelio.WELVIREL.PiWeb.Api.Common.Data.WellKnownCatalogEntries;
using Zenlelio.WELVIREL.PiWeb.Api.Common.Data.WellKnownCatalogEntries.Attributes;
using Zenlelio.WELVIREL.PiWeb.Metrology.Attributes;
using Zenlelio.WELVIREL.PiWeb.Metrology.Configuration;
using Zenlelio.WELVIREL.PiWeb.Metrology.Limits;

namespace Zenlelio.WELVIREL.PiWeb.Metrology.ValueStatus
{
    public class ValueStatusProvider : IValueStatusProvider
    {
        #region constructor
        /// <param name="attributeValueProvider">to react on attributes LimitRedRange and LimitYellowRange</param>
        /// <param name="catalogEntryValueProvider">to react on catalog MeasurementValues</param>
        /// <param name="limitsConfiguration">to determine the calculation of "auto" limits</param>
        public ValueStatusProvider(IAttributeValueProvider attributeValueProvider, ICatalogEntryValueProvider catalogEntryValueProvider, ToleranceLimitsConfiguration limitsConfiguration)
        {
            if (attributeValueProvider == null)
                throw new System.ArgumentNullException(nameof(attributeValueProvider));

            if (catalogEntryValueProvider == null)
                throw new System.ArgumentNullException(nameof(catalogEntryValueProvider));

            if (limitsConfiguration == null)
                throw new System.ArgumentNullException(nameof(limitsConfiguration));

            // For MultiOut the limits are never computed; the catalog alone decides the status.
            if (GetCharacteristicType(attributeValueProvider) == WellKnownCatalogEntries.Characteristic.Type.MultiOut)
            {
                this.ActiveValueStatusProvider = new CatalogBasedValueStatusProvider(attributeValueProvider, catalogEntryValueProvider);
                return;
            }

            LimitProvider lLimitProvider = new LimitProvider(attributeValueProvider);

            // The configuration's RedRangeLimit and YellowRangeLimit keys choose which definitions
            // act as the red and yellow limits. Both are computed only here, from the attribute
            // values at construction time.
            Tolerance lRedRange = lLimitProvider.GetLimit(limitsConfiguration[limitsConfiguration.RedRangeLimit], limitsConfiguration.ToleranceUsageMode);
            Tolerance lYellowRange = lLimitProvider.GetLimit(limitsConfiguration[limitsConfiguration.YellowRangeLimit], limitsConfiguration.ToleranceUsageMode);

            this.ActiveValueStatusProvider = new LimitBasedValueStatusProvider(lRedRange, lYellowRange);
        }
        #endregion

        private static WellKnownCatalogEntries.Characteristic.Type GetCharacteristicType(IAttributeValueProvider attributeValueProvider)
        {
            // Only MultiOut and Real are recognised; a missing or other index gives None.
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

        /// <summary>
        /// The constructor sets this property on both branches, so it is never null after
        /// construction.
        /// </summary>
        public IValueStatusProvider ActiveValueStatusProvider
        {
            get;
        }

        public MeasuredValueStatus GetStatus(double? value)
        {
            return this.ActiveValueStatusProvider.GetStatus(value);
        }
    }
}
