// Stand-in for the maker's common libraries (Common, PiWeb.Common.Localization, PiWeb.Common.Util),
// which can't be had here: only the members that the SDK calls, written from its callers.
namespace Common
{
    public enum WellKnownToleranceLimits
    {
        None,
        Tolerance,
        Warning,
        Control,
        Scrap
    }

    public class Tolerance
    {
        public static readonly Tolerance Unbounded = new Tolerance(null, null);

        public Tolerance(double? lowerTol, double? upperTol)
        {
            LowerTol = lowerTol;
            UpperTol = upperTol;
        }

        public double? LowerTol { get; }
        public double? UpperTol { get; }

        public double? MidTol => (LowerTol + UpperTol) / 2;

        public bool IsUnbounded => !LowerTol.HasValue && !UpperTol.HasValue;

        public bool Contains(double value)
        {
            return (!LowerTol.HasValue || value >= LowerTol.Value) && (!UpperTol.HasValue || value <= UpperTol.Value);
        }
    }
}

namespace Zenlelio.WELVIREL.PiWeb.Common.Localization
{
    using System;
    using System.ComponentModel;

    public class LocalizableEnumConverter : EnumConverter
    {
        public LocalizableEnumConverter(Type type) : base(type)
        {
        }
    }
}

namespace Zenlelio.WELVIREL.PiWeb.Common.Util
{
    using System;

    public static class DoubleExtensions
    {
        public static bool IsEqualTo(this double value, double other, double epsilon)
        {
            return Math.Abs(value - other) <= epsilon;
        }

        public static bool IsLessThan(this double value, double other, double epsilon)
        {
            return value < other - epsilon;
        }
    }

    public static class TryConvert
    {
        public static bool ToInt16(double value, out short result)
        {
            try
            {
                result = Convert.ToInt16(value);
                return true;
            }
            catch (OverflowException)
            {
                result = 0;
                return false;
            }
        }
    }
}
