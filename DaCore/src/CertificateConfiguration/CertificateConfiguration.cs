/*
 * Turns a configuration section into typed settings: scalar flag values, a batch size limit,
 * folder names, and a keyed collection of certificate elements. GetSection picks the section path
 * from an app setting or the default, reads the section, and then scans two transformation folders
 * on disk. Each file whose name starts with a certificate type is attached to that certificate.
 * SDW and GUI enumerators then return only the certificates that received a file. Until that scan
 * runs, every certificate reports no transformation, so the section must be obtained through
 * GetSection.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;

namespace DaCore.CertificateConfiguration
{
    /// <summary>
    /// One certificate element, keyed by its certificateType attribute. The two FileInfo properties
    /// are not configuration attributes; they stay null until the collection's folder scan sets
    /// them.
    /// </summary>
    public class CertificateConfiguration : ConfigurationElement
    {
        /// <summary>
        /// This key is also what GetElementKey returns, so it is the value used for lookups by
        /// type. MinLength 1 rejects an empty attribute.
        /// </summary>
        [ConfigurationProperty("certificateType", IsRequired = true, IsKey = true, DefaultValue = "DK"),
            StringValidator(MinLength = 1)]
        public string CertificateType
        {
            get { return (string)base["certificateType"]; }
        }

        [ConfigurationProperty("description", IsRequired = true, IsKey = false, DefaultValue = "DKD Certificate"),
            StringValidator(MinLength = 1)]
        public string Description
        {
            get { return (string)base["description"]; }
        }

        /// <summary>
        /// Set only through UpdateSDWTransformationFilesInfo during the folder scan. It stays null
        /// when no file in the SDW folder starts with this certificate's type.
        /// </summary>
        public FileInfo SDWTransformationFileInfo
        {
            get;
            private set;
        }

        public FileInfo GUITransformationFileInfo
        {
            get;
            private set;
        }

        /// <summary>
        /// Derived from whether the scan attached a file. SDWCertificatesConfiguration filters on
        /// this flag.
        /// </summary>
        public Boolean IsSDWTransformation
        {
            get { return SDWTransformationFileInfo != null; }
        }

        public Boolean IsGUITransformation
        {
            get { return GUITransformationFileInfo != null; }
        }

        /// <summary>
        /// Overwrites any earlier value. When several files match, the certificate keeps the last
        /// one the scan yields.
        /// </summary>
        internal void UpdateSDWTransformationFilesInfo(FileInfo sdwTransformationFileInfo)
        {
            this.SDWTransformationFileInfo = sdwTransformationFileInfo;
        }

        internal void UpdateGUITransformationFilesInfo(FileInfo guiTransformationFileInfo)
        {
            this.GUITransformationFileInfo = guiTransformationFileInfo;
        }
    }

    /// <summary>
    /// With BasicMap, certificate elements sit directly under the section as certificate elements,
    /// with no add, remove or clear directives.
    /// </summary>
    public class CertificateConfigurationCollection : ConfigurationElementCollection
    {
        private const string elementName = "certificate";

        public override ConfigurationElementCollectionType CollectionType
        {
            get { return ConfigurationElementCollectionType.BasicMap; }
        }

        public CertificateConfiguration this[int index]
        {
            get { return base.BaseGet(index) as CertificateConfiguration; }
        }

        protected override string ElementName
        {
            get { return elementName; }
        }

        /// <summary>
        /// A folder that does not exist is skipped silently, and its flags stay false. Matching is
        /// a plain prefix test, so one file can match several types: with types "DK" and "DKD", a
        /// file "DKD_main.xsl" is attached to both certificates.
        /// </summary>
        internal void LoadTransformationFiles(String sdwTransformationFolderPath, String guiTransformationFolderPath)
        {
            DirectoryInfo sdwTransformationFolderInfo = new DirectoryInfo(sdwTransformationFolderPath);
            DirectoryInfo guiTransformationFolderInfo = new DirectoryInfo(guiTransformationFolderPath);
            if (sdwTransformationFolderInfo.Exists)
            {
                // The query pairs every file with every certificate and keeps the prefix matches.
                // It is deferred and only runs inside the foreach below.
                var sdwTransformationFiles =
                    from sdwFile in sdwTransformationFolderInfo.EnumerateFiles()
                    from certificate in this.OfType<CertificateConfiguration>()
                    where sdwFile.Name.StartsWith(certificate.CertificateType)
                    select new
                    {
                        Certificate = certificate,
                        Info = sdwFile
                    };

                foreach (var tranformation in sdwTransformationFiles)
                {
                    tranformation.Certificate.UpdateSDWTransformationFilesInfo(tranformation.Info);
                }
            }

            if (guiTransformationFolderInfo.Exists)
            {
                // Same prefix matching as the SDW branch, applied to the GUI folder.
                var fileNames = guiTransformationFolderInfo.EnumerateFiles();

                var guiTransformationfiles =
                 from guiFile in fileNames
                 from certificate in this.OfType<CertificateConfiguration>()
                 where guiFile.Name.StartsWith(certificate.CertificateType)
                 select new
                 {
                     Certificate = certificate,
                     Info = guiFile
                 };

                foreach (var tranformation in guiTransformationfiles)
                {
                    tranformation.Certificate.UpdateGUITransformationFilesInfo(tranformation.Info);
                }
            }
        }

        /// <summary>
        /// Certificate SDW Configuration enumerator
        /// </summary>
        /// <returns></returns>
        internal IEnumerable<CertificateConfiguration> SDWCertificatesConfiguration()
        {
            // The Where is lazy, so the result reflects the IsSDWTransformation flags at the time
            // it is enumerated, not when this method is called.
            return this
                .OfType<CertificateConfiguration>()
                .Where(item => item.IsSDWTransformation);
        }

        /// <summary>
        /// Certificate GUI Configuration enumerator
        /// </summary>
        /// <returns></returns>
        internal IEnumerable<CertificateConfiguration> GUICertificatesConfiguration()
        {
            return this
                .OfType<CertificateConfiguration>()
                .Where(item => item.IsGUITransformation);
        }

        /// <summary>
        /// Looks up an element by its certificate type key through BaseGet and returns null when no
        /// element has that key. It hides the inherited string indexer.
        /// </summary>
        internal new CertificateConfiguration this[string index]
        {
            get { return base.BaseGet(index) as CertificateConfiguration; }
        }

        /// <summary>
        /// Validates name of element
        /// </summary>
        /// <param name="elementName">Name of element</param>
        /// <returns>TRUE if element name is valid and FALSE otherwise</returns>
        protected override bool IsElementName(string elementName)
        {
            // Only the exact, case-sensitive name "certificate" is accepted as a collection item.
            return !String.IsNullOrWhiteSpace(elementName) &&
                      elementName == CertificateConfigurationCollection.elementName;
        }

        /// <summary>
        /// Creates a new certificate configuration element
        /// </summary>
        /// <returns>Certificate configuration element</returns>
        protected override ConfigurationElement CreateNewElement()
        {
            return new CertificateConfiguration();
        }

        /// <summary>
        /// Gets the element key for a specified configuration element when overridden in a derived class.
        /// </summary>
        /// <param name="element">The <see cref="T:System.Configuration.ConfigurationElement" /> to return the key for.</param>
        /// <returns>
        /// An <see cref="T:System.Object" /> that acts as the key for the specified <see cref="T:System.Configuration.ConfigurationElement" />.
        /// </returns>
        protected override object GetElementKey(ConfigurationElement element)
        {
            // Returns the certificateType, which is the key that the string indexer and
            // GetConfiguration search by.
            return ((CertificateConfiguration)element).CertificateType;
        }
    }

    /// <summary>
    /// Certificate Configuration Section
    /// </summary>
    public class CertificateConfigurationSection : ConfigurationSection
    {
        /// <summary>
        /// Used when the certificateConfigurationSectionPath app setting is missing or blank.
        /// </summary>
        public const string DefaultSectionPath = "certificateConfigurationSection/certificatesConfiguration";

        /// <summary>
        /// Joins the base folder and the SDW subfolder. With the defaults, "xsl" and "SDW" give the
        /// relative path xsl\SDW, which DirectoryInfo resolves against the current working
        /// directory. A rooted subfolder value replaces the base entirely.
        /// </summary>
        public string SDWTransformationFilesFolderPath
        {
            get { return Path.Combine(this.TransformationFilesFolder, this.SDWTransformationFilesFolder); }
        }

        public string GUITransformationFilesFolderPath
        {
            get { return Path.Combine(this.TransformationFilesFolder, this.GUITransformationFilesFolder); }
        }

        /// <summary>
        /// MinLength 3 requires at least three characters, which the default "*.xml" meets.
        /// </summary>
        [ConfigurationProperty("filesExtensionToMarkAsProcessedInVV",
            IsKey = false,
            IsRequired = true,
            DefaultValue = "*.xml"),
            StringValidatorAttribute(MinLength = 3)]
        public string FilesExtensionToMarkAsProcessedInVV
        {
            get { return base["filesExtensionToMarkAsProcessedInVV"] as string; }
        }

        [ConfigurationProperty("fileProcessedFlagName",
            IsKey = false,
            IsRequired = true,
            DefaultValue = "ProcessedBySDW"),
            StringValidatorAttribute(MinLength = 1)]
        public string FileProcessedFlagName
        {
            get { return base["fileProcessedFlagName"] as string; }
        }

        /// <summary>
        /// MinLength 0 allows this flag value to be an empty string; the same holds for the failed
        /// and pending values.
        /// </summary>
        [ConfigurationProperty("fileProcessedFlagValue",
            IsKey = false,
            IsRequired = true,
            DefaultValue = "true"),
            StringValidatorAttribute(MinLength = 0)]
        public string FileProcessedFlagValue
        {
            get { return base["fileProcessedFlagValue"] as string; }
        }

        [ConfigurationProperty("fileFailedFlagValue",
            IsKey = false,
            IsRequired = true,
            DefaultValue = "failed"),
            StringValidatorAttribute(MinLength = 0)]
        public string FileFailedFlagValue
        {
            get { return base["fileFailedFlagValue"] as string; }
        }

        [ConfigurationProperty("filePendingFlagValue",
            IsKey = false,
            IsRequired = true,
            DefaultValue = "collected"),
            StringValidatorAttribute(MinLength = 0)]
        public string FilePendingFlagValue
        {
            get { return base["filePendingFlagValue"] as string; }
        }

        /// <summary>
        /// Values outside 0 to 1000 fail validation when the configuration is read. The default is
        /// 100.
        /// </summary>
        [ConfigurationProperty("searchDocumentsForUpdateBatchSizeLimit",
            IsKey = false,
            IsRequired = true,
            DefaultValue = 100),
            IntegerValidatorAttribute(MinValue=0, MaxValue=1000)]
        public int SearchDocumentsForUpdateBatchSizeLimit
        {
            get { return (int)base["searchDocumentsForUpdateBatchSizeLimit"]; }
        }

        /// <summary>
        /// Protected, so callers see only the combined paths built from this folder and its
        /// subfolders.
        /// </summary>
        [ConfigurationProperty("transformationFilesFolder",
            IsKey = false,
            IsRequired = true,
            DefaultValue = "xsl"),
            StringValidatorAttribute(MinLength = 1)]
        protected string TransformationFilesFolder
        {
            get { return base["transformationFilesFolder"] as string; }
        }

        [ConfigurationProperty("transformationGUIFileSubFolder",
            IsKey = false,
            IsRequired = true,
            DefaultValue = "GUI"),
            StringValidatorAttribute(MinLength = 1)]
        protected string GUITransformationFilesFolder
        {
            get { return base["transformationGUIFileSubFolder"] as string; }
        }

        [ConfigurationProperty("transformationSDWFileSubFolder",
            IsKey = false,
            IsRequired = true,
            DefaultValue = "SDW"),
            StringValidatorAttribute(MinLength = 1)]
        protected string SDWTransformationFilesFolder
        {
            get { return base["transformationSDWFileSubFolder"] as string; }
        }

        /// <summary>
        /// The empty name together with IsDefaultCollection lets certificate elements appear
        /// directly inside the section element.
        /// </summary>
        [ConfigurationProperty("", IsDefaultCollection = true, IsKey = false, IsRequired = true)]
        protected CertificateConfigurationCollection Certificates
        {
            get { return base[""] as CertificateConfigurationCollection; }
        }

        /// <summary>
        /// Certificate SDW Configuration enumerator
        /// </summary>
        /// <returns></returns>
        public IEnumerable<CertificateConfiguration> SDWCertificatesConfiguration()
        {
            // Returns null rather than an empty sequence when there is no collection, so callers
            // must check for null.
            if (this.Certificates == null)
                return null;
            return this.Certificates.SDWCertificatesConfiguration();
        }

        /// <summary>
        /// Certificate GUI Configuration enumerator
        /// </summary>
        /// <returns></returns>
        public IEnumerable<CertificateConfiguration> GUICertificatesConfiguration()
        {
            if (this.Certificates == null)
                return null;
            return this.Certificates.GUICertificatesConfiguration();
        }

        /// <summary>
        /// There are three outcomes: null when the collection is absent, an ArgumentException when
        /// no certificate has this type, and the element otherwise.
        /// </summary>
        public CertificateConfiguration GetConfiguration(String configurationType)
        {
            if (this.Certificates == null)
                return null;

            CertificateConfiguration configurationFile = Certificates[configurationType];
            if (configurationFile == null)
                throw new ArgumentException(String.Format("Unable to find '{0}' certificate configuration. Please review the application configuration file if this type of certificate definition is not missing.",
                    configurationType));
            return configurationFile;
        }

        /// <summary>
        /// Get a Certificate Configuration section from a configuration file.
        /// </summary>
        /// <param name="configuration">Configuration file</param>
        /// <returns>On success, returns a Certificate Configuration Section, else null</returns>
        internal static CertificateConfigurationSection GetSection(System.Configuration.Configuration configuration)
        {
            // An app setting can redirect the section path; a whitespace-only value counts as
            // absent and falls back to DefaultSectionPath.
            KeyValueConfigurationElement configSection = configuration.AppSettings.Settings["certificateConfigurationSectionPath"];
            String sectionPath;

            if (configSection == null || String.IsNullOrWhiteSpace(configSection.Value))
                sectionPath = DefaultSectionPath;
            else
                sectionPath = configSection.Value;

            // The as cast yields null both when no section exists at the path and when the section
            // there is of a different type.
            CertificateConfigurationSection configurationSection =
                configuration.GetSection(sectionPath) as CertificateConfigurationSection;

            if (configurationSection == null)
                return null;

            // Attaches the transformation files before the section is returned; without this call
            // both enumerators would always be empty.
            configurationSection.LoadTransformationFiles();
            return configurationSection;
        }

        /// <summary>
        /// Dereferences Certificates without a null check, unlike the public accessors above.
        /// </summary>
        private void LoadTransformationFiles()
        {
            this.Certificates.LoadTransformationFiles(this.SDWTransformationFilesFolderPath,
                this.GUITransformationFilesFolderPath);
        }
    }
}
