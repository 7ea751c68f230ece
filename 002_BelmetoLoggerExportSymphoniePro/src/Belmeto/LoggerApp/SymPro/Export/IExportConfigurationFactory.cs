/*
 * Declares how export configurations are loaded, from one file path with a true or false result or
 * from a whole folder, and exposes the loaded collection plus a validation-failure event.
 */
using System;
using System.Collections.Generic;
using Belmeto.Logger.Export.SymphoniePro.ExportFormatters;

namespace Belmeto.LoggerApp.SymPro.Export
{
    public interface IExportConfigurationFactory
    {
        bool LoadConfiguration(string exportConfigFilePath);
        void LoadConfigurations(string exportConfigFolderPath);
        ICollection<ExportConfiguration> Configurations { get; }
        event EventHandler<ConfigValidationFailureEventArgs> ConfigurationValidationFailed;
    }
}
