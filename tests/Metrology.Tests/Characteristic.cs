/*
 * Helpers that hand the library a characteristic's attributes as a key lookup and compare a
 * limit's bounds with expected ones.
 */
using System;
using System.Linq;
using Common;
using Xunit;
using Zenlelio.WELVIREL.PiWeb.Metrology.Attributes;

namespace Zenlelio.WELVIREL.PiWeb.Metrology.Tests
{
    /// <summary>A characteristic's attributes handed to the library the way a caller does it.</summary>
    internal static class Characteristic
    {
        public static AttributeValueProvider With(params (ushort Key, object Value)[] attributes)
        {
            // ToDictionary throws on a repeated key, so each key may be passed only once; a key
            // that is not passed reads as null, the same as one passed with null.
            var values = attributes.ToDictionary(attribute => attribute.Key, attribute => attribute.Value);
            return new AttributeValueProvider(key => values.TryGetValue(key, out var value) ? value : null);
        }

        public static void AssertBounds(double? expectedLower, double? expectedUpper, Tolerance limit)
        {
            // Rounding to nine places absorbs float error in derived bounds, so a computed
            // 9.375000000000002 still matches 9.375; comparing one tuple reports both bounds when
            // the check fails.
            Assert.Equal((expectedLower, expectedUpper), (Round(limit.LowerTol), Round(limit.UpperTol)));
        }

        private static double? Round(double? value)
        {
            return value.HasValue ? Math.Round(value.Value, 9) : (double?)null;
        }
    }
}
