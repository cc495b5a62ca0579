namespace PRIRONOR.Certificates.Metadata
{
    /// <summary>
    /// Header part of a service document.
    /// </summary>
    public class CertificateHeader
    {
    }
}
