/*
 * Checks how limits are read from a characteristic's attributes: the tolerance, fixed limits kept
 * under their own attribute keys, and auto limits derived as a share of the tolerance around a
 * reference value. The default warning limit is an auto limit at 75 percent, which yields the
 * derived numbers below. Boundary kind attributes decide whether a bound is natural, and a natural
 * bound then serves as the reference instead of the nominal value.
 */
using Common;
using Xunit;
using Zenlelio.WELVIREL.PiWeb.Api.DataService.Rest;
using Zenlelio.WELVIREL.PiWeb.Metrology.Configuration;
using Zenlelio.WELVIREL.PiWeb.Metrology.Limits;
using static Zenlelio.WELVIREL.PiWeb.Api.Common.Data.WellKnownCatalogEntries.Attributes.WellKnownMeasurementAttribute;

namespace Zenlelio.WELVIREL.PiWeb.Metrology.Tests
{
    public class LimitProviderTests
    {
        /// <summary>
        /// Absolute bounds win over nominal plus relative values: 9 and 11 are taken as they are,
        /// and only with both absent do 10 - 0.5 and 10 + 0.5 give 9.5 and 10.5; with just the
        /// upper bound 11 given, the lower stays null rather than being derived.
        /// </summary>
        [Theory]
        [InlineData(10.0, 9.0, 11.0, 9.0, 11.0)]
        [InlineData(10.0, null, null, 9.5, 10.5)]
        [InlineData(10.0, null, 11.0, null, 11.0)]
        [InlineData(null, null, null, null, null)]
        public void ToleranceIsTheAbsoluteLimitsElseNominalPlusRelativeValues(double? nominal, double? lower, double? upper, double? expectedLower, double? expectedUpper)
        {
            var attributes = Characteristic.With((NominalValueAttribute.Key, nominal), (ToleranceMinusAttribute.Key, lower), (TolerancePlusAttribute.Key, upper),
                (ToleranceMinusValueAttribute.Key, "-0.5"), (TolerancePlusValueAttribute.Key, "0.5"));

            Characteristic.AssertBounds(expectedLower, expectedUpper, new LimitProvider(attributes).GetTolerance());
        }

        [Fact]
        public void FixedLimitIsReadFromItsAttributes()
        {
            // Keys 8012 and 8013 hold the control limit, and 8014 only the lower warning bound.
            var attributes = Characteristic.With((NominalValueAttribute.Key, 10.0), (ToleranceMinusValueAttribute.Key, -0.5), (TolerancePlusValueAttribute.Key, 0.5),
                ((ushort)8012, 9.6), ((ushort)8013, "10.4"), ((ushort)8014, 9.8));
            var provider = new LimitProvider(attributes);

            // The control limit comes straight from its two attributes, the string "10.4"
            // included.
            Characteristic.AssertBounds(9.6, 10.4, provider.GetLimit(WellKnownToleranceLimits.Control, ToleranceLimitsConfiguration.Default));
            // A limit with key None gives the tolerance from the relative values, 9.5 to 10.5.
            Characteristic.AssertBounds(9.5, 10.5, provider.GetLimit(new ToleranceLimits(WellKnownToleranceLimits.None, 0), ToleranceUsageMode.NominalValue));
            // an auto limit keeps a bound that is given, and derives the other one
            Characteristic.AssertBounds(9.8, 10.375, provider.GetLimit(WellKnownToleranceLimits.Warning, ToleranceLimitsConfiguration.Default));
        }

        /// <summary>
        /// With nominal 10 and tolerance 9 to 12, 75 percent gives 10 - 0.75 × 1 = 9.25 and 10 +
        /// 0.75 × 2 = 11.5; around the middle 10.5 it is 10.5 ∓ 0.75 × 1.5, so 9.375 and 11.625. A
        /// nominal of 13, outside the tolerance, or none at all gives the same result as the
        /// middle; with no lower bound the lower limit is null, and with nominal 13 as well both
        /// are null.
        /// </summary>
        [Theory]
        [InlineData(10.0, 9.0, 12.0, ToleranceUsageMode.NominalValue, 9.25, 11.5)]
        [InlineData(10.0, 9.0, 12.0, ToleranceUsageMode.MiddleOfTolerance, 9.375, 11.625)]
        [InlineData(13.0, 9.0, 12.0, ToleranceUsageMode.NominalValue, 9.375, 11.625)]
        [InlineData(null, 9.0, 12.0, ToleranceUsageMode.NominalValue, 9.375, 11.625)]
        [InlineData(10.0, null, 12.0, ToleranceUsageMode.NominalValue, null, 11.5)]
        [InlineData(13.0, null, 12.0, ToleranceUsageMode.NominalValue, null, null)]
        public void AutoLimitIsDerivedFromTheToleranceAroundTheReferenceValue(double? nominal, double? lower, double? upper, ToleranceUsageMode mode, double? expectedLower, double? expectedUpper)
        {
            var attributes = Characteristic.With((NominalValueAttribute.Key, nominal), (ToleranceMinusAttribute.Key, lower), (TolerancePlusAttribute.Key, upper));

            var limit = new LimitProvider(attributes).GetLimit(ToleranceLimitsConfiguration.Default.WarningLimits, mode);

            Characteristic.AssertBounds(expectedLower, expectedUpper, limit);
        }

        [Theory]
        [InlineData(true, false, 0.0, 3.0)]
        [InlineData(false, true, 1.0, 4.0)]
        [InlineData(false, false, 0.25, 3.25)]
        public void NaturalBoundaryIsTheReferenceOfAnAutoLimit(bool lowerIsNatural, bool upperIsNatural, double expectedLower, double expectedUpper)
        {
            // Key 2 in the boundary kind catalog means a natural limit, given here once as a
            // catalog entry and once as the string "2"; a null attribute reads as not natural.
            var attributes = Characteristic.With((NominalValueAttribute.Key, 1.0), (ToleranceMinusAttribute.Key, 0.0), (TolerancePlusAttribute.Key, 4.0),
                (LimitLowerBoundaryKindAttribute.Key, new CatalogEntry((short)(lowerIsNatural ? 2 : 1))),
                (LimitUpperBoundaryKindAttribute.Key, upperIsNatural ? "2" : null));
            var provider = new LimitProvider(attributes);

            Assert.Equal(lowerIsNatural, provider.IsLowerBoundaryNatural());
            Assert.Equal(upperIsNatural, provider.IsUpperBoundaryNatural());
            // A natural lower bound 0 becomes the reference, so the upper is 0 + 0.75 × 4 = 3; a
            // natural upper 4 gives 4 - 0.75 × 4 = 1; with neither, nominal 1 gives 1 - 0.75 =
            // 0.25 and 1 + 0.75 × 3 = 3.25. The natural bound itself is kept.
            Characteristic.AssertBounds(expectedLower, expectedUpper, provider.GetLimit(WellKnownToleranceLimits.Warning, ToleranceLimitsConfiguration.Default));
        }
    }
}
