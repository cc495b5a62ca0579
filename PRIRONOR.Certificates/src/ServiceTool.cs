namespace PRIRONOR.Certificates
{
    /// <summary>
    /// The type of the product described by a certificate.
    /// </summary>
    public enum ServiceTool
    {
        Balance,
        Pipette
    }
}
