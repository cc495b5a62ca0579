using System.Collections.Generic;

namespace PRIRONOR.Certificates.Building
{
    /// <summary>
    /// Loads the certificate types.
    /// </summary>
    public interface ICertificateBuilder
    {
        /// <summary>
        /// Loads all certificate types, keyed by their upper-case code.
        /// </summary>
        IDictionary<string, ICertificateType> LoadCertificateTypes();
    }
}
