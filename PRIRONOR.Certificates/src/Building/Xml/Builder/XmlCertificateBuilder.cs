using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using PRIRONOR.Certificates.Building.Xml.Reader;
using PRIRONOR.Certificates.Exceptions;

namespace PRIRONOR.Certificates.Building.Xml.Builder
{
    /// <summary>
    /// Makes a <see cref="CertificateType" /> of each &lt;certificateType&gt; definition, then links samples,
    /// worksheets and annexes to their parents by code.
    /// </summary>
    public class XmlCertificateBuilder : ICertificateBuilder
    {
        readonly ResourcesCertificateXmlReader _reader;

        public XmlCertificateBuilder(ResourcesCertificateXmlReader reader)
        {
            _reader = reader ?? throw new ArgumentNullException(nameof(reader));
        }

        /// <inheritdoc />
        public IDictionary<string, ICertificateType> LoadCertificateTypes()
        {
            var built = _reader.Read().Root.Elements("certificateType")
                .Select(definition => (definition, type: Build(definition)))
                .ToList();
            var types = new Dictionary<string, ICertificateType>();

            foreach (var (_, type) in built)
            {
                types.Add(type.Code.ToUpperInvariant(), type);
            }

            foreach (var (definition, type) in built)
            {
                if (definition.Attribute("sampleFor") != null)
                {
                    type.SetAsSampleFor(Parent(types, definition, "sampleFor"));
                }

                if (definition.Attribute("worksheetFor") != null)
                {
                    type.SetAsWorksheetFor(Parent(types, definition, "worksheetFor"));
                }

                if (definition.Attribute("annexFor") != null)
                {
                    Parent(types, definition, "annexFor").AddAnnex(type.AnnexType, type);
                }
            }

            return types;
        }

        static ICertificateType Parent(IDictionary<string, ICertificateType> types, XElement definition, string attribute)
        {
            var code = (string)definition.Attribute(attribute);

            if (!types.TryGetValue(code.ToUpperInvariant(), out var parent))
            {
                throw new CertificateTypeNotFoundException(code);
            }

            return parent;
        }

        static CertificateType Build(XElement definition)
        {
            var title = (string)definition.Attribute("title");
            var displayNames = definition.Elements("displayName").ToDictionary(
                name => CertificateLanguageConverter.Instance.ConvertToEnum((string)name.Attribute("language")),
                name => name.Value);
            var repository = definition.Element("repository");
            var accreditation = (string)definition.Attribute("accreditation");
            var serviceTool = (string)definition.Attribute("serviceTool");

            return new CertificateType(
                (string)definition.Attribute("id"),
                (bool?)definition.Attribute("enabled") ?? true,
                (string)definition.Attribute("code"),
                title,
                Parse<CertificateFamily>((string)definition.Attribute("family")),
                Parse<AnnexType>((string)definition.Attribute("annexType") ?? nameof(AnnexType.None)),
                repository == null
                    ? RepositoryPaths.DefaultFor(title)
                    : new RepositoryPaths(
                        (string)repository.Attribute("pdfFolder"),
                        (string)repository.Attribute("transformedXmlFolder"),
                        (string)repository.Attribute("originalXmlFolder")),
                displayNames,
                Parse<CertificateTags>((string)definition.Attribute("tags") ?? nameof(CertificateTags.None)),
                accreditation == null ? null : new AccAccreditationType(accreditation),
                serviceTool == null ? (ServiceTool?)null : Parse<ServiceTool>(serviceTool));
        }

        static T Parse<T>(string value) where T : struct
        {
            return (T)Enum.Parse(typeof(T), value);
        }
    }
}
