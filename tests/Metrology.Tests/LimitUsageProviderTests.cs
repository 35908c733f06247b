/*
 * Checks the limit usage: a value's deviation from the reference divided by the distance from the
 * reference to the bound on that side.
 */
using Common;
using Xunit;
using Zenlelio.WELVIREL.PiWeb.Api.DataService.Rest;
using Zenlelio.WELVIREL.PiWeb.Metrology.Limits;
using static Zenlelio.WELVIREL.PiWeb.Api.Common.Data.WellKnownCatalogEntries.Attributes.WellKnownMeasurementAttribute;

namespace Zenlelio.WELVIREL.PiWeb.Metrology.Tests
{
    public class LimitUsageProviderTests
    {
        /// <summary>
        /// 10.5 gives 0.5 / 1 = 0.5 and 9.5 gives -0.5 / 1; with the lower bound equal to the
        /// nominal, 10 gives 0 but 9.5 meets a zero distance on its side and gives null. Without a
        /// nominal the middle 10.5 is the reference, (11.25 - 10.5) / 1.5 = 0.5; with only an upper
        /// bound, (11 - 10) / 2 = 0.5.
        /// </summary>
        [Theory]
        [InlineData(10.0, 9.0, 11.0, 10.5, 0.5)]
        [InlineData(10.0, 9.0, 11.0, 9.5, -0.5)]
        [InlineData(10.0, 9.0, 11.0, null, null)]
        [InlineData(10.0, 10.0, 11.0, 10.0, 0.0)]
        [InlineData(10.0, 10.0, 11.0, 9.5, null)]
        [InlineData(null, 9.0, 12.0, 11.25, 0.5)]
        [InlineData(10.0, null, 12.0, 11.0, 0.5)]
        [InlineData(10.0, null, null, 10.5, null)]
        public void UsageIsTheDeviationFromTheReferenceOverTheLimitDistance(double? nominal, double? lower, double? upper, double? value, double? expected)
        {
            var attributes = Characteristic.With((NominalValueAttribute.Key, nominal), (ToleranceMinusAttribute.Key, lower), (TolerancePlusAttribute.Key, upper));

            Assert.Equal(expected, new LimitUsageProvider(attributes).GetLimitUsage(value, WellKnownToleranceLimits.Tolerance));
        }

        /// <summary>
        /// The usage 1 / 3 is rounded to two places more than the decimal places: "6" gives 8
        /// digits, while none or the out-of-range 16 give 6.
        /// </summary>
        [Theory]
        [InlineData(null, 0.333333)]
        [InlineData("6", 0.33333333)]
        [InlineData(16, 0.333333)]
        public void UsageIsRoundedToTwoMoreThanTheDecimalPlaces(object decimals, double expected)
        {
            var attributes = Characteristic.With((NominalValueAttribute.Key, 0.0), (DecimalPlacesAttribute.Key, decimals));

            Assert.Equal(expected, new LimitUsageProvider(attributes).GetLimitUsage(1, new Tolerance(-3, 3)));
        }

        [Fact]
        public void MultiOutCharacteristicHasNoUsage()
        {
            // Entry key 2 is MultiOut in the characteristic type enum.
            var attributes = Characteristic.With((NominalValueAttribute.Key, 0.0), (CharacteristicTypeAttribute.Key, new CatalogEntry(2)));

            Assert.Null(new LimitUsageProvider(attributes).GetLimitUsage(1, new Tolerance(-3, 3)));
        }
    }
}
