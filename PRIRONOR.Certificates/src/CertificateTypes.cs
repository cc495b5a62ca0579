/*
 * Exposes a static CertificateTypeProvider built from resource XML in the static constructor. The
 * type definitions themselves load lazily on the first lookup, and this provider is separate from
 * CertificateTypeProvider.Default.
 */
using PRIRONOR.Certificates.Building.Xml.Builder;
using PRIRONOR.Certificates.Building.Xml.Reader;

namespace PRIRONOR.Certificates
{
    /// <summary>
    /// Facade for <see cref="ICertificateTypeProvider" />.
    /// </summary>
    public static class CertificateTypes
    {
        static CertificateTypes()
        {
            Provider = new CertificateTypeProvider(new XmlCertificateBuilder(new ResourcesCertificateXmlReader()));
        }

        /// <summary>
        /// Default <see cref="ICertificateTypeProvider" />.
        /// </summary>
        public static ICertificateTypeProvider Provider { get; }
    }
}
