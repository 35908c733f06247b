/*
 * Checks finding the most severe limit a value breaks and building control chart intervals from
 * database and calculated limits.
 */
using Common;
using Xunit;
using Zenlelio.WELVIREL.PiWeb.Metrology.Configuration;
using Zenlelio.WELVIREL.PiWeb.Metrology.Limits;

namespace Zenlelio.WELVIREL.PiWeb.Metrology.Tests
{
    public class LimitAlgorithmsTests
    {
        [Theory]
        [InlineData(10.0, null)]
        [InlineData(null, null)]
        [InlineData(10.6, WellKnownToleranceLimits.Warning)]
        [InlineData(10.9, WellKnownToleranceLimits.Control)]
        [InlineData(11.5, WellKnownToleranceLimits.Tolerance)]
        [InlineData(7.5, WellKnownToleranceLimits.Scrap)]
        public void MostSevereViolatedLimitIsFound(double? value, WellKnownToleranceLimits? expected)
        {
            // Nested limits, widest last: Warning 9.5 to 10.5, Control 9.2 to 10.8, Tolerance 9 to
            // 11; the default branch serves Scrap, which is 8 with no upper bound.
            Tolerance GetLimit(ToleranceLimits limits)
            {
                switch (limits.WellKnownLimitKey)
                {
                    case WellKnownToleranceLimits.Warning: return new Tolerance(9.5, 10.5);
                    case WellKnownToleranceLimits.Control: return new Tolerance(9.2, 10.8);
                    case WellKnownToleranceLimits.Tolerance: return new Tolerance(9, 11);
                    default: return new Tolerance(8, null);
                }
            }

            // 10.9 breaks both Warning and Control, and Control, the later of the two in the
            // default order, is expected; 7.5 breaks all four and gives Scrap, while 10.0 and null
            // give null.
            Assert.Equal(expected, LimitAlgorithms.ValueIsOutOfLimit(value, ToleranceLimitsConfiguration.Default.Limits, GetLimit));
        }

        [Fact]
        public void ControlChartIntervalDropsNaturalBoundaries()
        {
            var fromDatabase = new Tolerance(1, 5);
            var fromCalculation = new Tolerance(2, 4);

            // A true first flag takes the calculated upper bound 4, a false one the database lower
            // bound 1; the bound marked natural is dropped to null.
            Characteristic.AssertBounds(null, 4, LimitAlgorithms.GetControlChartInterval(true, fromDatabase, fromCalculation, true, false));
            Characteristic.AssertBounds(1, null, LimitAlgorithms.GetControlChartInterval(false, fromDatabase, fromCalculation, false, true));
            // Without natural boundaries the database limit 1 to 5 is kept as it is.
            Characteristic.AssertBounds(1, 5, LimitAlgorithms.GetNaturalBoundedLimit(fromDatabase, false, false));
        }
    }
}
