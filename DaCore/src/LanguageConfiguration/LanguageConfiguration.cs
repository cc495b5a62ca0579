using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace DaCore.LanguageConfiguration
{
    /// <summary>
    /// One entry of the language map, keyed by its code, which is unique within the collection.
    /// </summary>
    public class LanguageConfiguration : ConfigurationElement
    {
        /// <summary>
        /// Because IsRequired is true, the "ENU" default can never stand in for a missing
        /// attribute, since loading fails instead. It also keeps the empty-string default from
        /// tripping the MinLength validator at startup.
        /// </summary>
        [ConfigurationProperty("code", IsRequired = true, IsKey = true, DefaultValue = "ENU"),
            StringValidator(MinLength = 1)]
        public string Code
        {
            get { return (string)base["code"]; }
        }

        [ConfigurationProperty("description", IsRequired = true, IsKey = false, DefaultValue = "English (United States)"),
            StringValidator(MinLength = 1)]
        public string Description
        {
            get { return (string)base["description"]; }
        }

        /// <summary>
        /// Nothing here stops several entries from setting default="true", or none from setting it.
        /// Callers that pick the default language must choose one themselves.
        /// </summary>
        [ConfigurationProperty("default", IsRequired = false, IsKey = false, DefaultValue = false)]
        public bool IsDefault
        {
            get { return (bool)base["default"]; }
        }
    }

    /// <summary>
    /// BasicMap means plain &lt;language&gt; children with no add/remove/clear verbs, and child
    /// elements are not merged from parent configuration files.
    /// </summary>
    public class LanguageConfigurationCollection : ConfigurationElementCollection
    {
        private const string elementName = "language";

        public override ConfigurationElementCollectionType CollectionType
        {
            get { return ConfigurationElementCollectionType.BasicMap; }
        }

        public LanguageConfiguration this[int index]
        {
            get { return base.BaseGet(index) as LanguageConfiguration; }
        }

        protected override string ElementName
        {
            get { return elementName; }
        }

        /// <summary>
        /// Enumerate Language Configuration 
        /// </summary>
        /// <returns></returns>
        internal IEnumerable<LanguageConfiguration> LanguageConfiguration()
        {
            // The Select is an identity projection. OfType skips any element that is not a
            // LanguageConfiguration.
            return this
                .OfType<LanguageConfiguration>()
                .Select(item => item);
        }

        /// <summary>
        /// The key lookup is case-sensitive, because configuration element keys are compared with
        /// ordinary object equality.
        /// </summary>
        internal new LanguageConfiguration this[string index]
        {
            get { return base.BaseGet(index) as LanguageConfiguration; }
        }

        /// <summary>
        /// Validates name of element
        /// </summary>
        /// <param name="elementName">Name of element</param>
        /// <returns>TRUE if element name is valid and FALSE otherwise</returns>
        protected override bool IsElementName(string elementName)
        {
            // The element name must match exactly, so a differently cased tag such as <Language>
            // is rejected as an unrecognized element.
            return !String.IsNullOrWhiteSpace(elementName) &&
                      elementName == LanguageConfigurationCollection.elementName;
        }

        /// <summary>
        /// Creates a new language configuration element
        /// </summary>
        /// <returns>Language configuration element</returns>
        protected override ConfigurationElement CreateNewElement()
        {
            return new LanguageConfiguration();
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
            // Two entries with the same code make the configuration loader throw when it reads the
            // file. The later entry does not overwrite the earlier one.
            return ((LanguageConfiguration)element).Code;
        }
    }

    /// <summary>
    /// Language Configuration Section
    /// </summary>
    public class LanguageConfigurationSection : ConfigurationSection
    {
        public const string DefaultSectionPath = "languageSection/languages";

        [ConfigurationProperty("", IsDefaultCollection = true, IsKey = false, IsRequired = true)]
        protected LanguageConfigurationCollection Languages
        {
            get { return base[""] as LanguageConfigurationCollection; }
        }

        /// <summary>
        /// Language Configuration enumerator
        /// </summary>
        /// <returns></returns>
        public IEnumerable<LanguageConfiguration> LanguageConfiguration()
        {
            // A null result is not an empty sequence, so callers must check for it.
            if (this.Languages == null)
                return null;
            return this.Languages.LanguageConfiguration();
        }

        /// <summary>
        /// This returns null only when the collection itself is missing. An unknown name throws
        /// instead, so callers cannot treat null as "not found".
        /// </summary>
        public LanguageConfiguration GetConfiguration(String languageName)
        {
            if (this.Languages == null)
                return null;

            LanguageConfiguration configurationFile = Languages[languageName];
            if (configurationFile == null)
                throw new ArgumentException(String.Format("Unable to find '{0}' language configuration. Please review the application configuration file if this name of language definition is not missing.",
                    languageName));
            return configurationFile;
        }

        /// <summary>
        /// Get a Language Configuration section from a configuration file.
        /// </summary>
        /// <param name="configuration">Configuration file</param>
        /// <returns>On success, returns a Language Configuration Section, else null</returns>
        internal static LanguageConfigurationSection GetSection(System.Configuration.Configuration configuration)
        {
            // An appSettings key can move the section to another path. A missing or whitespace
            // value falls back to DefaultSectionPath.
            KeyValueConfigurationElement configSection = configuration.AppSettings.Settings["languageConfigurationSectionPath"];
            String sectionPath;

            if (configSection == null || String.IsNullOrWhiteSpace(configSection.Value))
                sectionPath = DefaultSectionPath;
            else
                sectionPath = configSection.Value;

            // A path whose section is not declared as this type also yields null, through the "as"
            // cast.
            LanguageConfigurationSection configurationSection =
                configuration.GetSection(sectionPath) as LanguageConfigurationSection;

            if (configurationSection == null)
                return null;
            return configurationSection;
        }
    }
}
