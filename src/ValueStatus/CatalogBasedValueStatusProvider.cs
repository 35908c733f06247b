/*
 * Derives a measured value's status from a measurement value catalog. The value is taken as a
 * catalog entry key, and the catalog is identified by a GUID stored in a string attribute. The
 * entry's status color attribute is the result when it names a defined MeasuredValueStatus.
 * Without a catalog, an entry or a valid color, a fixed mapping of the key is used instead.
 */
using Zenlelio.WELVIREL.PiWeb.Common.Util;
using Zenlelio.WELVIREL.PiWeb.Api.Common.Data.WellKnownCatalogEntries;
using Zenlelio.WELVIREL.PiWeb.Api.Common.Data.WellKnownCatalogEntries.Attributes;
using Zenlelio.WELVIREL.PiWeb.Metrology.Attributes;

namespace Zenlelio.WELVIREL.PiWeb.Metrology.ValueStatus
{
    public class CatalogBasedValueStatusProvider : IValueStatusProvider
    {
        #region private members
        private readonly IAttributeValueProvider _AttributeValueProvider;
        private readonly ICatalogEntryValueProvider _CatalogEntryValueProvider;
        #endregion

        #region constructor
        public CatalogBasedValueStatusProvider(IAttributeValueProvider attributeValueProvider, ICatalogEntryValueProvider catalogEntryValueProvider)
        {
            this._AttributeValueProvider = attributeValueProvider ?? throw new System.ArgumentNullException(nameof(attributeValueProvider));
            this._CatalogEntryValueProvider = catalogEntryValueProvider ?? throw new System.ArgumentNullException(nameof(catalogEntryValueProvider));
        }
        #endregion

        #region private methods

        private MeasuredValueStatus? GetStatus(short catalogEntryKey)
        {
            int? loResultStatusColorIndex = this.GetStatusColorIndex(catalogEntryKey);

            // Enum.IsDefined rejects color indexes with no MeasuredValueStatus member, so no
            // undefined value is cast and the caller falls back to the fixed mapping.
            if (loResultStatusColorIndex != null
                && System.Enum.IsDefined(typeof(MeasuredValueStatus), loResultStatusColorIndex))
            {
                return (MeasuredValueStatus)loResultStatusColorIndex.Value;
            }

            return null;
        }

        private static System.Guid? GetMeasurementValueCatalogUuid(IAttributeValueProvider attributeValueProvider)
        {
            string lsMeasurementValueCatalogIdAsString = attributeValueProvider.GetStringAttributeValue(WellKnownMeasurementAttribute.MeasurementValueCatalogIdAttribute.Key);
            // An empty or unparsable identifier yields null rather than an exception.
            if (string.IsNullOrEmpty(lsMeasurementValueCatalogIdAsString)
                || !System.Guid.TryParse(lsMeasurementValueCatalogIdAsString, out System.Guid loMeasurementValueCatalogUuid))
                return null;

            return loMeasurementValueCatalogUuid;
        }

        private int? GetStatusColorIndex(short catalogEntryKey)
        {
            System.Guid? loMeasurementValueCatalogId = GetMeasurementValueCatalogUuid(this._AttributeValueProvider);
            // Without a catalog identifier, no catalog lookup is made.
            if (!loMeasurementValueCatalogId.HasValue)
                return null;
            return this._CatalogEntryValueProvider.GetIntAttributeValue(loMeasurementValueCatalogId.Value, catalogEntryKey, WellKnownMeasurementValueAttribute.AttributeValueStatusColorAttribute.Key);
        }
        #endregion

        public MeasuredValueStatus GetStatus(double? value)
        {
            if (!value.HasValue)
                return MeasuredValueStatus.None;

            // A value that cannot be converted to a short key yields None.
            if (!TryConvert.ToInt16(value.Value, out short lnInside))
                return MeasuredValueStatus.None;

            MeasuredValueStatus? loResultStatusFromCatalog = GetStatus(lnInside);

            // A status found in the catalog takes precedence over the fixed mapping below.
            if (loResultStatusFromCatalog != null)
            {
                return loResultStatusFromCatalog.Value;
            }

            // In the fallback, InsideNone gives None and InsideGreen gives Green. Every other key,
            // including unknown ones, gives Red.
            switch (lnInside)
            {
                case (short)WellKnownMeasurementValueCatalogEntries.MeasurementValue.InsideNone:
                    return MeasuredValueStatus.None;
                case (short)WellKnownMeasurementValueCatalogEntries.MeasurementValue.InsideGreen:
                    return MeasuredValueStatus.Green;
                default:
                    return MeasuredValueStatus.Red;
            }
        }
    }
}
