/*
 * Holds the four tolerance bands (Warning, Control, Tolerance and Scrap) together with the bands
 * chosen for the yellow and red ranges and the tolerance usage mode, as one JSON settings object.
 * Callers reach a band by kind through the indexer, or walk all four in their configured order
 * through Limits. Clone copies the object by serializing and deserializing it with
 * Newtonsoft.Json. Equality compares every band and every setting.
 */
using Newtonsoft.Json;

namespace Zenlelio.WELVIREL.PiWeb.Metrology.Configuration
{
    using global::Common;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class ToleranceLimitsConfiguration
    {
        public static readonly string FileName = "ToleranceLimits.settings";

        /// <summary>
        /// A single instance built by the parameterless constructor. Its bands and range settings
        /// are mutable, so any change is seen by every reader of Default, while Clone gives an
        /// independent copy.
        /// </summary>
        public static readonly ToleranceLimitsConfiguration Default =
            new ToleranceLimitsConfiguration();

        public ToleranceLimitsConfiguration()
        {
            // Default order is Warning 0, Control 1, Tolerance 2, Scrap 3. Only Warning starts
            // with AutoLimit on, at a usage of 75.
            WarningLimits = new ToleranceLimits(WellKnownToleranceLimits.Warning, 0)
            {
                AutoLimit = true,
                AutoLimitToleranceUsage = 75
            };
            ControlLimits = new ToleranceLimits(WellKnownToleranceLimits.Control, 1);
            ToleranceLimits = new ToleranceLimits(WellKnownToleranceLimits.Tolerance, 2);
            ScrapLimits = new ToleranceLimits(WellKnownToleranceLimits.Scrap, 3);
            // The yellow range starts at the Warning band and the red range at the Tolerance band.
            YellowRangeLimit = WellKnownToleranceLimits.Warning;
            RedRangeLimit = WellKnownToleranceLimits.Tolerance;
            ToleranceUsageMode = ToleranceUsageMode.NominalValue;
        }

        /// <summary>
        /// This overload sets only the four bands. YellowRangeLimit and RedRangeLimit keep their
        /// enum's default value, and ToleranceUsageMode is NominalValue, its zero value.
        /// </summary>
        public ToleranceLimitsConfiguration(ToleranceLimits warningLimits, ToleranceLimits controlLimits, ToleranceLimits toleranceLimits, ToleranceLimits scrapLimits)
        {
            WarningLimits = warningLimits ?? throw new ArgumentNullException(nameof(warningLimits));
            ControlLimits = controlLimits ?? throw new ArgumentNullException(nameof(controlLimits));
            ToleranceLimits = toleranceLimits ?? throw new ArgumentNullException(nameof(toleranceLimits));
            ScrapLimits = scrapLimits ?? throw new ArgumentNullException(nameof(scrapLimits));
        }

        [JsonProperty]
        public ToleranceLimits ToleranceLimits { get; private set; }
        [JsonProperty]
        public ToleranceLimits WarningLimits { get; private set; }
        [JsonProperty]
        public ToleranceLimits ScrapLimits { get; private set; }
        [JsonProperty]
        public ToleranceLimits ControlLimits { get; private set; }
        [JsonProperty]
        public WellKnownToleranceLimits YellowRangeLimit { get; set; }
        [JsonProperty]
        public WellKnownToleranceLimits RedRangeLimit { get; set; }
        [JsonProperty]
        public ToleranceUsageMode ToleranceUsageMode { get; set; }

        /// <summary>
        /// Kinds other than the four bands give null, so callers must check the result.
        /// </summary>
        public ToleranceLimits this[WellKnownToleranceLimits type]
        {
            get
            {
                switch (type)
                {
                    case WellKnownToleranceLimits.Tolerance:
                        return ToleranceLimits;
                    case WellKnownToleranceLimits.Warning:
                        return WarningLimits;
                    case WellKnownToleranceLimits.Control:
                        return ControlLimits;
                    case WellKnownToleranceLimits.Scrap:
                        return ScrapLimits;
                    default:
                        return null;
                }
            }
        }

        [JsonIgnore]
        public IEnumerable<ToleranceLimits> Limits => new[] { WarningLimits, ControlLimits, ToleranceLimits, ScrapLimits }.OrderBy(l => l.Order);

        public ToleranceLimitsConfiguration Clone()
        {
            // Only what the serializer writes survives the JSON round trip, and the copy holds its
            // own ToleranceLimits objects rather than sharing the original's.
            return JsonConvert.DeserializeObject<ToleranceLimitsConfiguration>(JsonConvert.SerializeObject(this));
        }

        public override int GetHashCode()
        {
            // ReSharper disable NonReadonlyFieldInGetHashCode
            var hashCode = 1009;
            // Folds in the bands and settings in the same order that Equals compares them, using
            // each band's ToleranceLimits hash.
            hashCode = unchecked(hashCode * 9176 + WarningLimits.GetHashCode());
            hashCode = unchecked(hashCode * 9176 + ControlLimits.GetHashCode());
            hashCode = unchecked(hashCode * 9176 + ToleranceLimits.GetHashCode());
            hashCode = unchecked(hashCode * 9176 + ScrapLimits.GetHashCode());
            hashCode = unchecked(hashCode * 9176 + YellowRangeLimit.GetHashCode());
            hashCode = unchecked(hashCode * 9176 + RedRangeLimit.GetHashCode());
            hashCode = unchecked(hashCode * 9176 + ToleranceUsageMode.GetHashCode());

            return hashCode;
            // ReSharper restore NonReadonlyFieldInGetHashCode
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;

            var other = obj as ToleranceLimitsConfiguration;

            // Bands are compared with ToleranceLimits.Equals, so each must match in kind, order,
            // resolved name and auto-limit settings.
            return other != null &&
                   other.WarningLimits.Equals(WarningLimits) &&
                   other.ControlLimits.Equals(ControlLimits) &&
                   other.ToleranceLimits.Equals(ToleranceLimits) &&
                   other.ScrapLimits.Equals(ScrapLimits) &&
                   other.YellowRangeLimit == YellowRangeLimit &&
                   other.RedRangeLimit == RedRangeLimit &&
                   other.ToleranceUsageMode == ToleranceUsageMode;
        }
    }
}
