/*
 * Checks the number format built from a count of decimal places, the places needed to show a
 * value's first significant digit, and the valid range of 0 to 15 places.
 */
using Xunit;
using Zenlelio.WELVIREL.PiWeb.Metrology.Precision;

namespace Zenlelio.WELVIREL.PiWeb.Metrology.Tests
{
    public class DecimalPrecisionTests
    {
        /// <summary>
        /// Trailing zeros use one "0" per place, otherwise "#"; 32 places give 32 zeros, so the
        /// format string is not held to 15 places.
        /// </summary>
        [Theory]
        [InlineData(3, true, "0.000")]
        [InlineData(3, false, "0.###")]
        [InlineData(32, true, "0.00000000000000000000000000000000")]
        public void FormatStringHasOnePlaceholderADecimal(ushort precision, bool showTrailingZeros, string expected)
        {
            Assert.Equal(expected, DecimalPrecisionProvider.PrecisionToFormatString(precision, showTrailingZeros));
        }

        /// <summary>
        /// 0.001 needs 3 places and -0.0004 needs 4, the sign being ignored; 123.4, null and 0 keep
        /// the given 2, and 1e-20 stops at 15.
        /// </summary>
        [Theory]
        [InlineData(null, 2, 2)]
        [InlineData(123.4, 2, 2)]
        [InlineData(0.001, 2, 3)]
        [InlineData(-0.0004, 2, 4)]
        [InlineData(0.0, 2, 2)]
        [InlineData(1e-20, 2, 15)]
        public void PrecisionShowsTheFirstSignificantDigit(double? value, int precision, int expected)
        {
            Assert.Equal(expected, DecimalPrecisionProvider.GetPrecision(value, precision));
        }

        [Fact]
        public void GlobalPrecisionStandsInForAMissingOne()
        {
            // With no precision of its own the global 4 is used; with 1 given, 0.05 still needs 2
            // places to show its first digit.
            Assert.Equal(4, DecimalPrecisionProvider.GetPrecision(0.05, null, 4));
            Assert.Equal(2, DecimalPrecisionProvider.GetPrecision(0.05, 1, 4));
        }

        [Theory]
        [InlineData(-1, null, 0)]
        [InlineData(0, 0, 0)]
        [InlineData(15, 15, 15)]
        [InlineData(16, null, 15)]
        public void PrecisionIsValidFromZeroToFifteen(int precision, int? expectedValid, int expectedClamped)
        {
            Assert.Equal(expectedValid, DecimalPrecisionValidator.ValidatePrecision(precision));
            Assert.Equal(expectedClamped, DecimalPrecisionValidator.ClampPrecision(precision));
        }
    }
}
