using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates
{
    /// <summary>
    /// Helper class handling conversion of  <see cref="CertificateLanguage" /> to and from localized string representation.
    /// </summary>
    public static class CertificateLanguageConverter
    {
        /// <summary>
        /// Default instance.
        /// </summary>
        public static readonly IEnumConverter<CertificateLanguage> Instance = CachedEnumConverter.Create<CertificateLanguage>(StringCase.Upper);
    }
}
