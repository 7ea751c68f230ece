using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.MeasurementData;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.Logger.Export.SymphoniePro.ExportFormatters;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    using Package = Belmeto.Logger.Repository.SymphoniePro.Types.Package;
    /// <summary>
    /// Exports a site file's data of one class (measurements, events, notes, diagnostics,
    /// communication logs, package metadata) between two local times to tab-separated text: the
    /// descriptive header, the device and sensor histories, then "Data" and one row a time stamp.
    /// </summary>
    public class Exporter
    {
        private readonly DataExportClass _exportClass;
        private readonly bool _applyFilters;
        private readonly ExportConfiguration _exportConfiguration;

        /// <summary>
        /// An exporter of the whole site file (used by SampleExporter, which writes its own rows).
        /// </summary>
        public Exporter(ISymPROSite site, bool dataSensorVerification)
            : this(site, null, null, DataExportClass.Measurements, false, ExportMode.Scaled, dataSensorVerification, new ExportConfiguration())
        {
        }

        public Exporter(ISymPROSite site, DateTime? startLocal, DateTime? stopLocal, DataExportClass exportClass, bool applyFilters,
            ExportMode exportMode, bool dataSensorVerification, ExportConfiguration exportConfiguration)
        {
            SymPROSite = site;
            TimeZone = Convert.ToDouble(site.CommonDescriptor.Location.TimeZoneOffset);
            StartLocal = startLocal;
            StopLocal = stopLocal;
            StartUTC = startLocal?.AddHours(-TimeZone);
            StopUTC = stopLocal?.AddHours(-TimeZone);
            _exportClass = exportClass;
            _applyFilters = applyFilters;
            ExportScaleMode = exportMode;
            VerifyDataWithSensorHistory = dataSensorVerification;
            _exportConfiguration = exportConfiguration ?? new ExportConfiguration();
        }

        protected ISymPROSite SymPROSite { get; }

        /// <summary>
        /// The site's offset from UTC in hours; the file holds UTC, the export shows local time.
        /// </summary>
        protected double TimeZone { get; }

        protected DateTime? StartLocal { get; }

        protected DateTime? StopLocal { get; }

        protected DateTime? StartUTC { get; }

        protected DateTime? StopUTC { get; }

        protected ExportMode ExportScaleMode { get; }

        /// <summary>
        /// Values are checked against their sensor history before they are written.
        /// </summary>
        protected bool VerifyDataWithSensorHistory { get; }

        public void DumpTxt(TextWriter writer)
        {
            var dataStore = SymPROSite.DataStore;
            var callingAssemblyInfo = new CallingAssemblyInfo(CallingAssembly.SymphonieProDesktop, AppCode.Utilities.GetFormattedSoftwareVersion());
            writer.Write(ExportSensorHistoryUtilities.GetDescriptiveHeaderSections(callingAssemblyInfo, dataStore.Descriptor, _exportClass,
                StartLocal, StopLocal, ExportScaleMode, TimeZone, _exportConfiguration));
            writer.Write(ExportUtilities.GetDeviceHistorySection(TimeZone, dataStore.GetDistinctLoggerSerials(StartUTC, StopUTC),
                dataStore.GetDistinctIPackSerials(StartUTC, StopUTC), SymPROSite.CommonDescriptor.Identification.CommissionDate, _exportConfiguration));
            ExportUtilities.WriteSensorHistorySection(writer, SymPROSite, StartUTC, StopUTC, TimeZone, _exportConfiguration);
            writer.WriteLine("Data");

            switch (_exportClass)
            {
                case DataExportClass.Events:
                    foreach (var item in dataStore.GetEvents(StartUTC, StopUTC).OrderBy(e => e.TimeStamp))
                    {
                        writer.Write(ExportUtilities.GetEventRow(item, TimeZone, ExportScaleMode));
                    }
                    break;
                case DataExportClass.Notes:
                    foreach (var note in dataStore.GetAllNotes().Where(n => InRange(n.TimeStamp)).OrderBy(n => n.TimeStamp))
                    {
                        writer.Write(ExportUtilities.GetNoteRow(note, TimeZone));
                    }
                    break;
                case DataExportClass.PackageMetadata:
                    writer.WriteLine(ExportUtilities.GetPackageMetaDataRow(null, TimeZone, true));
                    foreach (var package in dataStore.GetAllPackages().Where(p => InRange(p.TimeStamp)).OrderBy(p => p.TimeStamp))
                    {
                        writer.WriteLine(ExportUtilities.GetPackageMetaDataRow(package, TimeZone, false));
                    }
                    break;
                case DataExportClass.Diagnostic:
                    WriteRows(writer, "Timestamp", dataStore.GetQualityFilteredDataPointsDiagnostic(StartUTC, StopUTC));
                    break;
                case DataExportClass.Communication:
                    WriteRows(writer, "Timestamp\t" + DataPointsSVRemoteComm.GetDPTabularHeader(ExportScaleMode), dataStore.GetQualityFilteredDataPointsRemoteComm(StartUTC, StopUTC));
                    break;
                default:
                    WriteMeasurements(writer, dataStore);
                    break;
            }
        }

        private bool InRange(DateTime timeStampUtc)
        {
            return (StartUTC == null || timeStampUtc >= StartUTC) && (StopUTC == null || timeStampUtc <= StopUTC);
        }

        private void WriteRows(TextWriter writer, string header, IEnumerable<DataPoint> dataPoints)
        {
            writer.WriteLine(header);
            foreach (var dataPoint in dataPoints.OrderBy(d => d.TimeStamp))
            {
                writer.WriteLine(dataPoint.TimeStamp.AddHours(TimeZone).ToString("yyyy-MM-dd HH:mm:ss") + "\t" + dataPoint.GetRawTabular(ExportScaleMode, _applyFilters));
            }
        }

        /// <summary>
        /// One column group a channel (in the configuration's channel order), one row a time stamp;
        /// each value is scaled with the sensor history and daily logger record in effect at its
        /// time and written by the configuration's formatter of its type, as 002 exports a file.
        /// </summary>
        private void WriteMeasurements(TextWriter writer, IDataStore dataStore)
        {
            var dataPoints = dataStore.GetDataPointAnemometers(StartUTC, StopUTC).Cast<DataPoint>()
                .Concat(dataStore.GetDataPointVanes(StartUTC, StopUTC))
                .Concat(dataStore.GetDataPointGenerics(StartUTC, StopUTC))
                .Concat(dataStore.GetDataPointSimples(StartUTC, StopUTC))
                .Concat(dataStore.GetDataPointTotalizers(StartUTC, StopUTC))
                .ToList();
            var histories = SensorHistoryUtilities.GetSortedHistories(SymPROSite, false);
            var loggers = new SortedList<int, DailySVLogger>();
            foreach (var logger in dataStore.GetDailyLogger(StartUTC, StopUTC, 3))
            {
                loggers[logger.PackageID] = logger;
            }
            ScalingStrategy.Scale(dataPoints, histories, loggers, UserSettings.SensorConfigurationsPath.Value, ExportScaleMode);

            var rows = new SortedDictionary<DateTime, Dictionary<int, string>>();
            var channelTypes = new SortedDictionary<int, Type>();
            foreach (var dataPoint in dataPoints.OfType<SVChannelDataPoint>().Where(d => !VerifyDataWithSensorHistory || !d.ScalingErrorOccurred))
            {
                if (!rows.ContainsKey(dataPoint.TimeStamp))
                {
                    rows.Add(dataPoint.TimeStamp, new Dictionary<int, string>());
                }
                rows[dataPoint.TimeStamp][dataPoint.ExportChannel] = _exportConfiguration.GetFormatter(dataPoint.GetType()).FormatScaledDataPoint(dataPoint.ScaledValues);
                if (!channelTypes.ContainsKey(dataPoint.ExportChannel))
                {
                    channelTypes.Add(dataPoint.ExportChannel, dataPoint.GetType());
                }
            }
            if (!rows.Any())
            {
                return;
            }

            TransparentExporter.WriteMeasurementDataRowHeadings(writer, ExportScaleMode, _exportConfiguration, channelTypes, rows.Keys.First(),
                TransparentExporter.GetSortedExportHistories(histories));
            foreach (var row in rows)
            {
                TransparentExporter.WriteMeasurementDataRow(row, writer, TimeZone, ExportScaleMode, _exportConfiguration, channelTypes);
            }
        }
    }
}
