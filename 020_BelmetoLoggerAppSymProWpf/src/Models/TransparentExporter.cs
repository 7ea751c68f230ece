/*
 * Writes one parsed logger file to a stream as tab-separated text, choosing the content by data
 * export class. DumpTransparent swaps in a culture that formats like the invariant culture but
 * uses the user's decimal separator, then maps the root package and its daily logger record. It
 * builds per-channel sensor histories from the file, optionally writes descriptive and
 * device-history header sections, and hands off to one of five exporters. Each exporter may write
 * a "Data" marker and a header row, then one timestamped row per record, with times shifted by the
 * logger's time-zone offset in hours. When a site is passed, scaling histories are picked from the
 * site per channel and timestamp instead of from the file.
 */
using log4net;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro.DataPoints;
using Belmeto.LoggerApp.Fleet.Repository.SymPro.Types;
using Belmeto.LoggerApp.SymPro.Export;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    /// <summary>
    /// Stateless helpers; the only shared state is the current thread culture, which
    /// DumpTransparent changes and restores around every exporter call.
    /// </summary>
    public static class TransparentExporter
    {
        /// <summary>
        /// Returns (false, "") when the package has no daily logger record. The Sample exporter's
        /// tuple is passed through as is, and the bool from the other exporters is wrapped with an
        /// empty message.
        /// </summary>
        public static Tuple<bool, string> DumpTransparent(StreamWriter stream, FileReadResult file, ExportMode mode, DataExportClass exportType, ExportHeaderMode headerMode, ISymPROSite site, ExportConfiguration exportConfiguration)
        {
            // Kept so the finally block can restore it even if mapping or writing throws.
            var origCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // Clone gives a writable copy of the invariant culture. Only the decimal separator
                // is taken from the user's culture, so a German user gets 1.5 written as
                // "1,500000" while other formatting stays invariant.
                var customCulture = CultureInfo.InvariantCulture.Clone() as CultureInfo;
                if (customCulture != null)
                {
                    customCulture.NumberFormat.NumberDecimalSeparator = origCulture.NumberFormat.NumberDecimalSeparator;
                    Thread.CurrentThread.CurrentCulture = customCulture;
                }

                var loggerPackage = Belmeto.Package.Import.SymPro.Mapper.MapToSymphoniePackage(file.RootPackage);
                // The first daily logger record supplies the time zone and the ADC settings, so
                // nothing can be exported without one.
                var loggerDailyDP = file.RootPackage.DataPoints.OfType<Belmeto.Logger.Parser.SymphoniePro.DataPoints.DailySVLogger>().FirstOrDefault();
                if (loggerDailyDP == null) return new Tuple<bool, string>(false, string.Empty);
                var loggerDaily = Belmeto.Package.Import.SymPro.Mapper.MapDP(loggerDailyDP, loggerPackage);
                // The offset is stored in quarter hours and converted to hours. For example, 6
                // becomes 1.5 and -20 becomes -5.
                var offsetMod = loggerDaily.TimeZoneQuarterHour / 4d;

                // Keyed and sorted by channel number. Dictionary Add throws ArgumentException if a
                // channel number appears twice across the digital and analog channel records.
                var histories = new SortedDictionary<int, SensorHistory>();
                foreach (var chan in file.RootPackage.DataPoints.OfType<DailySVDigitalChannel>())
                {
                    histories.Add((int)chan.Channel, Belmeto.Package.Import.SymPro.Mapper.MapToSymphonieSensorHistory(chan));
                }
                foreach (var chan in file.RootPackage.DataPoints.OfType<DailySVAnalogChannel>())
                {
                    histories.Add((int)chan.Channel, Belmeto.Package.Import.SymPro.Mapper.MapToSymphonieSensorHistory(chan));
                }

                if (loggerDailyDP != null)
                {
                    // Both header sections are skipped in HeaderTabularOnly and TabularOnly modes.
                    if (headerMode != ExportHeaderMode.HeaderTabularOnly && headerMode != ExportHeaderMode.TabularOnly)
                    {
                        var setupSection =
                            ExportUtilities.GetDescriptiveHeaderSections(
                                new Belmeto.LoggerApp.SymPro.Models.DescriptorDTO(new Belmeto.LoggerApp.SymPro.Models.SiteDescriptors(loggerDailyDP.SiteDesc)), exportType,
                                null, null, mode, offsetMod, exportConfiguration);
                        // The descriptive header is written before the device history, so both
                        // come ahead of any sensor history or data rows.
                        stream.Write(setupSection);

                        var deviceHistory = ExportUtilities.GetDeviceHistorySection(offsetMod, new List<Belmeto.LoggerApp.Fleet.Repository.SymPro.Types.Package>() { loggerPackage }, new List<Belmeto.LoggerApp.Fleet.Repository.SymPro.Types.DailySVLogger>() { loggerDaily});
                        stream.Write(deviceHistory);
                    }

                    var hasData = false;
                    // Only the Sample branch sets result, so the other branches are reported
                    // through hasData.
                    Tuple<bool, string> result = null;
                    switch (exportType)
                    {
                        case DataExportClass.Sample:
                            result = ExportTransparentMeteo(stream, site, file, histories, loggerDaily, offsetMod, mode, headerMode, exportConfiguration);
                            break;
                        case DataExportClass.Events:
                            hasData = ExportTransparentEvents(stream, file, offsetMod, mode, headerMode);
                            break;
                        case DataExportClass.Diagnostic:
                            hasData = ExportTransparentDiag(stream, file, offsetMod, mode, headerMode);
                            break;
                        case DataExportClass.Comm:
                            hasData = ExportTransparentComm(stream, file, offsetMod, mode, headerMode);
                            break;
                        case DataExportClass.Transparent:
                            hasData = ExportTransparentSamples(stream, site, file, histories, loggerDailyDP, offsetMod, mode, headerMode);
                            break;
                    }
                    // Any export class not listed in the switch ends up here as (false, "").
                    return result ?? new Tuple<bool, string>(hasData, string.Empty);
                }
                return new Tuple<bool, string>(false, string.Empty);
            }
            finally
            {
                // Restored in every case, including the early returns above.
                Thread.CurrentThread.CurrentCulture = origCulture;
            }
        }


        /// <summary>
        /// Writes the "Sensor History" title, then one block for each channel from 1 to 26 that has
        /// a history. Channels outside that range are not written. Nothing is written in
        /// HeaderTabularOnly or TabularOnly mode.
        /// </summary>
        public static void WriteSensorHistorySection(StreamWriter stream, SortedDictionary<int, SensorHistory> histories, double timeZone, ExportHeaderMode headerMode)
        {
            if (headerMode != ExportHeaderMode.HeaderTabularOnly && headerMode != ExportHeaderMode.TabularOnly)
            {
                var sensorHistorySB = new StringBuilder();
                sensorHistorySB.AppendLine("Sensor History");
                for (var i = 1; i <= 26; i++)
                {
                    if (histories.ContainsKey(i))
                        sensorHistorySB.Append(ExportUtilities.GetSensorHistoryBlock(histories[i], timeZone));
                }
                stream.Write(sensorHistorySB.ToString());
            }
        }

        /// <summary>
        /// Builds one row per distinct timestamp of SVChannel records and one column per channel
        /// seen. Cells are preformatted strings from the scaled data points, and missing cells are
        /// filled with type-specific blanks.
        /// </summary>
        public static Tuple<bool, string> ExportTransparentMeteo(StreamWriter stream, ISymPROSite site, FileReadResult file, SortedDictionary<int, SensorHistory> histories, Belmeto.LoggerApp.Fleet.Repository.SymPro.Types.DailySVLogger loggerDaily, double timeZone, ExportMode exportMode, ExportHeaderMode headerMode, ExportConfiguration exportConfiguration)
        {
            SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> sortedSite = null;
            var start = default(DateTime);
            // Without a site, the file's own histories are used and written. With a site, the
            // section covers the time range of all the file's data points, and histories are
            // resolved per channel and timestamp.
            if (site == null)
            {
                WriteSensorHistorySection(stream, histories, timeZone, headerMode);
            }
            else
            {
                // The earliest and latest timestamps over every data point bound the site's sensor
                // history section.
                var firstTime = file.RootPackage.DataPoints.OrderBy(item => item.TimeStamp).FirstOrDefault();
                var lastTime = file.RootPackage.DataPoints.OrderBy(item => item.TimeStamp).LastOrDefault();
                // Only reached when the package has no data points at all. In that case the export
                // fails with a message.
                if (firstTime == null || lastTime == null) return new Tuple<bool, string>(false, "no datapoints");
                start = firstTime.TimeStamp;
                var end = lastTime.TimeStamp;
                if (headerMode != ExportHeaderMode.HeaderTabularOnly && headerMode != ExportHeaderMode.TabularOnly) 
                    ExportUtilities.WriteSensorHistorySection(stream, site, start, end, timeZone);
                sortedSite = SensorHistoryUtilities.GetSortedHistories(site);
            }

            var rows = new SortedDictionary<DateTime, Dictionary<int, string>>();
            var valueCols = new SortedDictionary<int, Type>();

            foreach (var item in file.RootPackage.DataPoints.OfType<SVChannel>())
            {
                // Records that do not map to a channel data point are skipped without producing a
                // row.
                var sampleChan = Belmeto.Package.Import.SymPro.Mapper.MapDP(item, null) as Belmeto.LoggerApp.Fleet.Repository.SVChannelDataPoint;
                if (sampleChan == null) continue;
                var scaledValue = sampleChan;
                // The row is created before the history lookup, so a timestamp can exist as a row
                // even if scaling later fails.
                if (!rows.ContainsKey(item.TimeStamp)) rows.Add(item.TimeStamp, new Dictionary<int, string>());
                // Without a site, the indexer throws KeyNotFoundException for a channel that has
                // no file history. With a site, the history valid for that channel at that
                // timestamp is chosen.
                var history = site == null ? histories[item.Channel] : SensorHistoryUtilities.SelectCorrectSensorHistory(item.Channel, item.TimeStamp, sortedSite);
                // A missing history aborts the whole export with a message. Any sections already
                // written stay in the stream.
                if (history == null) return new Tuple<bool, string>(false, "no scaling values found");
                // Anemometer values go through the configured formatter from their scaled values,
                // while other channels return their tabular text directly. Cells are appended with
                // no separator added here, so the row layout depends on the separators inside
                // these strings.
                if (scaledValue is DataPointsSVAnemometer)
                {
                    rows[item.TimeStamp][item.Channel] = exportConfiguration.Formatters.AnemometerFormatter.FormatScaledDataPoint(scaledValue.GetScaledValues(history, loggerDaily, exportMode, false));
                }
                else
                {
                    rows[item.TimeStamp][item.Channel] = scaledValue.GetScaledTabular(history, loggerDaily, exportMode, false);
                }
                // The column's type comes from the first record seen on that channel. It drives
                // both the header text and the blank cells.
                if (!valueCols.ContainsKey(item.Channel)) valueCols.Add(item.Channel, scaledValue.GetType());                
            }

            // The "Data" marker appears only in Default header mode.
            if (headerMode == ExportHeaderMode.Default) stream.WriteLine("Data");

            if (rows.Any())
            {
                if (headerMode != ExportHeaderMode.TabularOnly)
                {
                    var header = new StringBuilder();
                    header.Append("Timestamp");
                    foreach (var col in valueCols)
                    {
                        // Header histories are picked at the file's start time (default DateTime
                        // when no site), so the header reflects the sensor setup of the earliest
                        // data point.
                        var history = site == null ? histories[col.Key] : SensorHistoryUtilities.SelectCorrectSensorHistory(col.Key, start, sortedSite);
                        header.Append(ExportUtilities.GetDPHeader(col.Value, history, exportMode, exportConfiguration));
                    }
                    stream.WriteLine(header.ToString());
                }

                foreach (var time in rows)
                {
                    var data = new StringBuilder();
                    // Keys are stored in logger time and shifted only when written. A key of 10:00
                    // with an offset of 1.5 prints as 11:30:00.
                    data.Append(time.Key.AddHours(timeZone).ToString("yyyy-MM-dd HH:mm:ss")); 
                    foreach (var col in valueCols.Keys)
                    {
                        // A channel with no value at this timestamp still gets its blank cells,
                        // which keeps every row's columns aligned with the header.
                        data.Append(time.Value.ContainsKey(col) ? time.Value[col] : ExportUtilities.GetDPBlanks(valueCols[col], exportMode, exportConfiguration));
                    }
                    stream.WriteLine(data.ToString());
                }
                return new Tuple<bool, string>(true, string.Empty);
            }
            // An empty table also reports success, after writing at most the "Data" marker and
            // history sections.
            return new Tuple<bool, string>(true, string.Empty);
        }

        /// <summary>
        /// Writes the package's event list in its stored order, not sorted. Each event is mapped
        /// and turned into a row by GetEventRow, which receives the time-zone offset. Returns false
        /// when there are no events, even though "Data" may already be written.
        /// </summary>
        public static bool ExportTransparentEvents(StreamWriter stream, FileReadResult file, double timeZone, ExportMode exportMode, ExportHeaderMode headerMode)
        {
            var events = file.RootPackage.Events;

            if (headerMode == ExportHeaderMode.Default) stream.WriteLine("Data");
            if (events.Any())
            {
                if (headerMode != ExportHeaderMode.TabularOnly) stream.WriteLine("Timestamp" + Belmeto.LoggerApp.Fleet.Repository.SymPro.Types.EventItem.GetTabularHeader(exportMode));
                var data = new StringBuilder();
                foreach (var item in events)
                {
                    // Events are mapped without a package, unlike the daily logger record in
                    // DumpTransparent.
                    var scaledEvent = Belmeto.Package.Import.SymPro.Mapper.MapToSymphonieEventItem(item, null);
                    data.Append(ExportUtilities.GetEventRow(scaledEvent, timeZone, exportMode));
                }
                stream.Write(data.ToString());
                return true;
            }
            return false;
        }

        public static bool ExportTransparentDiag(StreamWriter stream, FileReadResult file, double timeZone, ExportMode exportMode, ExportHeaderMode headerMode)
        {
            // Unlike events, diagnostics are sorted by timestamp before writing.
            var diags = file.RootPackage.DataPoints.OfType<SVDiagnostic>().OrderBy(item => item.TimeStamp);

            if (headerMode == ExportHeaderMode.Default) stream.WriteLine("Data");
            if (diags.Any())
            {
                if (headerMode != ExportHeaderMode.TabularOnly) stream.WriteLine("Timestamp" + DataPointsSVDiagnostic.GetDPTabularHeader(exportMode));
                var data = new StringBuilder();
                foreach (var item in diags)
                {
                    var diagPoint = Belmeto.Package.Import.SymPro.Mapper.MapDP(item, null);
                    // The shifted timestamp starts the row, and AppendLine ends the row after the
                    // raw tabular columns.
                    data.Append(diagPoint.TimeStamp.AddHours(timeZone).ToString("yyyy-MM-dd HH:mm:ss"));
                    data.AppendLine(diagPoint.GetRawTabular(exportMode));
                }
                stream.Write(data.ToString());
                return true;
            }
            return false;
        }

        public static bool ExportTransparentComm(StreamWriter stream, FileReadResult file, double timeZone, ExportMode exportMode, ExportHeaderMode headerMode)
        {
            // Same layout as the diagnostic export, applied to remote-communication records sorted
            // by time.
            var comms = file.RootPackage.DataPoints.OfType<SVRemoteComm>().OrderBy(item => item.TimeStamp);
            if (headerMode == ExportHeaderMode.Default) stream.WriteLine("Data");
            if (comms.Any())
            {
                if (headerMode != ExportHeaderMode.TabularOnly) stream.WriteLine("Timestamp" + DataPointsSVRemoteComm.GetDPTabularHeader(exportMode));
                var data = new StringBuilder();
                foreach (var item in comms)
                {
                    var commPoint = Belmeto.Package.Import.SymPro.Mapper.MapDP(item, null);
                    data.Append(commPoint.TimeStamp.AddHours(timeZone).ToString("yyyy-MM-dd HH:mm:ss"));
                    data.AppendLine(commPoint.GetRawTabular(exportMode));
                }
                stream.Write(data.ToString());
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a table of raw high-rate samples in which each record carries an array of counts
        /// spaced SampleRateMs apart. Unlike the Meteo export, row keys are stored already shifted
        /// to local time. Cells are numeric and can be null, which is written as N/A, and the
        /// method returns true whenever it gets past the site range check.
        /// </summary>
        public static bool ExportTransparentSamples(StreamWriter stream, ISymPROSite site, FileReadResult file, SortedDictionary<int, SensorHistory> histories, Belmeto.Logger.Parser.SymphoniePro.DataPoints.DailySVLogger loggerDaily, double timeZone, ExportMode exportMode, ExportHeaderMode headerMode)
        {
            // Null unless a site is given, in which case it holds the site's histories sorted by
            // channel and date.
            SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> sortedSites = null;
            var start = default(DateTime);
            if (site == null)
            {
                WriteSensorHistorySection(stream, histories, timeZone, headerMode);
            }
            else
            {
                var firstTime = file.RootPackage.DataPoints.OrderBy(item => item.TimeStamp).FirstOrDefault();
                var lastTime = file.RootPackage.DataPoints.OrderBy(item => item.TimeStamp).LastOrDefault();
                if (firstTime == null || lastTime == null) return false;
                start = firstTime.TimeStamp;
                var end = lastTime.TimeStamp;
                if (headerMode != ExportHeaderMode.HeaderTabularOnly && headerMode != ExportHeaderMode.TabularOnly) 
                    ExportUtilities.WriteSensorHistorySection(stream, site, start, end, timeZone);
                sortedSites = SensorHistoryUtilities.GetSortedHistories(site);
            }

            var rows = new SortedDictionary<DateTime, Dictionary<int, double?>>();
            var colsPresent = new HashSet<int>();

            foreach (var sample in file.RootPackage.DataPoints.OfType<SVAnemRaw>())
            {
                // A channel is skipped unless it has a history in the file, even when a site
                // supplies the scaling.
                if (!histories.ContainsKey(sample.Channel)) continue;
                var history = site == null ? histories[sample.Channel] : SensorHistoryUtilities.SelectCorrectSensorHistory(sample.Channel, sample.TimeStamp, sortedSites);
                if (history == null) continue;
                if (!colsPresent.Contains(sample.Channel)) colsPresent.Add(sample.Channel);
                // Sample i is placed at the record time plus offset plus i times the rate. With 40
                // ms and i = 3, that is 120 ms after the record time.
                for (var i = 0; i < sample.Count.Length; i++)
                {
                    var t = sample.TimeStamp.AddHours(timeZone);
                    var time = t.AddMilliseconds(i * sample.SampleRateMs);
                    if (!rows.ContainsKey(time)) rows.Add(time, new Dictionary<int, double?>());
                    // Cup anemometers apply both the scale factor and the offset. Vanes on this
                    // path apply the scale factor with a zero offset. Any other history type
                    // yields null, which is printed as N/A.
                    if (history.DataType == HistoryScalingType.AnemometerCup)
                    {
                        if (exportMode == ExportMode.Raw)
                            rows[time].Add(sample.Channel, sample.Count[i]);                        
                        else rows[time].Add(sample.Channel, RawScaling.TransferFunction(sample.Count[i], history.ScaleFactor, history.Offset));
                    }
                    else if (history.DataType == HistoryScalingType.AnemometerVane)
                    {
                        if (exportMode == ExportMode.Raw)
                            rows[time].Add(sample.Channel, sample.Count[i]);                        
                        else rows[time].Add(sample.Channel, RawScaling.TransferFunction(sample.Count[i], history.ScaleFactor, 0));
                    }
                    else rows[time].Add(sample.Channel, null);
                }
            }
            // Generic raw channels need the daily record for the ADC reference voltage and maximum
            // value. Only channel numbers below 100 are exported.
            if (loggerDaily != null)
            {
                foreach (var sample in file.RootPackage.DataPoints.OfType<SVGenericRaw>().Where(item => item.Channel < 100))
                {
                    if (!histories.ContainsKey(sample.Channel)) continue;
                    var history = site == null ? histories[sample.Channel] : SensorHistoryUtilities.SelectCorrectSensorHistory(sample.Channel, sample.TimeStamp, sortedSites);
                    if (history == null) continue;
                    if (!colsPresent.Contains(sample.Channel)) colsPresent.Add(sample.Channel);
                    // This writes into the history object itself, so the zeroed SCM type is also
                    // seen by later lookups that return the same instance.
                    if (history.Channel < 20)
                    {
                        history.SCMType = (byte) 0;
                    }
                    for (var i = 0; i < sample.Count.Length; i++)
                    {
                        var t = sample.TimeStamp.AddHours(timeZone);
                        var time = t.AddMilliseconds(i * sample.SampleRateMs);
                        if (!rows.ContainsKey(time)) rows.Add(time, new Dictionary<int, double?>());
                        // Angle counts are divided by 100 and shifted by the history offset plus
                        // the boom angle (0 when unset). The result is taken modulo 360; C# %
                        // keeps the sign, so a negative sum stays negative, and a transfer result
                        // of 370 is written as 10.
                        if (history.DataType == HistoryScalingType.Angle)
                        {
                            if (exportMode == ExportMode.Raw)
                                rows[time].Add(sample.Channel, sample.Count[i]);                        
                            else rows[time].Add(sample.Channel, RawScaling.TransferFunction(sample.Count[i] / 100d, 1, history.Offset + (history.BoomAngle ?? 0)) % 360);
                        }
                        else if (history.DataType == HistoryScalingType.Bool || history.DataType == HistoryScalingType.NONE)
                        {
                            // Raw writes the counts. Engineering converts counts to volts and
                            // applies the SCM scaling. Volts writes the volts only. Any other mode
                            // also applies the scale factor and offset to the SCM-scaled volts.
                            if (exportMode == ExportMode.Raw)
                                rows[time].Add(sample.Channel, sample.Count[i]);                        
                            else if (exportMode == ExportMode.Engineering)
                                rows[time].Add(sample.Channel, RawScaling.SCMScale(RawScaling.RawToVolts(sample.Count[i], loggerDaily.ADCRefVoltage, loggerDaily.ADCMaxValue), history.SCMType));
                            else if (exportMode == ExportMode.Volts)
                                rows[time].Add(sample.Channel, RawScaling.RawToVolts(sample.Count[i], loggerDaily.ADCRefVoltage, loggerDaily.ADCMaxValue));
                            else rows[time].Add(sample.Channel, RawScaling.TransferFunction(RawScaling.SCMScale(RawScaling.RawToVolts(sample.Count[i], loggerDaily.ADCRefVoltage, loggerDaily.ADCMaxValue), history.SCMType), history.ScaleFactor, history.Offset));
                        }
                        else rows[time].Add(sample.Channel, null);
                    }
                }
            }

            // The "Data" marker is written after both sample passes, so it follows the sensor
            // history section.
            if (headerMode == ExportHeaderMode.Default) stream.WriteLine("Data");
            if (rows.Any())
            {
                // Columns come out in ascending channel order, whatever order the records arrived
                // in.
                var valueCols = colsPresent.ToList();
                valueCols.Sort();

                if (headerMode != ExportHeaderMode.TabularOnly)
                {
                    var header = new StringBuilder();
                    header.Append("Timestamp");
                    foreach (var col in valueCols)
                    {
                        if (!histories.ContainsKey(col)) continue;
                        // As in the Meteo export, the header history is the one valid at the
                        // file's start time.
                        var history = site == null ? histories[col] : SensorHistoryUtilities.SelectCorrectSensorHistory(col, start, sortedSites);
                        if (history == null) continue;
                        header.Append(ExportUtilities.GetSampleColumnHeader(history));
                    }
                    stream.WriteLine(header.ToString());
                }

                foreach (var kvp in rows)
                {
                    var data = new StringBuilder();
                    // Keys are already in local time, so no offset is added here. Printing to
                    // whole seconds means sub-second samples show the same timestamp text on
                    // separate rows.
                    data.Append(kvp.Key.ToString("yyyy-MM-dd HH:mm:ss"));
                    foreach (var key in valueCols)
                    {
                        if (kvp.Value.ContainsKey(key))
                        {
                            // Values are written with six decimals using the decimal separator set
                            // in DumpTransparent. A null value becomes N/A, and a channel with no
                            // sample at that instant leaves an empty tab-separated cell.
                            if (kvp.Value[key] != null) data.Append("\t" + kvp.Value[key].Value.ToString("0.000000"));
                            else data.Append("\tN/A");
                        }
                        else data.Append("\t");
                    }
                    stream.WriteLine(data.ToString());
                }
                return true;
            }
            // Returned even when no samples were found, so callers cannot tell an empty export
            // from a filled one by this value.
            return true;
        }
    }
}
