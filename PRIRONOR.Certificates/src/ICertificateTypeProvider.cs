using System.Collections.Generic;

namespace PRIRONOR.Certificates
{
    /// <summary>
    /// Provides the known certificate types.
    /// </summary>
    public interface ICertificateTypeProvider
    {
        /// <summary>
        /// Returns the type with the given code (ignores case).
        /// </summary>
        /// <exception cref="Exceptions.CertificateTypeNotFoundException"></exception>
        ICertificateType GetByType(string code);

        /// <summary>
        /// Returns the type with the given code (ignores case), or null.
        /// </summary>
        ICertificateType TryGetByType(string code);

        /// <summary>
        /// Returns all certificate types.
        /// </summary>
        IEnumerable<ICertificateType> GetAllCertificateTypes();
    }
}
