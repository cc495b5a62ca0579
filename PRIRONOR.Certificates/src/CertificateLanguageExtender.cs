using System;
using System.Collections.Generic;
using System.Globalization;
using PRIRONOR.ValueMap;

namespace PRIRONOR.Certificates
{
    /// <summary>
    /// Extender class providing conversion between <see cref="CertificateLanguage" /> and <see cref="CultureInfo" />.
    /// </summary>
    public static class CertificateLanguageExtender
    {
        /// <summary>
        /// Culture names must be unique because the map is also read in reverse (culture name to
        /// language); two languages sharing a culture name would break that.
        /// </summary>
        static readonly Map<CertificateLanguage, string> LanguageToCultureMap = new Map<CertificateLanguage, string>(new Dictionary<CertificateLanguage, string>
        {
            {CertificateLanguage.ENU, "en-US"},
            {CertificateLanguage.CHS, "zh-CHS"},
            {CertificateLanguage.CHT, "zh-CHT"},
            {CertificateLanguage.CSY, "cs-CZ"},
            {CertificateLanguage.DAN, "da-DK"},
            {CertificateLanguage.DEU, "de-DE"},
            {CertificateLanguage.DEA, "de-AT"},
            {CertificateLanguage.DES, "de-CH"},
            {CertificateLanguage.ESN, "es-ES"},
            {CertificateLanguage.ESM, "es-MX"},
            {CertificateLanguage.ESO, "es-CO"},
            {CertificateLanguage.FRA, "fr-FR"},
            {CertificateLanguage.FRC, "fr-CA"},
            {CertificateLanguage.FRS, "fr-CH"},
            {CertificateLanguage.FRB, "fr-BE"},
            {CertificateLanguage.HRV, "hr-HR"},
            {CertificateLanguage.HUN, "hu-HU"},
            {CertificateLanguage.ITA, "it-IT"},
            {CertificateLanguage.ITS, "it-CH"},
            {CertificateLanguage.JPN, "ja-JP"},
            {CertificateLanguage.KOR, "ko-KR"},
            {CertificateLanguage.NLD, "nl-NL"},
            {CertificateLanguage.NLB, "nl-BE"},
            {CertificateLanguage.PLK, "pl-PL"},
            {CertificateLanguage.PTB, "pt-BR"},
            {CertificateLanguage.RUS, "ru-RU"},
            {CertificateLanguage.SKY, "sk-SK"},
            {CertificateLanguage.SLV, "sl-SI"},
            {CertificateLanguage.SVE, "sv-SE"},
            {CertificateLanguage.THA, "th-TH"},
            {CertificateLanguage.TRK, "tr-TR"},
            {CertificateLanguage.NOR, "nb-NO"},
            {CertificateLanguage.ARA, "ar-SA"},
            {CertificateLanguage.BUL, "bg-BG"},
            {CertificateLanguage.EST, "es-US"},
            {CertificateLanguage.GRC, "el-GR"},
            {CertificateLanguage.IDN, "id-ID"},
            {CertificateLanguage.FIN, "fi-FI"},
            {CertificateLanguage.LVA, "lv-LV"},
            {CertificateLanguage.LTU, "lt-LT"},
            {CertificateLanguage.ROU, "ro-RO"},
            {CertificateLanguage.VNM, "vi-VN"}
        });

        /// <summary>
        /// Converts to a <see cref="CultureInfo" /> object.
        /// </summary>
        /// <param name="language"><see cref="CertificateLanguage" /> value.</param>
        /// <returns>Converted culture info.</returns>
        /// <exception cref="ArgumentOutOfRangeException">If culture value hasn't been found for the language.</exception>
        public static CultureInfo ToCultureInfo(this CertificateLanguage language)
        {
            // Passing null as the default turns "not mapped" into null, which is then raised as an
            // exception.
            var ci = ToCultureInfo(language, null);

            if (ci == null)
            {
                throw new ArgumentOutOfRangeException(string.Format(CultureInfo.CurrentCulture, ErrorMessages.LanguageHasNoCulture, language));
            }

            return ci;
        }

        /// <summary>
        /// Converts to a <see cref="CultureInfo" /> object.
        /// </summary>
        /// <param name="language"><see cref="CertificateLanguage" /> value.</param>
        /// <param name="defaultCultureInfo">Default culture value if no matching culture was found.</param>
        public static CultureInfo ToCultureInfo(this CertificateLanguage language, CultureInfo defaultCultureInfo)
        {
            if (!LanguageToCultureMap.Forward.TryGet(language, out string cultureName))
            {
                return defaultCultureInfo;
            }

            // A new CultureInfo is built on every call; it throws if the runtime does not know the
            // culture name.
            return new CultureInfo(cultureName);
        }

        /// <summary>
        /// Converts to a <see cref="CultureInfo" /> object.
        /// </summary>
        /// <param name="language">ISO-639 <see cref="CertificateLanguage" /> code (ignores case).</param>
        /// <returns>Converted culture info.</returns>
        /// <exception cref="ArgumentOutOfRangeException">If culture value hasn't been found for the language.</exception>
        public static CultureInfo ToCultureInfo(this string language)
        {
            var ci = ToCultureInfo(language, null);

            if (ci == null)
            {
                throw new ArgumentOutOfRangeException(string.Format(CultureInfo.CurrentCulture, ErrorMessages.LanguageHasNoCulture, language));
            }

            return ci;
        }

        /// <summary>
        /// Checks if the given language has a culture mapping defined.
        /// </summary>
        /// <param name="language"><see cref="CertificateLanguage" /> value.</param>
        /// <returns>True if a culture mapping exists.</returns>
        public static bool HasCultureInfo(this CertificateLanguage language)
        {
            return LanguageToCultureMap.Forward.TryGet(language, out _);
        }

        /// <summary>
        /// Converts to a <see cref="CultureInfo" /> object.
        /// </summary>
        /// <param name="language">ISO-639 <see cref="CertificateLanguage" /> code (ignores case).</param>
        /// <param name="defaultCultureInfo">Default culture value if no matching culture was found.</param>
        public static CultureInfo ToCultureInfo(this string language, CultureInfo defaultCultureInfo)
        {
            // Parsing the string goes through the shared enum converter, which is created with
            // upper case; how it reacts to an unknown or null string depends on that converter.
            return ToCultureInfo(CertificateLanguageConverter.Instance.ConvertToEnum(language), defaultCultureInfo);
        }

        /// <summary>
        /// Converts the <see paramref="cultureInfo"/> to the matching <see cref="CertificateLanguage"/>.
        /// </summary>
        /// <param name="cultureInfo">Culture info to convert (must not be null).</param>
        /// <returns>Converted <see cref="CertificateLanguage"/> value.</returns>
        /// <exception cref="ArgumentOutOfRangeException">If no culture was found.</exception>
        public static CertificateLanguage ToCertificateLanguage(this CultureInfo cultureInfo)
        {
            if (cultureInfo == null)
            {
                throw new ArgumentNullException(nameof(cultureInfo));
            }

            // The lookup uses the exact CultureInfo.Name, so a neutral culture such as "de" does
            // not match "de-DE".
            if (!LanguageToCultureMap.Reverse.TryGet(cultureInfo.Name, out CertificateLanguage value))
            {
                throw new ArgumentOutOfRangeException(
                    string.Format(CultureInfo.CurrentCulture, ErrorMessages.CultureHasNoMatchinLanguage, cultureInfo.Name));
            }

            return value;
        }

        /// <summary>
        /// Checks if the given culture has a culture mapping defined.
        /// </summary>
        /// <param name="cultureInfo">Culture info to check (must not be null).</param>
        /// <returns>True if a culture mapping exists.</returns>
        public static bool HasCertificateLanguage(this CultureInfo cultureInfo)
        {
            if (cultureInfo == null)
            {
                throw new ArgumentNullException(nameof(cultureInfo));
            }

            return LanguageToCultureMap.Reverse.TryGet(cultureInfo.Name, out _);
        }

        /// <summary>
        /// Converts the <see paramref="cultureInfo"/> to the matching <see cref="CertificateLanguage"/>.
        /// </summary>
        /// <param name="cultureInfo">Culture info to convert (must not be null).</param>
        /// <param name="defaultLanguage">Default <see cref="CertificateLanguage"/> if no matching culture was found.</param>
        public static CertificateLanguage ToCertificateLanguage(this CultureInfo cultureInfo, CertificateLanguage defaultLanguage)
        {
            if (cultureInfo == null)
            {
                throw new ArgumentNullException(nameof(cultureInfo));
            }

            if (!LanguageToCultureMap.Reverse.TryGet(cultureInfo.Name, out CertificateLanguage value))
            {
                return defaultLanguage;
            }

            return value;
        }
    }
}
