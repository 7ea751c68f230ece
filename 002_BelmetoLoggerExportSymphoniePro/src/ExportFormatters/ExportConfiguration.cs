using System;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Export.SymphoniePro.ExportFormatters
{
    /// <summary>
    /// One export configuration: its description, formatters and reporting period. Default
    /// values keep every part non-null when a configuration file leaves elements out.
    /// </summary>
    public class ExportConfiguration
    {
        public ExportDescription Description { get; set; }
        public ExportFormatters Formatters { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// Set by the factory after deserializing, not read from the file.
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// The averaging interval of a measurement export; the default keeps the logged period.
        /// </summary>
        public SVReportingPeriod ReportingPeriod { get; set; }

        public ExportConfiguration()
        {
            Description = new ExportDescription();
            Formatters = new ExportFormatters();
            ReportingPeriod = SVReportingPeriod.InstrumentOriginal;
        }

        /// <summary>
        /// The formatter for a data point type of the repository, or null for a type that has
        /// none.
        /// </summary>
        public IDataPointFormatter GetFormatter(Type dataPointType)
        {
            if (dataPointType == typeof(DataPointsSVAnemometer))
            {
                return Formatters.AnemometerFormatter;
            }
            if (dataPointType == typeof(DataPointsSVGeneric))
            {
                return Formatters.AnalogFormatter;
            }
            if (dataPointType == typeof(DataPointsSVSimple))
            {
                return Formatters.SimpleAnalogFormatter;
            }
            if (dataPointType == typeof(DataPointsSVTotalizer))
            {
                return Formatters.TotalizerFormatter;
            }
            if (dataPointType == typeof(DataPointsSVVane))
            {
                return Formatters.VaneFormatter;
            }
            return null;
        }
    }

    public class ExportDescription
    {
        public string Name { get; set; }
        public string OutputExtension { get; set; }

        public ExportDescription()
        {
            // Defaults to the text extension from resources whenever the file gives none.
            OutputExtension = Properties.Resources.TextExtension;
        }
    }
}
