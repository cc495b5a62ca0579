using System;

namespace PRIRONOR.Certificates.Exceptions
{
    /// <summary>
    /// No certificate type has the requested code.
    /// </summary>
    public class CertificateTypeNotFoundException : Exception
    {
        public CertificateTypeNotFoundException(string code)
            : base(ErrorMessages.CertificateTypeNotFound)
        {
        }
    }
}
