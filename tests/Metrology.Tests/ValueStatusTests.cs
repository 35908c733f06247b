/*
 * Checks the status of a measured value: for ordinary characteristics it follows the red and
 * yellow range limits of the configuration, for MultiOut characteristics the status color column
 * of a measurement value catalog, and a status is notable or not according to an alarm policy.
 * Nominal and tolerance are given as strings in the first test and are read like numbers.
 */
using System;
using Common;
using Xunit;
using Zenlelio.WELVIREL.PiWeb.AlarmService;
using Zenlelio.WELVIREL.PiWeb.Api.DataService.Rest;
using Zenlelio.WELVIREL.PiWeb.Metrology.Attributes;
using Zenlelio.WELVIREL.PiWeb.Metrology.Configuration;
using Zenlelio.WELVIREL.PiWeb.Metrology.ValueStatus;
using static Zenlelio.WELVIREL.PiWeb.Api.Common.Data.WellKnownCatalogEntries.Attributes.WellKnownMeasurementAttribute;

namespace Zenlelio.WELVIREL.PiWeb.Metrology.Tests
{
    public class ValueStatusTests
    {
        /// <summary>
        /// Lookup that finds nothing, for characteristics that need no catalog.
        /// </summary>
        private static readonly CatalogEntryValueProvider NoCatalogEntries = new CatalogEntryValueProvider((catalogUuid, catalogEntryKey, catalogColumnKey) => null);

        /// <summary>
        /// By default red is the tolerance 9 to 11 and yellow the auto warning limit 10 ∓ 0.75 × 1,
        /// so 9.25 to 10.75: 10.2 and the boundary 9.25 are green, 10.9 lies between the two and is
        /// yellow, 8.9 is outside the tolerance and red.
        /// </summary>
        [Theory]
        [InlineData(null, MeasuredValueStatus.None)]
        [InlineData(10.2, MeasuredValueStatus.Green)]
        [InlineData(9.25, MeasuredValueStatus.Green)]
        [InlineData(10.9, MeasuredValueStatus.Yellow)]
        [InlineData(8.9, MeasuredValueStatus.Red)]
        public void StatusComesFromTheRedAndYellowRangeLimits(double? value, MeasuredValueStatus expected)
        {
            var attributes = Characteristic.With((NominalValueAttribute.Key, "10"), (ToleranceMinusAttribute.Key, "9"), (TolerancePlusAttribute.Key, "11"));

            Assert.Equal(expected, new ValueStatusProvider(attributes, NoCatalogEntries, ToleranceLimitsConfiguration.Default).GetStatus(value));
        }

        [Fact]
        public void RedRangeIsTheConfiguredLimit()
        {
            // Keys 2114 and 2115 hold the scrap limit 8 to 12.
            var attributes = Characteristic.With((NominalValueAttribute.Key, 10.0), (ToleranceMinusAttribute.Key, 9.0), (TolerancePlusAttribute.Key, 11.0),
                ((ushort)2114, 8.0), ((ushort)2115, 12.0));
            var provider = new ValueStatusProvider(attributes, NoCatalogEntries, new ToleranceLimitsConfiguration { RedRangeLimit = WellKnownToleranceLimits.Scrap });

            // With scrap as the red range, 11.4 breaks the tolerance 9 to 11 but only counts as
            // yellow, since it lies within 8 to 12 and outside the warning limit, which ends at
            // 10.75.
            Assert.Equal(MeasuredValueStatus.Yellow, provider.GetStatus(11.4));
            Assert.Equal(MeasuredValueStatus.Red, provider.GetStatus(12.5));
        }

        [Theory]
        [InlineData(5.0, MeasuredValueStatus.Yellow)]
        [InlineData(6.0, MeasuredValueStatus.Red)]
        [InlineData(1.0, MeasuredValueStatus.Green)]
        [InlineData(0.0, MeasuredValueStatus.None)]
        [InlineData(40000.0, MeasuredValueStatus.None)]
        [InlineData(null, MeasuredValueStatus.None)]
        public void MultiOutStatusComesFromTheMeasurementValueCatalog(double? value, MeasuredValueStatus expected)
        {
            // The value is used as the catalog entry key: entries 5 and 6 have status colors 2 and
            // 9 in column 1010, expected as yellow and red. Value 1 finds no color and is green,
            // while 0, 40000, which lies beyond the range of a short entry key, and null give
            // None.
            var catalog = Guid.NewGuid();
            var attributes = Characteristic.With((CharacteristicTypeAttribute.Key, new CatalogEntry(2)), (MeasurementValueCatalogIdAttribute.Key, catalog.ToString()));
            var entries = new CatalogEntryValueProvider((catalogUuid, catalogEntryKey, catalogColumnKey) =>
                catalogUuid != catalog || catalogColumnKey != 1010 ? null
                : catalogEntryKey == 5 ? 2
                : catalogEntryKey == 6 ? (object)9
                : null);

            Assert.Equal(expected, new ValueStatusProvider(attributes, entries, ToleranceLimitsConfiguration.Default).GetStatus(value));
        }

        /// <summary>
        /// Only red counts under OnlyRedLimitIsNotable; under BothLimitsAreNotable yellow counts
        /// too, and green does not.
        /// </summary>
        [Theory]
        [InlineData(MeasuredValueStatus.Red, NotableValuePolicy.OnlyRedLimitIsNotable, true)]
        [InlineData(MeasuredValueStatus.Yellow, NotableValuePolicy.OnlyRedLimitIsNotable, false)]
        [InlineData(MeasuredValueStatus.Yellow, NotableValuePolicy.BothLimitsAreNotable, true)]
        [InlineData(MeasuredValueStatus.Green, NotableValuePolicy.BothLimitsAreNotable, false)]
        public void NotableValuesDependOnThePolicy(MeasuredValueStatus status, NotableValuePolicy policy, bool expected)
        {
            Assert.Equal(expected, status.IsNotable(policy));
        }

        [Fact]
        public void UnsupportedPolicyIsAnError()
        {
            // A policy value outside the enum throws ArgumentException instead of giving false.
            Assert.Throws<ArgumentException>(() => MeasuredValueStatus.Red.IsNotable((NotableValuePolicy)9));
        }
    }
}
