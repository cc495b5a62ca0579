/*
 * Aggregates the metadata of one service document: header, service provider, accreditation,
 * customer, devices and model version. Most parts are created with the document and are read-only,
 * to be filled in place. ServicesProvidedBy is settable and starts as null, and Devices starts
 * empty.
 */
using System.Collections.Immutable;
using PRIRONOR.Certificates.Metadata.Device;

namespace PRIRONOR.Certificates.Metadata
{
    public class ServiceDocument
    {
        public DocumentExternalServiceProvider ServicesProvidedBy { get; set; }
        public CertificateHeader Header { get; } = new CertificateHeader();
        public DocumentServiceProvider ServiceProvider { get; } = new DocumentServiceProvider();
        public CertificateAccreditation Accreditation { get; } = new CertificateAccreditation();
        public CertificateCustomer Customer { get; } = new CertificateCustomer();
        public ImmutableArray<CertificateDevice> Devices { get; set; } = ImmutableArray<CertificateDevice>.Empty;

        private string _modelVersion = string.Empty;
        public string ModelVersion
        {
            get => _modelVersion;
            set => _modelVersion = value ?? string.Empty;
        }
    }
}
