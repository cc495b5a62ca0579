/*
 * Holds ISO 9001 and ISO 17025 accreditation flags and the ISO 9001 year.
 */
namespace PRIRONOR.Certificates.Metadata
{
    public class CertificateAccreditation
    {
        public bool ISO9001 { get; set; }
        public int ISO9001Year { get; set; }
        public bool ISO17025 { get; set; }
    }
}
