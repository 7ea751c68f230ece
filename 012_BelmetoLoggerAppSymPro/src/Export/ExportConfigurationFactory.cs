/*
 * Loads export configurations from XML files. Each file is first read to the end through a
 * schema-validating reader. Only when no validation event and no XML error has occurred is the
 * file deserialized, stamped with its path and appended to Configurations. Validation messages are
 * forwarded to ConfigurationValidationFailed subscribers together with the file's URI.
 * Configurations build up across calls, and nothing is removed or checked for duplicates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Belmeto.Common.IO;
using Belmeto.LoggerApp.SymPro.Properties;
using Belmeto.Logger.Export.SymphoniePro.ExportFormatters;

namespace Belmeto.LoggerApp.SymPro.Export
{
    public class ExportConfigurationFactory : IExportConfigurationFactory
    {
        /// <summary>
        /// Supplies the folder listing; the internal constructor lets a different proxy replace the
        /// real directory access.
        /// </summary>
        private readonly IDirectoryProxy _directoryProxyObject;

        public ExportConfigurationFactory()
            : this(new DirectoryProxy())
        {
        }

        internal ExportConfigurationFactory(IDirectoryProxy directoryProxyObject)
        {
            _directoryProxyObject = directoryProxyObject;
            Configurations = new List<ExportConfiguration>();
        }

        public event EventHandler<ConfigValidationFailureEventArgs> ConfigurationValidationFailed;

        public ICollection<ExportConfiguration> Configurations { get; }

        public bool LoadConfiguration(string exportConfigFilePath)
        {
            // Validation reads the file once, and deserialization then opens it a second time.
            bool success = CheckIsValidExportConfig(exportConfigFilePath);

            if (success)
            {
                // Configuration is valid so deserialize into object
                ExportConfiguration configuration = DeserializeExportConfigFile(exportConfigFilePath);
                // Set after deserialization, so the path used for loading replaces any value the
                // file held.
                configuration.FilePath = exportConfigFilePath;
                Configurations.Add(configuration);
            }

            return success;
        }

        public void LoadConfigurations(string exportConfigFolderPath)
        {
            // Only files in the top folder matching "*.nec" are used.
            string[] configurationFiles = _directoryProxyObject.GetFilePaths(exportConfigFolderPath, "*.nec",
                SearchOption.TopDirectoryOnly);

            foreach (string file in configurationFiles)
            {
                // The result is ignored, so an invalid file is skipped and the rest still load,
                // with the failure reported only through the event. Exceptions such as a missing
                // schema still end the loop.
                LoadConfiguration(file);
            }
        }

        private bool CheckIsValidExportConfig(string configurationFilePath)
        {
            var validationErrorsFound = false;
            string schemaPath = FindSchemaPath();

            // Configure the validation settings of the XmlReader when it loads the export config file
            var settings = new XmlReaderSettings { ValidationType = ValidationType.Schema };
            // A null namespace takes the target namespace from the schema file itself.
            settings.Schemas.Add(null, schemaPath);
            settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessInlineSchema;
            settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessSchemaLocation;
            settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
            // Warnings are reported as well, so a warning alone also marks the file invalid; the
            // handler below forwards each event to subscribers.
            settings.ValidationEventHandler += (sender, args) => validationErrorsFound = true;
            settings.ValidationEventHandler += RaiseConfigurationValidationFailed;

            // Create the XmlReader with the settings object
            using (XmlReader reader = XmlReader.Create(configurationFilePath, settings))
            {
                // Read through the file which in turn validates it
                try
                {
                    // The loop body is empty because reading is what drives the validation.
                    while (reader.Read())
                    {
                    }
                }
                catch (XmlException)
                {
                    // Malformed XML arrives here rather than through the validation handler, so it
                    // fails the file without raising the event.
                    validationErrorsFound = true;
                }
            }

            return !validationErrorsFound;
        }

        private void RaiseConfigurationValidationFailed(object sender, ValidationEventArgs args)
        {
            // With no subscribers, there is nothing to build or send.
            if (ConfigurationValidationFailed == null)
            {
                return;
            }

            var eventArgs = new ConfigValidationFailureEventArgs
            {
                Message = args.Message
            };

            var reader = sender as XmlReader;
            if (reader != null)
            {
                // BaseURI gives the location of the file being validated.
                eventArgs.FilePath = reader.BaseURI;
            }

            ConfigurationValidationFailed(this, eventArgs);
        }

        private static string FindSchemaPath()
        {
            // CodeBase is a URI; its local path is the assembly file's.
            string assemblyLocation = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
            
            if (string.IsNullOrWhiteSpace(assemblyLocation))
            {
                // An empty path makes the File.Exists check below fail, so this case also ends in
                // FileNotFoundException.
                assemblyLocation = string.Empty;
            }
            else
            {
                assemblyLocation = Path.Combine(assemblyLocation, "Export", "ExportConfigurationSchema.xsd");
            }

            if (!File.Exists(assemblyLocation))
            {
                throw new FileNotFoundException("Unable to find export configuration schema file", assemblyLocation);
            }

            return assemblyLocation;
        }

        private static ExportConfiguration DeserializeExportConfigFile(string path)
        {
            var fileInfo = new FileInfo(path);

            var serializer = new XmlSerializer(typeof(ExportConfiguration));

            using (var reader = XmlReader.Create(path))
            {
                var configuration = (ExportConfiguration) serializer.Deserialize(reader);
                // Removes every occurrence of the extension text from the name, so "wind.nec"
                // gives "wind".
                configuration.FileName = fileInfo.Name.Replace(fileInfo.Extension, string.Empty);

                return configuration;
            }
        }
    }
}
