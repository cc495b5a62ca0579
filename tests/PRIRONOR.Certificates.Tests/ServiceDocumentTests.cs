/*
 * Checks the limits on ServiceDocument's parts and the XML round trip of PropertyBag. A new
 * document starts with its parts created, except ServicesProvidedBy, which starts as null.
 * Line-list setters accept up to a limit and throw ArgumentOutOfRangeException above it, and some
 * string setters turn null into an empty string. PropertyBag writes each entry as a child element
 * named after its key, so keys must be valid XML names, and reading back throws if the content is
 * not in that shape.
 */
using System;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Xml;
using PRIRONOR.Certificates.Metadata;
using Xunit;

namespace PRIRONOR.Certificates.Tests
{
    public class ServiceDocumentTests
    {
        private static ImmutableArray<string> Lines(int count) =>
            Enumerable.Range(1, count).Select(i => "line " + i).ToImmutableArray();

        [Fact]
        public void PartsKeepTheirLimits()
        {
            var document = new ServiceDocument();
            Assert.Null(document.ServicesProvidedBy);
            Assert.NotNull(document.Header);
            Assert.Empty(document.Devices);

            // Five names are accepted and six are rejected; the street address and provider
            // address setters below keep the same five-line bound.
            document.Customer.Names = Lines(5);
            var e = Assert.Throws<ArgumentOutOfRangeException>(() => document.Customer.Names = Lines(6));
            Assert.StartsWith("Service metadata document should have a maximum of 4 names.", e.Message);
            document.Customer.Address.StreetAddress = Lines(5);
            Assert.Throws<ArgumentOutOfRangeException>(() => document.Customer.Address.StreetAddress = Lines(6));
            document.ServiceProvider.Addresses = Lines(5);
            Assert.Throws<ArgumentOutOfRangeException>(() => document.ServiceProvider.Addresses = Lines(6));

            // The external provider is a separate type with a lower bound: four address lines are
            // accepted and five are rejected.
            document.ServicesProvidedBy = new DocumentExternalServiceProvider { Addresses = Lines(4) };
            e = Assert.Throws<ArgumentOutOfRangeException>(() => document.ServicesProvidedBy.Addresses = Lines(5));
            Assert.StartsWith("Service metadata document should have a maximum of 4 street address lines.", e.Message);

            document.Customer.Email = null;
            document.ModelVersion = null;
            // Assigning null to Email or ModelVersion stores an empty string, so reading them back
            // gives no null.
            Assert.Equal(string.Empty, document.Customer.Email);
            Assert.Equal(string.Empty, document.ModelVersion);
        }

        [Fact]
        public void PropertyBagIsWrittenAndReadBackAsXml()
        {
            // Keys may contain an underscore and a dot, and a value may be null.
            var bag = new PropertyBag { { "Balance", "XS205" }, { "_range.max", "220 g" }, { "Empty", null } };

            var text = new StringWriter();
            using (var writer = XmlWriter.Create(text, new XmlWriterSettings { Indent = true }))
            {
                writer.WriteStartElement("properties");
                bag.WriteXml(writer);
                writer.WriteEndElement();
            }
            Assert.Contains("<Balance>XS205</Balance>", text.ToString());
            // A null value is written as an empty element.
            Assert.Contains("<Empty />", text.ToString());

            var read = new PropertyBag();
            // Adding an empty string turns the StringWriter into its text.
            using (var reader = XmlReader.Create(new StringReader(text + "")))
            {
                reader.MoveToContent();
                read.ReadXml(reader);
            }
            // The empty element is not read back as an entry, so the bag read back equals the
            // written one without its null entry.
            Assert.Equal(bag.Where(p => p.Value != null).OrderBy(p => p.Key), read.OrderBy(p => p.Key));

            var empty = new PropertyBag();
            using (var reader = XmlReader.Create(new StringReader("<properties />")))
            {
                reader.MoveToContent();
                empty.ReadXml(reader);
            }
            // A properties element with no children reads back as an empty bag, not an error.
            Assert.Empty(empty);
        }

        [Fact]
        public void PropertyBagRefusesKeysThatAreNoXmlNames()
        {
            var bag = new PropertyBag();
            // "1st" begins with a digit, which XML element names do not allow.
            var e = Assert.Throws<ArgumentException>(() => bag.Add("1st", "x"));
            Assert.Equal("Property bag keys should be valid XML elements.", e.Message);
            // The indexer setter checks keys the same way Add does; a colon is refused as well.
            Assert.Throws<ArgumentException>(() => bag["a:b"] = "x");
            // An empty key throws ArgumentNullException, not the ArgumentException used for
            // invalid names.
            Assert.Throws<ArgumentNullException>(() => bag.Add("", "x"));

            using (var reader = XmlReader.Create(new StringReader("<properties>text<a>1</a></properties>")))
            {
                reader.MoveToContent();
                // Text mixed in among the child elements makes the read throw
                // InvalidOperationException.
                var incorrect = Assert.Throws<InvalidOperationException>(() => bag.ReadXml(reader));
                Assert.Equal("Property bag is in incorrect XML format.", incorrect.Message);
            }
        }
    }
}
