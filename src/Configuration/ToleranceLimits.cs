/*
 * Describes one band of tolerance limits as a settings object that Newtonsoft.Json stores. The
 * band's kind decides which pair of attribute keys holds its upper and lower limit values. A
 * localized default name applies unless a custom name is set. Equality and hashing both use the
 * kind, order, resolved name and auto-limit settings.
 */
using Newtonsoft.Json;

namespace Zenlelio.WELVIREL.PiWeb.Metrology.Configuration
{
    using global::Common;
    using Zenlelio.WELVIREL.PiWeb.Api.Common.Data.WellKnownCatalogEntries.Attributes;
    using Zenlelio.WELVIREL.PiWeb.Common.Localization;
    using Zenlelio.WELVIREL.PiWeb.Common.Util;

    public class ToleranceLimits
    {
        /// <summary>
        /// Order is the sort position that ToleranceLimitsConfiguration.Limits uses when listing
        /// bands.
        /// </summary>
        public ToleranceLimits(WellKnownToleranceLimits key, int order)
        {
            WellKnownLimitKey = key;
            Order = order;
        }

        /// <summary>
        /// JsonProperty lets the serializer write this private setter when the object is loaded.
        /// </summary>
        [JsonProperty]
        public WellKnownToleranceLimits WellKnownLimitKey { get; private set; }
        [JsonProperty]
        public int Order { get; set; }

        [JsonIgnore]
        public string DefaultName
        {
            // Rebuilt on every read from the enum value through LocalizableEnumConverter, so the
            // text follows that converter's output.
            get { return new LocalizableEnumConverter(typeof(WellKnownToleranceLimits)).ConvertToString(WellKnownLimitKey); }
        }
        [JsonIgnore]
        public string Name =>
            string.IsNullOrEmpty(CustomName)
                ? DefaultName
                : CustomName;
        [JsonProperty]
        public string CustomName { get; set; }

        [JsonIgnore]
        public ushort UpperLimitKey
        {
            get
            {
                // Warning, Control and Scrap have fixed keys. Tolerance and any other kind use the
                // key of the well-known plus-tolerance attribute.
                switch (WellKnownLimitKey)
                {
                    case WellKnownToleranceLimits.Warning:
                        return 8015;
                    case WellKnownToleranceLimits.Control:
                        return 8013;
                    case WellKnownToleranceLimits.Scrap:
                        return 2115;
                    default:
                        return WellKnownMeasurementAttribute.TolerancePlusAttribute.Key;
                }
            }
        }

        [JsonIgnore]
        public ushort LowerLimitKey
        {
            get
            {
                // Paired case by case with UpperLimitKey; other kinds fall back to the well-known
                // minus-tolerance attribute key.
                switch (WellKnownLimitKey)
                {
                    case WellKnownToleranceLimits.Warning:
                        return 8014;
                    case WellKnownToleranceLimits.Control:
                        return 8012;
                    case WellKnownToleranceLimits.Scrap:
                        return 2114;
                    default:
                        return WellKnownMeasurementAttribute.ToleranceMinusAttribute.Key;
                }
            }
        }

        [JsonProperty]
        public bool AutoLimit { get; set; }

        [JsonProperty]
        public double AutoLimitToleranceUsage { get; set; }

        public override int GetHashCode()
        {
            // ReSharper disable NonReadonlyFieldInGetHashCode
            var hashCode = 1009;
            // The hash starts at 1009 and folds in each field by multiplying by 9176; unchecked
            // lets the product wrap instead of throwing in checked builds.
            hashCode = unchecked(hashCode * 9176 + WellKnownLimitKey.GetHashCode());
            hashCode = unchecked(hashCode * 9176 + Order.GetHashCode());
            // Hashes the resolved Name, as Equals also compares Name rather than CustomName.
            hashCode = unchecked(hashCode * 9176 + Name.GetHashCode());
            hashCode = unchecked(hashCode * 9176 + AutoLimit.GetHashCode());
            hashCode = unchecked(hashCode * 9176 + AutoLimitToleranceUsage.GetHashCode());

            return hashCode;
            // ReSharper restore NonReadonlyFieldInGetHashCode
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;

            var other = obj as ToleranceLimits;

            // Because Name is compared, a band whose CustomName equals its default name counts as
            // equal to one with no custom name. The usage values are compared through IsEqualTo
            // with a tolerance of 1e-12.
            return other != null &&
                   other.WellKnownLimitKey == WellKnownLimitKey &&
                   other.Order == Order &&
                   other.Name == Name &&
                   other.AutoLimit == AutoLimit &&
                   other.AutoLimitToleranceUsage.IsEqualTo(AutoLimitToleranceUsage, 1e-12);
        }
    }
}
