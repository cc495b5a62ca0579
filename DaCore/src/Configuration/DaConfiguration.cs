using System;
using System.Configuration;
using DaCore.CertificateConfiguration;
using DaCore.LanguageConfiguration;

namespace DaCore.Configuration
{
    /// <summary>
    /// Process-wide singleton over one mapped configuration file. Both sections are loaded once and
    /// never reloaded.
    /// </summary>
    public class DaConfiguration
    {
        /// <summary>
        /// This is a relative path, so it resolves against the process working directory, which is
        /// not necessarily the application folder.
        /// </summary>
        private const String ConfigurationFileName = "DaConfiguration.config";
        /// <summary>
        /// Lazy uses ExecutionAndPublication by default, so only one thread builds the instance. If
        /// the constructor throws, Lazy caches the exception and rethrows it on every later access.
        /// </summary>
        private static Lazy<DaConfiguration> instance = new Lazy<DaConfiguration>(() => new DaConfiguration());
        private System.Configuration.Configuration configuration = null;
        private CertificateConfigurationSection certificateConfiguration = null;
        private LanguageConfigurationSection languageConfiguration = null;

        public static DaConfiguration Instance
        {
            get { return instance.Value; }
        }

        public CertificateConfigurationSection CertificateConfiguration
        {
            get { return this.certificateConfiguration; }
        }

        public LanguageConfigurationSection LanguageConfiguration
        {
            get { return this.languageConfiguration; }
        }

        /// <summary>
        /// The file must be opened before either section is read. A missing section makes
        /// construction fail, so Instance never returns half-loaded settings.
        /// </summary>
        private DaConfiguration()
        {
            this.LoadConfigurationFile();
            // This also scans the transformation folders on disk, so folder contents are fixed
            // when the instance is first created.
            this.certificateConfiguration = CertificateConfigurationSection.GetSection(configuration);
            if (this.certificateConfiguration == null)
                throw new ApplicationException("Unable to load certificate configuration section. Please check the application configuration file.");

            this.languageConfiguration = LanguageConfigurationSection.GetSection(configuration);
            if (this.languageConfiguration == null)
                throw new ApplicationException("Unable to load language configuration section. Please check the application configuration file.");
        }

        private void LoadConfigurationFile()
        {
            ExeConfigurationFileMap configurationFileMap = new ExeConfigurationFileMap();
            configurationFileMap.ExeConfigFilename = ConfigurationFileName;
            this.configuration = ConfigurationManager.OpenMappedExeConfiguration(configurationFileMap, ConfigurationUserLevel.None);
        }

        /// <summary>
        /// Read a App Setting value from an app.config file.
        /// </summary>
        /// <param name="key">App Setting <c>key</c> to read its value.</param>
        /// <returns>On success, returns a App Setting's <c>value</c>, else <c>null</c>.</returns>
        public String AppSetting(String key)
        {
            KeyValueConfigurationElement configSection = configuration.AppSettings.Settings[key];
            if (configSection != null)
                return configSection.Value;
            return null;
        }

        /// <summary>
        /// Read a Connection String <c>connection</c> from an app.config file.
        /// </summary>
        /// <param name="name">Connection String name to read connection value.</param>
        /// <returns>On success, returns a Connection String's <c>connection</c>, else <c>null</c>.</returns>
        public String ConnectionString(String name)
        {
            ConnectionStringSettings configSection = configuration.ConnectionStrings.ConnectionStrings[name];
            return GetConnectionString(configSection);
        }

        /// <summary>
        /// Read a Connection String <c>connection</c> from an app.config file.
        /// </summary>
        /// <param name="index">Connection String index to read connection value.</param>
        /// <returns>On success, returns a Connection String's <c>connection</c>, else <c>null</c>.</returns>
        public String ConnectionString(int index)
        {
            // An index outside the collection raises an exception rather than returning null, so
            // the null check in GetConnectionString does not cover that case.
            ConnectionStringSettings configSection = configuration.ConnectionStrings.ConnectionStrings[index];
            return GetConnectionString(configSection);
        }

        private String GetConnectionString(ConnectionStringSettings settings)
        {
            if (settings != null)
                return settings.ConnectionString;
            return null;
        }
    }
}
