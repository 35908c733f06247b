/*
 * Checks that the catalog column reader turns whatever the lookup delegate gives for a catalog,
 * entry and column into an int, double or string, as the attribute reader does for plain
 * attributes. The delegate answers only for entry 4 of one catalog, so any other catalog or entry
 * reads as missing.
 */
using System;
using Xunit;
using Zenlelio.WELVIREL.PiWeb.Api.DataService.Rest;
using Zenlelio.WELVIREL.PiWeb.Metrology.Attributes;

namespace Zenlelio.WELVIREL.PiWeb.Metrology.Tests
{
    public class CatalogEntryValueProviderTests
    {
        private static readonly Guid Catalog = Guid.NewGuid();

        private static readonly CatalogEntryValueProvider Entries = new CatalogEntryValueProvider((catalogUuid, catalogEntryKey, catalogColumnKey) =>
        {
            if (catalogUuid != Catalog || catalogEntryKey != 4)
                return null;
            switch (catalogColumnKey)
            {
                case 1: return 3;
                case 2: return "4.5";
                case 3: return new CatalogEntry(1);
                default: return 6.0;
            }
        });

        [Fact]
        public void ColumnValuesAreReadAsIntDoubleAndString()
        {
            Assert.Equal(3, Entries.GetIntAttributeValue(Catalog, 4, 1));
            Assert.Equal(4.5, Entries.GetDoubleAttributeValue(Catalog, 4, 2));
            Assert.Null(Entries.GetIntAttributeValue(Catalog, 4, 2));
            // Column 9 falls to the default 6.0, a whole double, which is read as the int 6.
            Assert.Equal(6, Entries.GetIntAttributeValue(Catalog, 4, 9));
            Assert.Equal("4.5", Entries.GetStringAttributeValue(Catalog, 4, 2));
            // Column 3 holds a catalog entry, which has no string value of its own.
            Assert.Null(Entries.GetStringAttributeValue(Catalog, 4, 3));
            Assert.Null(Entries.GetIntAttributeValue(Guid.Empty, 4, 1));
        }
    }
}
