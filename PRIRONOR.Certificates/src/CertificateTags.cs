using System;

namespace PRIRONOR.Certificates
{
    /// <summary>
    /// List of certificate tags.
    /// </summary>
    [Flags]
    public enum CertificateTags
    {
        None = 0,
        Customer = 1,
        Internal = 2
    }
}
