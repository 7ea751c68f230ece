using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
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
        /// One column group a channel (in channel order), one row a time stamp; each value is
        /// scaled with the sensor history and daily logger record in effect at its time.
        /// </summary>
        private void WriteMeasurements(TextWriter writer, IDataStore dataStore)
        {
            var dataPoints = dataStore.GetDataPointAnemometers(StartUTC, StopUTC)
                .Concat(dataStore.GetDataPointVanes(StartUTC, StopUTC))
                .Concat(dataStore.GetDataPointGenerics(StartUTC, StopUTC))
                .Concat(dataStore.GetDataPointSimples(StartUTC, StopUTC))
                .Concat(dataStore.GetDataPointTotalizers(StartUTC, StopUTC))
                .ToList();
            var histories = SensorHistoryUtilities.GetSortedHistories(SymPROSite, false);
            var loggers = dataStore.GetDailyLogger(StartUTC, StopUTC, 1).OrderBy(l => l.TimeStamp).ToList();
            var channels = dataPoints.Select(d => (int)d.ExportChannel).Distinct().OrderBy(c => c).ToList();

            var header = new StringBuilder("Timestamp");
            foreach (var channel in channels)
            {
                var history = ExportSensorHistoryUtilities.SelectCorrectSensorHistory(channel, StartUTC, histories);
                header.Append('\t').Append(history == null ? "Ch" + channel : SensorHistoryLabel(dataPoints.First(d => d.ExportChannel == channel), history));
            }
            writer.WriteLine(header);

            foreach (var row in dataPoints.GroupBy(d => d.TimeStamp).OrderBy(g => g.Key))
            {
                var line = new StringBuilder(row.Key.AddHours(TimeZone).ToString("yyyy-MM-dd HH:mm:ss"));
                var logger = loggers.LastOrDefault(l => l.TimeStamp <= row.Key) ?? loggers.FirstOrDefault();
                foreach (var channel in channels)
                {
                    var dataPoint = row.FirstOrDefault(d => d.ExportChannel == channel);
                    var history = ExportSensorHistoryUtilities.SelectCorrectSensorHistory(channel, row.Key, histories);
                    line.Append('\t');
                    if (dataPoint != null && history != null && (!VerifyDataWithSensorHistory || history.Channel == dataPoint.Channel))
                    {
                        line.Append(dataPoint.GetScaledTabular(history, logger, ExportScaleMode, _applyFilters));
                    }
                }
                writer.WriteLine(line);
            }
        }

        private string SensorHistoryLabel(SVChannelDataPoint dataPoint, SensorHistory history)
        {
            switch (dataPoint)
            {
                case DataPointsSVAnemometer _:
                    return DataPointsSVAnemometer.GetDPTabularHeader(history, ExportScaleMode);
                case DataPointsSVVane _:
                    return DataPointsSVVane.GetDPTabularHeader(history, ExportScaleMode);
                case DataPointsSVTotalizer _:
                    return DataPointsSVTotalizer.GetDPTabularHeader(history, ExportScaleMode);
                case DataPointsSVSimple _:
                    return DataPointsSVSimple.GetDPTabularHeader(history, ExportScaleMode);
                default:
                    return DataPointsSVGeneric.GetDPTabularHeader(history, ExportScaleMode);
            }
        }
    }
}
