// Stand-in for the maker's PiWeb API (data service types, well-known catalog entries and attributes)
// and alarm service, which can't be had here: only the members that the SDK calls, written from its callers.
// The attribute keys are this stand-in's own; the tolerance keys match those that ToleranceLimits reads.
namespace Zenlelio.WELVIREL.PiWeb.Api.DataService.Rest
{
    using System;
    using System.Globalization;
    using System.Linq;

    public class Attribute
    {
        public Attribute(ushort key, object rawValue)
        {
            Key = key;
            RawValue = rawValue;
            Value = Convert.ToString(rawValue, CultureInfo.InvariantCulture);
        }

        public ushort Key { get; }
        public string Value { get; }
        public object RawValue { get; }
    }

    public class CatalogEntry
    {
        public CatalogEntry(short key, params Attribute[] attributes)
        {
            Key = key;
            Attributes = attributes;
        }

        public short Key { get; }
        public Attribute[] Attributes { get; }

        public Attribute GetAttribute(ushort key)
        {
            return Attributes.FirstOrDefault(attribute => attribute.Key == key);
        }
    }
}

namespace Zenlelio.WELVIREL.PiWeb.Api.Common.Data.WellKnownCatalogEntries
{
    public static class WellKnownCatalogEntries
    {
        public enum BoundaryKind
        {
            LimitValue = 1,
            NaturalLimit = 2
        }

        public static class Characteristic
        {
            public enum Type
            {
                None,
                Real,
                MultiOut
            }
        }
    }

    public static class WellKnownMeasurementValueCatalogEntries
    {
        public enum MeasurementValue
        {
            InsideNone,
            InsideGreen
        }
    }
}

namespace Zenlelio.WELVIREL.PiWeb.Api.Common.Data.WellKnownCatalogEntries.Attributes
{
    public class AttributeDefinition
    {
        public AttributeDefinition(ushort key)
        {
            Key = key;
        }

        public ushort Key { get; }
    }

    public static class WellKnownMeasurementAttribute
    {
        public static readonly AttributeDefinition NominalValueAttribute = new AttributeDefinition(2101);
        public static readonly AttributeDefinition ToleranceMinusAttribute = new AttributeDefinition(2110);
        public static readonly AttributeDefinition TolerancePlusAttribute = new AttributeDefinition(2111);
        public static readonly AttributeDefinition ToleranceMinusValueAttribute = new AttributeDefinition(2112);
        public static readonly AttributeDefinition TolerancePlusValueAttribute = new AttributeDefinition(2113);
        public static readonly AttributeDefinition LimitLowerBoundaryKindAttribute = new AttributeDefinition(2120);
        public static readonly AttributeDefinition LimitUpperBoundaryKindAttribute = new AttributeDefinition(2121);
        public static readonly AttributeDefinition MeasurementValueCatalogIdAttribute = new AttributeDefinition(2130);
        public static readonly AttributeDefinition DecimalPlacesAttribute = new AttributeDefinition(2140);
        public static readonly AttributeDefinition CharacteristicTypeAttribute = new AttributeDefinition(2150);
    }

    public static class WellKnownMeasurementValueAttribute
    {
        public static readonly AttributeDefinition AttributeValueStatusColorAttribute = new AttributeDefinition(1010);
    }
}

namespace Zenlelio.WELVIREL.PiWeb.AlarmService
{
    public enum NotableValuePolicy
    {
        OnlyRedLimitIsNotable,
        BothLimitsAreNotable
    }
}
