/*
 * Contract for loading export configurations from one file or from a whole folder. Results collect
 * in Configurations, and schema validation failures are reported through an event.
 */
using System;
using System.Collections.Generic;

namespace Belmeto.LoggerApp.SymPro.Export
{
    public interface IExportConfigurationFactory
    {
        // ReSharper disable UnusedMemberInSuper.Global
        event EventHandler<ConfigValidationFailureEventArgs> ConfigurationValidationFailed;
        // ReSharper restore UnusedMemberInSuper.Global

        ICollection<ExportConfiguration> Configurations { get; }

        bool LoadConfiguration(string exportConfigFilePath);
        void LoadConfigurations(string exportConfigFolderPath);
    }
}
