/*
 * Checks that DaConfiguration.Instance exposes the certificate types, languages, app settings and
 * connection strings from the copied configuration file. One test covers each section, and each
 * reads through the same shared singleton. Known keys are looked up directly. Unknown keys either
 * throw ArgumentException or return null, depending on the section.
 */
using System;
using System.Linq;
using DaCore.Configuration;
using Xunit;

namespace DaCore.Tests
{
    /// <summary>
    /// DaConfiguration reads DaConfiguration.config and the xsl folders copied to the test output folder.
    /// </summary>
    public class DaConfigurationTests
    {
        /// <summary>
        /// Each access returns DaConfiguration.Instance, so all three tests read one shared object
        /// rather than building their own.
        /// </summary>
        private static DaConfiguration Configuration => DaConfiguration.Instance;

        [Fact]
        public void CertificateConfigurationListsTypesWithTransformationFiles()
        {
            var section = Configuration.CertificateConfiguration;

            // Keyed by type so each entry can be checked by code; ToDictionary would throw if the
            // GUI list held a type twice.
            var gui = section.GUICertificatesConfiguration().ToDictionary(c => c.CertificateType);
            // Sorted before comparing, so this check holds whatever order the file lists the types
            // in.
            Assert.Equal(new[] { "CAL", "INS" }, gui.Keys.OrderBy(k => k));
            Assert.Equal("CAL-UI.xsl", gui["CAL"].GUITransformationFileInfo.Name);
            Assert.True(gui["CAL"].GUITransformationFileInfo.Exists);
            Assert.Equal("INS-UI.xsl", gui["INS"].GUITransformationFileInfo.Name);

            var sdw = section.SDWCertificatesConfiguration().ToList();
            // INS has a GUI stylesheet but no SDW one, so only CAL appears in the SDW list.
            Assert.Equal("CAL", Assert.Single(sdw).CertificateType);
            Assert.Equal("CAL-SDW.xsl", sdw[0].SDWTransformationFileInfo.Name);

            var ins = section.GetConfiguration("INS");
            Assert.Equal("Installation Report", ins.Description);
            Assert.False(ins.IsSDWTransformation);

            // NOX is a known type with neither stylesheet, so it is missing from both lists yet
            // GetConfiguration still finds it; only a code absent from the file throws.
            var withoutFiles = section.GetConfiguration("NOX");
            Assert.False(withoutFiles.IsGUITransformation);
            Assert.False(withoutFiles.IsSDWTransformation);

            Assert.Throws<ArgumentException>(() => section.GetConfiguration("XYZ"));
        }

        [Fact]
        public void LanguageConfigurationListsLanguagesWithDefaultFlag()
        {
            var section = Configuration.LanguageConfiguration;

            var languages = section.LanguageConfiguration().ToList();
            // Not sorted, unlike the certificate check, so this relies on the file listing ENU
            // before DEU, with ENU flagged as the default.
            Assert.Equal(new[] { "ENU", "DEU" }, languages.Select(l => l.Code));
            Assert.Equal(new[] { true, false }, languages.Select(l => l.IsDefault));

            Assert.Equal("German (Germany)", section.GetConfiguration("DEU").Description);
            Assert.Throws<ArgumentException>(() => section.GetConfiguration("XXX"));
            // Keys are compared exactly, so another case is an unknown code.
            Assert.Throws<ArgumentException>(() => section.GetConfiguration("deu"));
        }

        [Fact]
        public void SettingsAndConnectionStringsAreReadFromTheFile()
        {
            Assert.Equal("store", Configuration.AppSetting("SDSUri"));
            // A missing app setting or connection string gives null rather than an exception,
            // unlike the two sections above.
            Assert.Null(Configuration.AppSetting("Missing"));

            Assert.Equal("Data Source=repository.db", Configuration.ConnectionString("Repository"));
            Assert.Null(Configuration.ConnectionString("Missing"));
        }
    }
}
