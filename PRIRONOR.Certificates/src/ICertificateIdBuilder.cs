namespace PRIRONOR.Certificates
{
    /// <summary>
    /// Builds certificate IDs.
    /// </summary>
    public interface ICertificateIdBuilder
    {
        /// <summary>
        /// Builds certificate ID for a given request.
        /// </summary>
        /// <param name="request">destination details.</param>
        /// <returns>Certificate ID</returns>
        string BuildCertificateId(CertificateIdRequest request);
    }
}
