using System;
using System.Xml.Linq;

namespace PRIRONOR.Certificates.Building.Xml.Reader
{
    /// <summary>
    /// Reads the certificate-type definitions embedded in this assembly (CertificateTypes.xml).
    /// </summary>
    public class ResourcesCertificateXmlReader
    {
        static readonly string ResourceName = typeof(ResourcesCertificateXmlReader).Namespace + ".CertificateTypes.xml";

        /// <summary>
        /// Reads the definitions document.
        /// </summary>
        public XDocument Read()
        {
            using (var stream = typeof(ResourcesCertificateXmlReader).Assembly.GetManifestResourceStream(ResourceName))
            {
                if (stream == null)
                {
                    throw new InvalidOperationException($"Resource '{ResourceName}' is not embedded.");
                }

                return XDocument.Load(stream);
            }
        }
    }
}
