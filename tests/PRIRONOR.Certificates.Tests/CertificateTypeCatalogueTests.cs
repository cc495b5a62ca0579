/*
 * Checks the certificate type catalogue loaded from embedded definitions through
 * CertificateTypes.Provider and CertificateTypeProvider.Default. The tests cover the six codes and
 * their fields, and lookup by code, where an unknown code gives null or an exception depending on
 * the method. They also cover display names with an English fallback. Samples, worksheets and
 * annexes are checked by reference identity, so each linked type is expected to be the same object
 * the provider hands out for its own code. The last test covers repository folders, which are
 * built from the title unless a type sets its own.
 */
using System.Linq;
using PRIRONOR.Certificates.Exceptions;
using Xunit;

namespace PRIRONOR.Certificates.Tests
{
    public class CertificateTypeCatalogueTests
    {
        private static ICertificateTypeProvider Provider => CertificateTypes.Provider;

        [Fact]
        public void ProvidersLoadTheEmbeddedDefinitions()
        {
            // Sorted before comparing, so the order the provider yields the types in does not
            // matter.
            Assert.Equal(new[] { "CAL", "CALS", "CALW", "LEG", "PIP", "UNC" },
                Provider.GetAllCertificateTypes().Select(t => t.Code).OrderBy(c => c));
            // Default loads the same six definitions, counted here rather than compared code by
            // code.
            Assert.Equal(6, CertificateTypeProvider.Default.GetAllCertificateTypes().Count());

            // The lowercase "cal" still finds CAL, so lookup by code ignores case.
            var calibration = (CertificateType)Provider.GetByType("cal");
            Assert.Equal("CAL", calibration.Code);
            Assert.Equal("Calibration Certificate", calibration.Title);
            Assert.Equal(CertificateFamily.Calibration, calibration.Family);
            Assert.Equal(CertificateTags.Customer, calibration.Tags);
            Assert.Equal(ServiceTool.Balance, calibration.ServiceTool);
            Assert.Equal("ISO17025", calibration.AccAccreditationType.Name);
            Assert.Equal(AnnexType.None, calibration.AnnexType);
            Assert.True(calibration.Enabled);
            Assert.False(((CertificateType)Provider.GetByType("LEG")).Enabled);
            // Tags is a flags value, so CALS carries both Customer and Internal in one value.
            Assert.Equal(CertificateTags.Customer | CertificateTags.Internal, ((CertificateType)Provider.GetByType("CALS")).Tags);
        }

        [Fact]
        public void UnknownCodeGivesNullOrThrows()
        {
            // TryGetByType gives null for an unknown code, while GetByType on the provider throws.
            Assert.Null(Provider.TryGetByType("XYZ"));
            var e = Assert.Throws<CertificateTypeNotFoundException>(() => CertificateTypeProvider.Default.GetByType("XYZ"));
            Assert.Equal("The requested certificate type cannot be found in the repository.", e.Message);
            // Whitespace is not treated as an unknown code: it throws ArgumentNullException
            // instead of returning null.
            Assert.Throws<System.ArgumentNullException>(() => Provider.TryGetByType(" "));
        }

        [Fact]
        public void DisplayNameFallsBackToEnglish()
        {
            var calibration = (CertificateType)Provider.GetByType("CAL");
            Assert.Equal("Kalibrierschein", calibration.GetDisplayName(CertificateLanguage.DEU));
            // There is no French name for CAL, so the English title is returned.
            Assert.Equal("Calibration Certificate", calibration.GetDisplayName(CertificateLanguage.FRA));

            var legacy = (CertificateType)Provider.GetByType("LEG");
            // LEG has no French name and no English fallback either, so the call throws and names
            // both the type code and the language.
            var e = Assert.Throws<MissingDisplayNameException>(() => legacy.GetDisplayName(CertificateLanguage.FRA));
            Assert.Equal("Certificate type 'LEG' has no display name for the language 'FRA'.", e.Message);
        }

        [Fact]
        public void SamplesWorksheetsAndAnnexesAreLinkedToTheirParent()
        {
            var calibration = Provider.GetByType("CAL");
            var sample = Provider.GetByType("CALS");
            var worksheet = Provider.GetByType("CALW");
            var annex = Provider.GetByType("UNC");

            Assert.True(sample.IsSample);
            // Assert.Same checks reference identity: the parent's Sample is the very object the
            // provider returns for CALS.
            Assert.Same(sample, calibration.Sample);
            // Both the sample and its parent report CAL as their base code.
            Assert.Equal("CAL", sample.BaseCertificateCode);
            Assert.Equal("CAL", calibration.BaseCertificateCode);
            // The sample shares its parent's accreditation object, while the worksheet below has
            // none.
            Assert.Same(calibration.AccAccreditationType, sample.AccAccreditationType);

            Assert.True(worksheet.IsWorksheet);
            Assert.False(worksheet.IsSample);
            Assert.Same(worksheet, calibration.Worksheet);
            Assert.Null(worksheet.AccAccreditationType);

            Assert.Equal(AnnexType.Uncertainty, annex.AnnexType);
            Assert.Same(annex, calibration.GetAnnex(AnnexType.Uncertainty));
            Assert.Same(annex, Assert.Single(calibration.GetAvailableAnnexes()));
            // The link also runs backwards: the annex lists CAL as the one type it is an annex
            // for.
            Assert.Same(calibration, Assert.Single(annex.AnnexFor));

            var service = Provider.GetByType("PIP");
            // For the same missing annex, TryGetAnnex gives null while GetAnnex throws.
            Assert.Null(service.TryGetAnnex(AnnexType.Uncertainty));
            var e = Assert.Throws<AnnexTypeNotFoundException>(() => service.GetAnnex(AnnexType.Uncertainty));
            Assert.Equal("An annex for type 'PIP' has not been found.", e.Message);
        }

        [Fact]
        public void RepositoryLocationDefaultsToTheTitle()
        {
            var calibration = Provider.GetByType("CAL").RepositoryLocation;
            // PdfFolder and OriginalXmlFolder are the reports base path joined with the title, and
            // TransformedXmlFolder adds /data to that.
            Assert.Equal("/Service Documents/Reports/Calibration Certificate", calibration.PdfFolder);
            Assert.Equal("/Service Documents/Reports/Calibration Certificate/data", calibration.TransformedXmlFolder);
            Assert.Equal("/Service Documents/Reports/Calibration Certificate", calibration.OriginalXmlFolder);

            var service = Provider.GetByType("PIP").RepositoryLocation;
            // PIP sets its own original folder rather than using the one built from its title.
            Assert.Equal("/Service Documents/Pipettes/original", service.OriginalXmlFolder);
        }
    }
}
