/*
 * Checks that attribute values given as ints, doubles, strings or catalog entries are read back as
 * the int, double or string a caller asks for, and that a catalog entry attribute yields its key
 * and its column values.
 */
using Xunit;
using Zenlelio.WELVIREL.PiWeb.Api.DataService.Rest;
using Zenlelio.WELVIREL.PiWeb.Metrology.Attributes;
using Attribute = Zenlelio.WELVIREL.PiWeb.Api.DataService.Rest.Attribute;

namespace Zenlelio.WELVIREL.PiWeb.Metrology.Tests
{
    public class AttributeValueProviderTests
    {
        /// <summary>
        /// A whole double such as 7.0, or a numeric string such as "7", still gives an int, while
        /// 2.5 gives none; text that is no number, like "abc", can only be read as a string, and
        /// null gives null from all three readers.
        /// </summary>
        [Theory]
        [InlineData(5, 5, 5.0, "5")]
        [InlineData("7", 7, 7.0, "7")]
        [InlineData(7.0, 7, 7.0, "7")]
        [InlineData(2.5, null, 2.5, "2.5")]
        [InlineData("2.5", null, 2.5, "2.5")]
        [InlineData("abc", null, null, "abc")]
        [InlineData(null, null, null, null)]
        public void ValuesAreReadAsIntDoubleAndString(object value, int? expectedInt, double? expectedDouble, string expectedString)
        {
            var attributes = Characteristic.With((1, value));

            Assert.Equal(expectedInt, attributes.GetIntAttributeValue(1));
            Assert.Equal(expectedDouble, attributes.GetDoubleAttributeValue(1));
            Assert.Equal(expectedString, attributes.GetStringAttributeValue(1));
        }

        [Fact]
        public void CatalogEntryGivesItsIndexAndColumnValues()
        {
            var attributes = Characteristic.With((1, new CatalogEntry(3, new Attribute(10, 42), new Attribute(11, "12.5"))), (2, "4"));

            Assert.Equal(3, attributes.GetCatalogEntryIndex(1));
            // The entry itself has no string value; only its columns do.
            Assert.Null(attributes.GetStringAttributeValue(1));
            Assert.Equal(42, attributes.GetIntAttributeValue(1, 10));
            Assert.Equal(12.5, attributes.GetDoubleAttributeValue(1, 11));
            Assert.Equal("12.5", attributes.GetStringAttributeValue(1, 11));
            // "12.5" reads as a double but is no whole number, so it gives no int.
            Assert.Null(attributes.GetIntAttributeValue(1, 11));
            Assert.Null(attributes.GetIntAttributeValue(1, 12));

            // A numeric string counts as an entry index, but it has no columns to read.
            Assert.Equal(4, attributes.GetCatalogEntryIndex(2));
            Assert.Null(attributes.GetIntAttributeValue(2, 10));
            Assert.Null(attributes.GetCatalogEntryIndex(3));
        }
    }
}
