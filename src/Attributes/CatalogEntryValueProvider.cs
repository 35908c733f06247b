/*
 * Uses the same lookup and conversion pattern as the attribute provider, but a value is addressed
 * by catalog Guid, entry key and column key. All three are passed unchanged to a delegate supplied
 * by the caller. CatalogEntryValueProvider only forwards to that handler. The extension methods
 * turn its raw object into int, double or string, parsing strings with the invariant culture and
 * returning null instead of throwing when a value cannot be converted.
 */
namespace Zenlelio.WELVIREL.PiWeb.Metrology.Attributes
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Whatever the handler returns, null included, is what the extensions convert.
    /// </summary>
    public delegate object CatalogEntryHandler(Guid catalogUuid, short catalogEntryKey, ushort catalogColumnKey);

    public interface ICatalogEntryValueProvider
    {
        object GetCatalogEntryAttributeValue(Guid catalogUuid, short catalogEntryKey, ushort catalogColumnKey);
    }

    public class CatalogEntryValueProvider : ICatalogEntryValueProvider
    {
        private readonly CatalogEntryHandler _CatalogEntryHandler;

        public CatalogEntryValueProvider(CatalogEntryHandler catalogEntryHandler)
        {
            // A null handler is rejected here, so later calls never check it.
            _CatalogEntryHandler = catalogEntryHandler ?? throw new ArgumentNullException(nameof(catalogEntryHandler));
        }

        public object GetCatalogEntryAttributeValue(Guid catalogUuid, short catalogEntryKey, ushort catalogColumnKey)
        {
            return _CatalogEntryHandler(catalogUuid, catalogEntryKey, catalogColumnKey);
        }
    }

    public static class CatalogEntryValueProviderExtensions
    {
        /// <summary>
        /// A boxed int is returned directly, and a string must parse as an integer or the result is
        /// null. Anything else, for example a boxed long 12, is turned into "12" by the string
        /// overload and then parsed, which calls the handler a second time.
        /// </summary>
        public static int? GetIntAttributeValue(this ICatalogEntryValueProvider catalogEntryValueProvider, Guid catalogUuid, short catalogEntryKey, ushort catalogColumnKey)
        {
            if (catalogEntryValueProvider == null)
                throw new ArgumentNullException(nameof(catalogEntryValueProvider));

            var value = catalogEntryValueProvider.GetCatalogEntryAttributeValue(catalogUuid, catalogEntryKey, catalogColumnKey);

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

            if (int.TryParse(catalogEntryValueProvider.GetStringAttributeValue(catalogUuid, catalogEntryKey, catalogColumnKey), NumberStyles.Integer, CultureInfo.InvariantCulture, out var intFromStringConversion))
                return intFromStringConversion;

            return null;
        }

        public static double? GetDoubleAttributeValue(this ICatalogEntryValueProvider catalogEntryValueProvider, Guid catalogUuid, short catalogEntryKey, ushort catalogColumnKey)
        {
            if (catalogEntryValueProvider == null)
                throw new ArgumentNullException(nameof(catalogEntryValueProvider));

            var value = catalogEntryValueProvider.GetCatalogEntryAttributeValue(catalogUuid, catalogEntryKey, catalogColumnKey);

            if (value == null)
                return null;

            if (value is double)
                return (double)value;

            if (value is string stringValue)
                return double.TryParse(stringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var doubleFromString) ?
                    doubleFromString :
                    null;

            try
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch
            {
                return null;
            }
        }

        public static string GetStringAttributeValue(this ICatalogEntryValueProvider catalogEntryValueProvider, Guid catalogUuid, short catalogEntryKey, ushort catalogColumnKey)
        {
            if (catalogEntryValueProvider == null)
                throw new ArgumentNullException(nameof(catalogEntryValueProvider));

            var value = catalogEntryValueProvider.GetCatalogEntryAttributeValue(catalogUuid, catalogEntryKey, catalogColumnKey);

            if (value == null)
                return null;

            // A catalog entry returned for the address gives null rather than its Convert.ToString
            // text.
            if (value is Api.DataService.Rest.CatalogEntry)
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
    }
}
