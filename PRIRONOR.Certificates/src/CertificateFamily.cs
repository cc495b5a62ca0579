namespace PRIRONOR.Certificates
{
    /// <summary>
    /// Certificate family of a type.
    /// </summary>
    public enum CertificateFamily
    {
        Calibration,
        Service
    }
}
