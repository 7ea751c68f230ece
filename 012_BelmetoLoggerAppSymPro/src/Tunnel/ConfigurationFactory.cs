/*
 * Loads the tunnel configurations from an XML file in the user settings folder.
 * FindTunnelConfigFile builds the path and returns an empty string when the file is absent.
 * GetConfigurations then checks the file against an XSD embedded in the entry assembly and
 * deserializes it only if that check passes. A missing schema, schema errors and malformed XML are
 * raised through ConfigurationValidationFailed instead of being thrown. The path and file proxies
 * and the virtual hooks let the file lookup, schema loading and reader creation be replaced.
 */
namespace Belmeto.LoggerApp.SymPro.Tunnel
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using Belmeto.Common.IO;
    using Belmeto.Logger.Export.SymphoniePro.ExportFormatters;
    using Belmeto.LoggerApp.SymPro.Export;

    public class ConfigurationFactory
    {
        private readonly IPathProxy _pathProxy;

        private readonly IFileProxy _fileProxy;

        /// <summary>
        /// Backing delegate for ConfigurationValidationFailed. FileIsValid and ValidationCallBack
        /// invoke it directly, and while it is null, reports are dropped.
        /// </summary>
        private EventHandler<ConfigValidationFailureEventArgs> _configurationValidationFailed;

        /// <summary>
        /// Creates an instance of the ConfigurationFactory class.
        /// </summary>
        public ConfigurationFactory()
            : this(new PathProxy(), new FileProxy())
        {
        }

        /// <summary>
        /// Creates an instance of the ConfigurationFactory class using the provided parameters.
        /// </summary>
        /// <param name="pathProxy">The IPathProxy object.</param>
        /// <param name="fileProxy">The IFileProxy object.</param>
        internal ConfigurationFactory(IPathProxy pathProxy, IFileProxy fileProxy)
        {
            _pathProxy = pathProxy;
            _fileProxy = fileProxy;
        }

        public event EventHandler<ConfigValidationFailureEventArgs> ConfigurationValidationFailed
        {
            add => _configurationValidationFailed += value;
            remove => _configurationValidationFailed -= value;
        }

        /// <summary>
        /// Gets the configuration object.
        /// </summary>
        /// <returns>
        /// The configuration object.
        /// </returns>
        public Configuration GetConfigurations()
        {
            var configurationFilePath = FindTunnelConfigFile();
            return GetConfigurations(configurationFilePath);
        }

        /// <summary>
        /// This is for testing purposes.
        /// </summary>
        /// <param name="configurationFilePath">
        /// The path to the configuration file.
        /// </param>
        /// <returns>
        /// A TunnelConfiguration
        /// </returns>
        internal Configuration GetConfigurations(string configurationFilePath)
        {
            // With no path, the new Configuration is returned as it is, with an empty list and
            // IsValid true, so a missing file does not count as invalid.
            var configuration = new Configuration();
            if (string.IsNullOrEmpty(configurationFilePath))
            {
                return configuration;
            }

            // An invalid file yields an empty Configuration with IsValid false. A valid one is
            // replaced by the deserialized object, whose IsValid is true from its constructor
            // because XmlIgnore keeps it out of the XML.
            configuration.IsValid = FileIsValid(configurationFilePath);
            if (configuration.IsValid)
            {
                configuration = DeserializeXmlToConfiguration(configurationFilePath);
            }
            
            return configuration;
        }

        /// <summary>
        /// This Deserializes the Xml File.
        /// </summary>
        /// <param name="filePath">
        /// The path to the configuration file.
        /// </param>
        /// <returns>
        /// A Tunnel_Configuration from the file.
        /// </returns>
        private static Configuration DeserializeXmlToConfiguration(string filePath)
        {
            var configserializer = new XmlSerializer(typeof(Configuration));
            // The reader is created without settings, so this second pass does no schema checking;
            // it relies on FileIsValid having passed first.
            using (var reader = XmlReader.Create(filePath))
            {
                return (Configuration) configserializer.Deserialize(reader);
            }
        }
        
        internal bool FileIsValid(string filePath)
        {
            var hasError = false;
            var settings = new XmlReaderSettings
            {
                ValidationType = ValidationType.Schema
            };

            // Without the schema the file cannot be checked, so it is reported and treated as
            // invalid rather than read unchecked.
            if (!AddSchemaToSettings(settings))
            {
                _configurationValidationFailed?.Invoke(this, new ConfigValidationFailureEventArgs
                {
                    Message = Properties.Resources.Messages_UnableToLoadEmbeddedXmlSchema
                });

                return false;
            }

            settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessInlineSchema;
            settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessSchemaLocation;
            settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
            // Only Error severity marks the file invalid. Warnings, enabled by
            // ReportValidationWarnings, still reach ValidationCallBack and subscribers but leave
            // the result true.
            settings.ValidationEventHandler += (sender, args) =>
            {
                if (args.Severity == XmlSeverityType.Error)
                {
                    hasError = true;
                }
            };

            // This is added after the flag handler, so hasError is already set when subscribers
            // receive the report.
            settings.ValidationEventHandler += ValidationCallBack;

            using (var reader = GetXmlReader(filePath, settings))
            {
                // Reading every node to the end is what drives schema validation. Ill-formed XML
                // throws XmlException instead; it is caught, marked as an error and reported
                // together with the file path.
                try
                {
                    while (reader.Read()) ;
                }
                catch (XmlException ex)
                {
                    var validationFailureEventArgs = new ConfigValidationFailureEventArgs
                    {
                        Message = ex.Message,
                        FilePath = filePath
                    };

                    hasError = true;
                    _configurationValidationFailed?.Invoke(this, validationFailureEventArgs);
                }
            }

            return !hasError;
        }

        /// <summary>
        /// Adds the schema to the provided settings parameter.
        /// </summary>
        /// <param name="settings">
        /// XmlReaderSettings object.
        /// </param>
        /// <returns></returns>
        protected virtual bool AddSchemaToSettings(XmlReaderSettings settings)
        {
            // The schema is looked up in the entry assembly, not this one. GetEntryAssembly can
            // return null, for example under an unmanaged host, and validation then fails.
            var assembly = Assembly.GetEntryAssembly();
            if (assembly == null)
            {
                return false;
            }

            const string resourceName = @"LoggerApp.SymPro.Configuration.Tunnel.TunnelConfigurationSchema.xsd";
            var stream = assembly.GetManifestResourceStream(resourceName);
            if (stream == null)
            {
                return false;
            }
            
            // A null target namespace makes the schema set take the namespace declared in the
            // schema document itself.
            settings.Schemas.Add(null, new XmlTextReader(stream));

            return true;
        }

        /// <summary>
        /// This is virtual so the reader, and with it the source of the XML, can be substituted
        /// while the given validation settings still apply.
        /// </summary>
        protected virtual XmlReader GetXmlReader(string configurationFilePath, XmlReaderSettings settings)
        {
            return XmlReader.Create(configurationFilePath, settings);
        }
        
        private void ValidationCallBack(object sender, ValidationEventArgs args)
        {
            // With no subscribers there is nothing to report; FileIsValid still sets its error
            // flag through its own handler.
            if (_configurationValidationFailed == null)
            {
                return;
            }

            var configurationValidationArgs = new ConfigValidationFailureEventArgs { Message = args.Message };
            var reader = sender as XmlReader;
            if (reader != null)
            {
                // BaseURI is the reader's base URI, which can differ in form from the plain path
                // passed to FileIsValid.
                configurationValidationArgs.FilePath = reader.BaseURI;
            }

            _configurationValidationFailed(this, configurationValidationArgs);
        }

        /// <summary>
        /// Creates the file path for the tunnel configuration file.
        /// </summary>
        /// <returns>
        /// The tunnel configuration file path.
        /// </returns>
        protected virtual string FindTunnelConfigFile()
        {
            // The file name is formed as name.type from two constants inside
            // UserSettings.DefaultPath. An empty string, not null, signals that the file is
            // absent, and GetConfigurations checks for that.
            var configurationFilePath = _pathProxy.Combine(UserSettings.DefaultPath, $@"{Constants.ConfigurationFileName}.{Constants.ConfigurationFileType}");

            if (!_fileProxy.Exists(configurationFilePath))
            {
                return string.Empty;
            }

            return configurationFilePath;
        }

        protected virtual string FindBasePath()
        {
            var executingAssembly = Assembly.GetExecutingAssembly().GetName();
            var executingPath = _pathProxy.GetDirectoryName(executingAssembly.CodeBase);

            // Substring(6) drops a six-character prefix. If the directory part of CodeBase comes
            // back as "file:\C:\app", the result is "C:\app". An empty or whitespace result is
            // normalized to an empty string.
            executingPath = string.IsNullOrWhiteSpace(executingPath) ? string.Empty : executingPath.Substring(6);

            return executingPath;
        }
    }
}
