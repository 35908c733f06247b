/*
 * Checks the tolerance limits configuration: the four limits with their default names, order and
 * attribute keys, which limits mark the yellow and red ranges, renaming and reordering, and
 * cloning.
 */
using System.Linq;
using Common;
using Xunit;
using Zenlelio.WELVIREL.PiWeb.Metrology.Configuration;

namespace Zenlelio.WELVIREL.PiWeb.Metrology.Tests
{
    public class ToleranceLimitsConfigurationTests
    {
        [Fact]
        public void DefaultHasAnAutoWarningLimitAndTheRangesOfWarningAndTolerance()
        {
            var configuration = ToleranceLimitsConfiguration.Default;

            Assert.Equal(new[] { "Warning", "Control", "Tolerance", "Scrap" }, configuration.Limits.Select(limit => limit.Name));
            Assert.True(configuration.WarningLimits.AutoLimit);
            Assert.Equal(75, configuration.WarningLimits.AutoLimitToleranceUsage);
            Assert.Equal(WellKnownToleranceLimits.Warning, configuration.YellowRangeLimit);
            Assert.Equal(WellKnownToleranceLimits.Tolerance, configuration.RedRangeLimit);
            // The indexer gives the same object as the matching property, and null for None, which
            // has no limit.
            Assert.Same(configuration.ScrapLimits, configuration[WellKnownToleranceLimits.Scrap]);
            Assert.Null(configuration[WellKnownToleranceLimits.None]);
        }

        /// <summary>
        /// Tolerance and Scrap use 2110/2111 and 2114/2115, warning and control 8014/8015 and
        /// 8012/8013; the limit and status tests set these keys to give fixed limits.
        /// </summary>
        [Theory]
        [InlineData(WellKnownToleranceLimits.Warning, 8014, 8015)]
        [InlineData(WellKnownToleranceLimits.Control, 8012, 8013)]
        [InlineData(WellKnownToleranceLimits.Tolerance, 2110, 2111)]
        [InlineData(WellKnownToleranceLimits.Scrap, 2114, 2115)]
        public void EachLimitHasItsAttributeKeys(WellKnownToleranceLimits limit, ushort lowerKey, ushort upperKey)
        {
            var limits = ToleranceLimitsConfiguration.Default[limit];

            Assert.Equal(lowerKey, limits.LowerLimitKey);
            Assert.Equal(upperKey, limits.UpperLimitKey);
        }

        [Fact]
        public void LimitsFollowTheirOrderAndCustomNames()
        {
            var configuration = new ToleranceLimitsConfiguration();
            configuration.ScrapLimits.CustomName = "Reject";
            configuration.WarningLimits.Order = 9;
            configuration.ControlLimits.CustomName = "";

            // Order 9 moves Warning behind the others; an empty custom name falls back to the
            // default one, so Control keeps its name, while Reject replaces Scrap.
            Assert.Equal(new[] { "Control", "Tolerance", "Reject", "Warning" }, configuration.Limits.Select(limit => limit.Name));
        }

        [Fact]
        public void CloneIsEqualButAnotherObject()
        {
            var configuration = new ToleranceLimitsConfiguration { RedRangeLimit = WellKnownToleranceLimits.Scrap, ToleranceUsageMode = ToleranceUsageMode.MiddleOfTolerance };
            configuration.ScrapLimits.CustomName = "Reject";

            var clone = configuration.Clone();

            Assert.Equal(configuration, clone);
            Assert.Equal(configuration.GetHashCode(), clone.GetHashCode());
            Assert.NotSame(configuration, clone);
            Assert.Equal(configuration.Limits.Select(limit => limit.Name), clone.Limits.Select(limit => limit.Name));

            // Changing a limit of the clone makes the two unequal, so the clone holds its own
            // limit objects rather than sharing them, and equality compares the limits' settings.
            clone.ControlLimits.AutoLimit = true;
            Assert.NotEqual(configuration, clone);
        }
    }
}
