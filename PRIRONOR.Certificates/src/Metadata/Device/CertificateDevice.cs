namespace PRIRONOR.Certificates.Metadata.Device
{
    /// <summary>
    /// A device described by a service document.
    /// </summary>
    public class CertificateDevice
    {
    }
}
