/*
 * Reads attribute values by ushort key through a delegate supplied by the caller, and converts
 * them to int, double or string. AttributeValueProvider passes each key to that handler. When the
 * value is a CatalogEntry, a second key picks one of the entry's column attributes. The extension
 * methods on the interface do the typed conversions. They return a value that already has the
 * target type, parse strings with the invariant culture, and otherwise fall back to a general
 * conversion, yielding null instead of throwing. Each conversion calls the handler at least once,
 * and the int fallback calls it a second time.
 */
using Zenlelio.WELVIREL.PiWeb.Api.DataService.Rest;

namespace Zenlelio.WELVIREL.PiWeb.Metrology.Attributes
{
    using Api.Common.Data;
    using System;
    using System.Globalization;

    /// <summary>
    /// The handler may return null, strings, ints, doubles or CatalogEntry objects, and the
    /// extensions below deal with each of these.
    /// </summary>
    public delegate object AttributeHandler(ushort key);

    public interface IAttributeValueProvider
    {
        object GetAttributeValue(ushort attributeKey);
        object GetCatalogEntryAttributeValue(ushort attributeKey, ushort catalogColumnKey);
    }

    public class AttributeValueProvider : IAttributeValueProvider
    {
        private readonly AttributeHandler _AttributeHandler;

        public AttributeValueProvider(AttributeHandler attributeHandler)
        {
            // A null handler is rejected at construction, so the calls below never check it.
            _AttributeHandler = attributeHandler ?? throw new ArgumentNullException(nameof(attributeHandler));
        }

        public object GetAttributeValue(ushort attributeKey)
        {
            return _AttributeHandler(attributeKey);
        }

        public object GetCatalogEntryAttributeValue(ushort attributeKey, ushort catalogColumnKey)
        {
            // Any value that is not a CatalogEntry, null included, makes the as-cast yield null,
            // and the method then returns null.
            var catalogEntry = GetAttributeValue(attributeKey) as CatalogEntry;

            if (catalogEntry == null)
                return null;

            var attribute = catalogEntry.GetAttribute(catalogColumnKey);
            // Prefers the attribute's RawValue and uses Value only when RawValue is null; a null
            // attribute gives null.
            return attribute?.RawValue ?? attribute?.Value;
        }
    }

    public static class AttributeValueProviderExtensions
    {
        /// <summary>
        /// A boxed 7 returns 7, and " 42" returns 42 because NumberStyles.Integer allows
        /// surrounding white space. "4.2" returns null. A boxed double 3.0 reaches the last branch,
        /// where Convert.ToString gives "3" and the result is 3; 3.5 gives "3.5" and therefore
        /// null.
        /// </summary>
        public static int? GetIntAttributeValue(this IAttributeValueProvider attributeValueProvider, ushort attributeKey)
        {
            if (attributeValueProvider == null)
                throw new ArgumentNullException(nameof(attributeValueProvider));

            var value = attributeValueProvider.GetAttributeValue(attributeKey);

            if (value == null)
                return null;

            if (value is int)
                return (int)value;

            // A string that fails to parse returns null here and never reaches the general
            // fallback.
            if (value is string stringValue)
            {
                if (int.TryParse(stringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out var intFromString))
                    return intFromString;

                return null;
            }

            // Other types are first turned into an invariant string, which reads the value through
            // the provider again and so calls the handler a second time.
            if (int.TryParse(attributeValueProvider.GetStringAttributeValue(attributeKey), NumberStyles.Integer, CultureInfo.InvariantCulture, out var intFromStringConversion))
                return intFromStringConversion;

            return null;
        }

        /// <summary>
        /// Same steps as the single-key overload, applied to the column value of the catalog entry
        /// found at attributeKey.
        /// </summary>
        public static int? GetIntAttributeValue(this IAttributeValueProvider attributeValueProvider, ushort attributeKey, ushort catalogColumnKey)
        {
            if (attributeValueProvider == null)
                throw new ArgumentNullException(nameof(attributeValueProvider));

            var value = attributeValueProvider.GetCatalogEntryAttributeValue(attributeKey, catalogColumnKey);

            if (value == null)
                return null;

            if (value is int)
                return (int)value;

            if (value is string stringValue)
            {
                if (int.TryParse(stringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out var intFromString))
                    return intFromString;

                return null;
            }

            if (int.TryParse(attributeValueProvider.GetStringAttributeValue(attributeKey, catalogColumnKey), NumberStyles.Integer, CultureInfo.InvariantCulture, out var intFromStringConversion))
                return intFromStringConversion;

            return null;
        }

        public static double? GetDoubleAttributeValue(this IAttributeValueProvider attributeValueProvider, ushort attributeKey)
        {
            if (attributeValueProvider == null)
                throw new ArgumentNullException(nameof(attributeValueProvider));

            var value = attributeValueProvider.GetAttributeValue(attributeKey);

            if (value == null)
                return null;

            if (value is double)
                return (double)value;

            if (value is string stringValue)
                return double.TryParse(stringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var doubleFromString)
                    ? doubleFromString
                    : null;

            try
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same conversion as the single-key overload, applied to the catalog entry's column value.
        /// </summary>
        public static double? GetDoubleAttributeValue(this IAttributeValueProvider attributeValueProvider, ushort attributeKey, ushort catalogColumnKey)
        {
            if (attributeValueProvider == null)
                throw new ArgumentNullException(nameof(attributeValueProvider));

            var value = attributeValueProvider.GetCatalogEntryAttributeValue(attributeKey, catalogColumnKey);

            if (value == null)
                return null;

            if (value is double)
                return (double)value;

            if (value is string stringValue)
                return double.TryParse(stringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var doubleFromString)
                    ? doubleFromString
                    : null;

            try
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A CatalogEntry yields null rather than its Convert.ToString text. Other values format
        /// with the invariant culture, so 1.5 becomes "1.5" whatever the current culture is.
        /// </summary>
        public static string GetStringAttributeValue(this IAttributeValueProvider attributeValueProvider, ushort attributeKey)
        {
            if (attributeValueProvider == null)
                throw new ArgumentNullException(nameof(attributeValueProvider));

            var value = attributeValueProvider.GetAttributeValue(attributeKey);

            if (value == null)
                return null;

            if (value is CatalogEntry)
                return null;

            try
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same as the single-key overload; a column value that is itself a CatalogEntry also
        /// yields null.
        /// </summary>
        public static string GetStringAttributeValue(this IAttributeValueProvider attributeValueProvider, ushort attributeKey, ushort catalogColumnKey)
        {
            if (attributeValueProvider == null)
                throw new ArgumentNullException(nameof(attributeValueProvider));

            var value = attributeValueProvider.GetCatalogEntryAttributeValue(attributeKey, catalogColumnKey);

            if (value == null)
                return null;

            if (value is CatalogEntry)
                return null;

            try
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the Key of a CatalogEntry value. Any other value is read as an integer, so "5"
        /// gives 5 and a non-numeric string gives null.
        /// </summary>
        public static int? GetCatalogEntryIndex(this IAttributeValueProvider attributeValueProvider, ushort attributeKey)
        {
            if (attributeValueProvider == null)
                throw new ArgumentNullException(nameof(attributeValueProvider));

            var value = attributeValueProvider.GetAttributeValue(attributeKey);

            if (value == null)
                return null;

            if (value is CatalogEntry catalogEntry)
                return catalogEntry.Key;

            return attributeValueProvider.GetIntAttributeValue(attributeKey);
        }
    }
}
