using System;
using System.Globalization;

namespace PRIRONOR.Certificates.Exceptions
{
    /// <summary>
    /// A certificate type has no display name for a language, nor for ENU.
    /// </summary>
    public class MissingDisplayNameException : Exception
    {
        public MissingDisplayNameException(CertificateLanguage language, string code)
            : base(string.Format(CultureInfo.CurrentCulture, ErrorMessages.NoDisplayName, code, language))
        {
        }
    }
}
