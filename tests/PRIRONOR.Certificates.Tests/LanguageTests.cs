/*
 * Checks the conversions between CertificateLanguage values, three-letter codes and CultureInfo,
 * in both directions. For values with no mapping, an overload that takes a fallback returns the
 * fallback, and the overload without one throws. The converter reads codes in any case and writes
 * them in upper case.
 */
using System;
using System.Globalization;
using Xunit;

namespace PRIRONOR.Certificates.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void LanguagesConvertToCulturesAndBack()
        {
            Assert.Equal("de-DE", CertificateLanguage.DEU.ToCultureInfo().Name);
            // The lowercase string "plk" converts as well, so the code lookup ignores case.
            Assert.Equal("pl-PL", "plk".ToCultureInfo().Name);
            Assert.True(CertificateLanguage.VNM.HasCultureInfo());

            Assert.Equal(CertificateLanguage.DEA, new CultureInfo("de-AT").ToCertificateLanguage());
            Assert.True(new CultureInfo("nb-NO").HasCertificateLanguage());
        }

        [Fact]
        public void UnmappedValuesFallBackToTheDefaultOrThrow()
        {
            var unmapped = (CertificateLanguage)999;
            Assert.False(unmapped.HasCultureInfo());
            // The fallback instance itself is returned, not a copy of it.
            Assert.Same(CultureInfo.InvariantCulture, unmapped.ToCultureInfo(CultureInfo.InvariantCulture));
            var e = Assert.Throws<ArgumentOutOfRangeException>(() => unmapped.ToCultureInfo());
            Assert.Contains("Language '999' has no culture defined in the resource.", e.Message);

            // The lookup uses the exact culture name, so a neutral culture has no language.
            var neutral = new CultureInfo("de");
            Assert.False(neutral.HasCertificateLanguage());
            // With a fallback given, an unmapped culture returns that language instead of
            // throwing.
            Assert.Equal(CertificateLanguage.ENU, neutral.ToCertificateLanguage(CertificateLanguage.ENU));
            e = Assert.Throws<ArgumentOutOfRangeException>(() => neutral.ToCertificateLanguage());
            Assert.Contains("Culture with ID 'de' has no matching language", e.Message);
            Assert.Throws<ArgumentNullException>(() => ((CultureInfo)null).ToCertificateLanguage());

            Assert.Throws<ArgumentException>(() => "XYZ".ToCultureInfo());
            // An unknown code string throws ArgumentException even when a fallback is given; the
            // fallback only covers known languages that have no culture.
            Assert.Throws<ArgumentException>(() => "XYZ".ToCultureInfo(CultureInfo.InvariantCulture));
        }

        [Fact]
        public void ConverterReadsAnyCaseAndWritesUpperCase()
        {
            var converter = CertificateLanguageConverter.Instance;
            // The lowercase "frc" is read as FRC, while the full name "French" is rejected as an
            // unknown code.
            Assert.Equal(CertificateLanguage.FRC, converter.ConvertToEnum("frc"));
            Assert.Equal("FRC", converter.ConvertToString(CertificateLanguage.FRC));
            Assert.Throws<ArgumentException>(() => converter.ConvertToEnum("French"));
            Assert.Throws<ArgumentNullException>(() => converter.ConvertToEnum(null));
            // Writing a value outside the enum throws ArgumentException rather than returning a
            // number as text.
            Assert.Throws<ArgumentException>(() => converter.ConvertToString((CertificateLanguage)999));
        }
    }
}
