using System;
using System.Globalization;

namespace PRIRONOR.Certificates.Exceptions
{
    /// <summary>
    /// A certificate type has no annex of the requested type.
    /// </summary>
    public class AnnexTypeNotFoundException : Exception
    {
        public AnnexTypeNotFoundException(string code, AnnexType annexType)
            : base(string.Format(CultureInfo.CurrentCulture, ErrorMessages.AnnexNotFound, code, annexType))
        {
        }
    }
}
