/*
 * Writes one parsed logger file out as a text export of measurements, events, diagnostics,
 * communication records or samples. DumpTransparent is the entry point: it sets the thread culture
 * for number formatting, maps the root package, writes the header sections, and passes control to
 * one export method according to the DataExportClass. On the measurement path, data goes from
 * sensor histories into scaling, optional channel remapping and interval averaging, and then into
 * a timestamp-keyed row table with a diagnostic column added. The heading writer and the row
 * writer both walk the configured channel order, filtered to the channels recorded in the type
 * map, so every row lines up with the headings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Belmeto.Logger.Export.SymphoniePro.ExportFormatters;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.LoggerApp.SymPro.Export;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using DataPoint = Belmeto.Logger.Repository.SymphoniePro.DataPoint;
using EventItem = Belmeto.Logger.Parser.SymphoniePro.EventItem;
using Package = Belmeto.Logger.Repository.SymphoniePro.Types.Package;

namespace Belmeto.Logger.Export.SymphoniePro
{
    /// <summary>
    /// Holds no fields of its own. The only state it changes outside its arguments is
    /// App.StringResourceManager, the calling thread's culture (both in DumpTransparent) and, for
    /// measurement exports, the passed ExportConfiguration.
    /// </summary>
    public static class TransparentExporter
    {
        #region Override Methods

        /// <summary>
        /// Returns a success flag and a message. The message is filled only on the measurement
        /// path, or when the averaging interval is rejected; the other export classes report just
        /// the boolean their method returns, with an empty message.
        /// </summary>
        public static Tuple<bool, string> DumpTransparent(ResourceManager rm, CallingAssemblyInfo callingAssembly, StreamWriter stream, IFileReadResult file, 
            ExportMode mode, DataExportClass exportType, 
            SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> sortedHistories, ExportConfiguration exportConfiguration, double timeZone, string sensorConfigurationsPath)
        {
            // Set before any export work so that App.GetUIString, used below for the averaging
            // error, reads from the caller's resources. It is not restored afterwards.
            App.StringResourceManager = rm;
            CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // Starts from the invariant culture but keeps the user's decimal separator. For
                // example, under a culture whose separator is a comma, 1.5 is written as "1,5",
                // while every other number and date format stays invariant.
                CultureInfo newCultureInfo = CultureInfo.InvariantCulture.Clone() as CultureInfo;
                if (newCultureInfo != null)
                {
                    // Clone returns a writable copy, so changing its NumberFormat here leaves the
                    // shared invariant culture untouched.
                    newCultureInfo.NumberFormat.NumberDecimalSeparator = oldCulture.NumberFormat.NumberDecimalSeparator;
                    Thread.CurrentThread.CurrentCulture = newCultureInfo;
                }

                // The mapped package supplies the PackageID for the logger mapping and the single
                // package listed in the device history section.
                Package package = Mapper.MapToSymphoniePackage(file.RootPackage);
                Parser.SymphoniePro.SymProDataPoints.DailySVLogger parserSvLogger = file.RootPackage.DataPoints
                    .OfType<Parser.SymphoniePro.SymProDataPoints.DailySVLogger>().FirstOrDefault();
                // Without a daily logger record nothing is written, not even headers, and the
                // caller receives false with an empty message.
                if (parserSvLogger == null) return new Tuple<bool, string>(false, string.Empty);
                // The repository-side logger record is used by the header sections and the
                // measurement path. The samples path receives the parser-side record instead.
                Logger.Repository.SymphoniePro.Types.DailySVLogger loggerDaily = Mapper.MapDP(parserSvLogger, package.PackageID);
                // Collects the native period in seconds of every digital, analog, serial and
                // calculated channel. The averaging-interval check uses these before any
                // measurement data is written.
                List<int> channelPeriods = new List<int>();
                foreach (Parser.SymphoniePro.SymProDataPoints.DailyDigitalChannel dc in file.RootPackage.DataPoints.OfType<Parser.SymphoniePro.SymProDataPoints.DailyDigitalChannel>())
                {
                    channelPeriods.Add((int)dc.Rate.DataPointPeriodSec);
                }
                foreach (Parser.SymphoniePro.SymProDataPoints.DailyAnalogChannel dc in file.RootPackage.DataPoints.OfType<Parser.SymphoniePro.SymProDataPoints.DailyAnalogChannel>())
                {
                    channelPeriods.Add((int)dc.Rate.DataPointPeriodSec);
                }
                foreach (Parser.SymphoniePro.SymProDataPoints.DailySerialChannel dc in file.RootPackage.DataPoints.OfType<Parser.SymphoniePro.SymProDataPoints.DailySerialChannel>())
                {
                    channelPeriods.Add((int)dc.Rate.DataPointPeriodSec);
                }
                foreach (Parser.SymphoniePro.SymProDataPoints.DailyCalculatedChannel dc in file.RootPackage.DataPoints.OfType<Parser.SymphoniePro.SymProDataPoints.DailyCalculatedChannel>())
                {
                    channelPeriods.Add((int)dc.Rate.DataPointPeriodSec);
                }

                if (parserSvLogger != null)
                {
                    // Only the All header setting produces the descriptive and device history
                    // sections. ColumnOnly and None skip them here, and each export method decides
                    // on its own column headings.
                    if (exportConfiguration.Formatters.ExportHeaderFormatter.ExportHeaderSetting == ExportHeaderFormatter.ExportHeaderType.All)
                    {
                        stream.Write(ExportSensorHistoryUtilities.GetDescriptiveHeaderSections(callingAssembly,
                            new Descriptor(parserSvLogger.SiteDesc),
                            exportType,
                            null,
                            null,
                            mode, timeZone, exportConfiguration));
                        // The device history section receives a fresh ExportConfiguration rather
                        // than the caller's.
                        stream.Write(ExportSensorHistoryUtilities.GetDeviceHistorySection(timeZone,
                            new List<Logger.Repository.SymphoniePro.Types.Package> { package },
                            new List<Logger.Repository.SymphoniePro.Types.DailySVLogger> { loggerDaily }, null, new ExportConfiguration()));
                    }

                    bool succeeded = false;
                    Tuple<bool, string> succeededWithMessage = null;
                    // When UTC timestamps are requested, the offset becomes 0 for every later
                    // step. With timeZone = -5 and TimestampUtc set, a point logged at 12:00 UTC
                    // is written as 12:00, not 07:00.
                    timeZone = exportConfiguration.Formatters.TimestampModeFormatter.TimestampUtc ? 0 : timeZone;

                    if (exportType == DataExportClass.Measurements)
                    {
                        // If the requested reporting period does not fit the channel periods, the
                        // export stops with a resource message. The header sections written above
                        // stay in the stream.
                        if (!AveragingIntervalUtilities.IsAveragingIntervalCompatibleForPeriods(exportConfiguration.ReportingPeriod, channelPeriods))
                        {
                            succeededWithMessage = new Tuple<bool, string>(false, App.GetUIString("AveragingIntervalException", false));
                        }
                        else
                        {
                            succeededWithMessage = ExportTransparentMeteo(stream, file, sortedHistories,
                                loggerDaily, timeZone, mode, exportConfiguration, sensorConfigurationsPath);
                        }
                    }
                    else if (exportType == DataExportClass.Events)
                    {
                        // Events, diagnostics and communication exports return only true or false:
                        // true when at least one record was written.
                        succeeded = ExportTransparentEvents(stream, file, timeZone, mode, exportConfiguration);
                    }
                    else if (exportType == DataExportClass.Diagnostic)
                    {
                        succeeded = ExportTransparentDiag(stream, file, timeZone, mode, exportConfiguration);
                    }
                    else if (exportType == DataExportClass.Communication)
                    {
                        succeeded = ExportTransparentComm(stream, file, timeZone, mode, exportConfiguration);
                    }
                    else if (exportType == DataExportClass.Samples)
                    {
                        // The samples path is the only branch that receives the parser-side logger
                        // record and the sensor configuration path.
                        succeeded = ExportTransparentSamples(stream, file, sortedHistories, parserSvLogger, timeZone, mode, exportConfiguration, sensorConfigurationsPath);
                    }
                    // An export class that matches no branch leaves succeeded false, so the caller
                    // gets false with an empty message.
                    return succeededWithMessage ?? new Tuple<bool, string>(succeeded, string.Empty);
                }
            }
            finally
            {
                // Runs on every exit, including exceptions, so the caller's thread never keeps the
                // modified culture.
                Thread.CurrentThread.CurrentCulture = oldCulture;
            }
            return new Tuple<bool, string>(false, string.Empty);
        }

        #endregion Override Methods

        #region Support Methods

        /// <summary>
        /// Builds the histories map: channel number as the outer key, data point timestamp as the
        /// inner key, each value a mapped SensorHistory. Both dictionaries are sorted, so callers
        /// can walk channels and timestamps in ascending order.
        /// </summary>
        public static SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> CreateSensorHistoriesFromRld(
            IFileReadResult file)
        {
            Package package = Mapper.MapToSymphoniePackage(file.RootPackage);
            // Only the first DailySVLogger in the package is used, and it is passed to every
            // history mapping below.
            Logger.Repository.SymphoniePro.Types.DailySVLogger loggerDaily =
                Mapper.MapDP(file.RootPackage.DataPoints.OfType<Parser.SymphoniePro.SymProDataPoints.DailySVLogger>().FirstOrDefault(), package.PackageID);
            SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> sortedHistories = new SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>>();
            // Digital, analog, serial and calculated channels fill the same map. Two record types
            // with the same channel number share one inner dictionary.
            foreach (DailyDigitalChannel item in file.RootPackage.DataPoints.OfType<DailyDigitalChannel>())
            {
                if (!sortedHistories.ContainsKey(item.Channel))
                {
                    SortedDictionary<DateTime, SensorHistory> innerList = new SortedDictionary<DateTime, SensorHistory>();
                    innerList.Add(item.TimeStamp, Mapper.MapToSymphonieSensorHistory(item, loggerDaily));
                    sortedHistories.Add(item.Channel, innerList);
                }
                else
                {
                    // SortedDictionary.Add throws when a channel already holds an entry for the
                    // same timestamp. Duplicate channel/timestamp pairs in the file therefore end
                    // the build with an exception.
                    sortedHistories[item.Channel].Add(item.TimeStamp, Mapper.MapToSymphonieSensorHistory(item, loggerDaily));
                }
            }

            foreach (var item in file.RootPackage.DataPoints.OfType<DailyAnalogChannel>())
            {
                if (!sortedHistories.ContainsKey(item.Channel))
                {
                    SortedDictionary<DateTime, SensorHistory> innerList = new SortedDictionary<DateTime, SensorHistory>();
                    innerList.Add(item.TimeStamp, Mapper.MapToSymphonieSensorHistory(item, loggerDaily));
                    sortedHistories.Add(item.Channel, innerList);
                }
                else
                {
                    sortedHistories[item.Channel].Add(item.TimeStamp, Mapper.MapToSymphonieSensorHistory(item, loggerDaily));
                }
            }
            foreach (var item in file.RootPackage.DataPoints.OfType<Parser.SymphoniePro.SymProDataPoints.DailySerialChannel>())
            {
                if (!sortedHistories.ContainsKey(item.Channel))
                {
                    SortedDictionary<DateTime, SensorHistory> innerList = new SortedDictionary<DateTime, SensorHistory>();
                    innerList.Add(item.TimeStamp, Mapper.MapToSymphonieSensorHistory(item, loggerDaily));
                    sortedHistories.Add(item.Channel, innerList);
                }
                else
                {
                    sortedHistories[item.Channel].Add(item.TimeStamp, Mapper.MapToSymphonieSensorHistory(item, loggerDaily));
                }
            }
            foreach (Parser.SymphoniePro.SymProDataPoints.DailyCalculatedChannel item in file.RootPackage.DataPoints.OfType<Parser.SymphoniePro.SymProDataPoints.DailyCalculatedChannel>())
            {
                if (!sortedHistories.ContainsKey(item.Channel))
                {
                    SortedDictionary<DateTime, SensorHistory> innerList = new SortedDictionary<DateTime, SensorHistory>();
                    innerList.Add(item.TimeStamp, Mapper.MapToSymphonieSensorHistory(item, loggerDaily));
                    sortedHistories.Add(item.Channel, innerList);
                }
                else
                {
                    sortedHistories[item.Channel].Add(item.TimeStamp, Mapper.MapToSymphonieSensorHistory(item, loggerDaily));
                }
            }

            return sortedHistories;
        }

        /// <summary>
        /// Writes the histories for channels 1 through 50 in ascending order, one block each. Keys
        /// outside that range are never written.
        /// </summary>
        public static void WriteSensorHistorySection(TextWriter stream, SortedDictionary<int, SensorHistory> histories, double timeZone, ExportConfiguration exportConfiguration, string sensorConfigurationsPath)
        {
            // The history section belongs to the full header only, so ColumnOnly and None write
            // nothing at all, not even the section title.
            if (exportConfiguration.Formatters.ExportHeaderFormatter.ExportHeaderSetting == ExportHeaderFormatter.ExportHeaderType.ColumnOnly ||
                exportConfiguration.Formatters.ExportHeaderFormatter.ExportHeaderSetting == ExportHeaderFormatter.ExportHeaderType.None)
            {
                return;
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Sensor History");
            for (int i = 1; i <= 50; i++)
            {
                if (histories.ContainsKey(i))
                {
                    sb.Append(ExportSensorHistoryUtilities.GetSensorHistoryBlock(histories[i], timeZone, exportConfiguration, sensorConfigurationsPath));
                }
            }

            stream.Write(sb.ToString());

        }

        /// <summary>
        /// For each channel in the configured order, writes the history active at startUtc and then
        /// every other history that begins strictly inside the start–stop window. A null start or
        /// stop falls back to the SVConstants minimum or maximum date.
        /// </summary>
        public static void WriteSensorHistorySection(TextWriter stream,
            SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> sortedHistories, DateTime? startUtc,
            DateTime? stopUtc, double timeZone, ExportConfiguration exportConfiguration, string sensorConfigurationsPath)
        {
            if (exportConfiguration.Formatters.ExportHeaderFormatter.ExportHeaderSetting == ExportHeaderFormatter.ExportHeaderType.ColumnOnly ||
                exportConfiguration.Formatters.ExportHeaderFormatter.ExportHeaderSetting == ExportHeaderFormatter.ExportHeaderType.None)
            {
                return;
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Sensor History");
            // Check to see if there is a history option.  If yes, Select only the active history.
            foreach (int channel in exportConfiguration.Formatters.ChannelOrderFormatter.Channels)
            {
                // A channel with no history active at startUtc is skipped entirely, even if later
                // histories fall within the window.
                SensorHistory sh = ExportSensorHistoryUtilities.SelectCorrectSensorHistory(channel, startUtc, sortedHistories);
                if (sh != null)
                {
                    sb.Append(ExportSensorHistoryUtilities.GetSensorHistoryBlock(sh, timeZone, exportConfiguration, sensorConfigurationsPath));
                    // Both bounds are exclusive. A history starting exactly at startUtc or stopUtc
                    // appears only when it is the active one chosen above.
                    foreach (SensorHistory sensorHistory in sortedHistories[channel].Where(kvp => kvp.Key > (startUtc ?? SVConstants.MIN_DATE) && kvp.Key < (stopUtc ?? SVConstants.MAX_DATE)).Select(kvp => kvp.Value))
                    {
                        // Skips the active history so that it is not written twice when its own
                        // timestamp also falls inside the window.
                        if (!sensorHistory.Equals(sh))
                        {
                            sb.Append(ExportSensorHistoryUtilities.GetSensorHistoryBlock(sensorHistory, timeZone, exportConfiguration, sensorConfigurationsPath));
                        }
                    }
                }
            }
            stream.Write(sb.ToString());
        }

        /// <summary>
        /// Builds the measurement table: scales every channel point, optionally remaps and averages
        /// it, stores it under its timestamp and export channel, adds the diagnostic column, then
        /// writes the headings and one line per timestamp. Returns false with a short message when
        /// there are no data points or when scaling fails.
        /// </summary>
        public static Tuple<bool, string> ExportTransparentMeteo(StreamWriter stream, IFileReadResult file,
            SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> sortedHistories,
            Logger.Repository.SymphoniePro.Types.DailySVLogger loggerDaily, double timeZone,
            ExportMode exportMode, ExportConfiguration exportConfiguration, string sensorConfigurationsPath)
        {
            SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> exportSortedHistories = null;
            // The whole file's first and last timestamps bound the history window and the
            // averaging loop. Both come from all data point types, not only channel records.
            Parser.SymphoniePro.DataPoint firstDataPoint = file.RootPackage.DataPoints.OrderBy(item => item.TimeStamp).FirstOrDefault();
            Parser.SymphoniePro.DataPoint lastDataPoint = file.RootPackage.DataPoints.OrderBy(item => item.TimeStamp).LastOrDefault();
            if (firstDataPoint == null || lastDataPoint == null)
            {
                return new Tuple<bool, string>(false, "no datapoints");
            }

            DateTime firstUtc = firstDataPoint.TimeStamp;
            DateTime lastUtc = lastDataPoint.TimeStamp;
            SortedDictionary<DateTime, Dictionary<int, string>> rows = new SortedDictionary<DateTime, Dictionary<int, string>>();
            SortedDictionary<int, Type> sortedChannelTypes = new SortedDictionary<int, Type>();
            List<SVChannel> parserDataPoints = file.RootPackage.DataPoints.OfType<SVChannel>().ToList();
            if (exportConfiguration.Formatters.ExportHeaderFormatter.ExportHeaderSetting == ExportHeaderFormatter.ExportHeaderType.All)
            {
                // Receives a fresh ExportConfiguration, so this section's header check and channel
                // order come from that new instance rather than from the caller's settings.
                WriteSensorHistorySection(stream, sortedHistories, firstUtc, lastUtc, timeZone, new ExportConfiguration(), sensorConfigurationsPath);
            }
            // Computed from the unscaled histories. The result is keyed by export channel, and
            // only the column headings use it.
            exportSortedHistories = GetSortedExportHistories(sortedHistories);
            // Apply History
            List<DataPoint> mappedDataPoints = parserDataPoints.Select(svChannel => Mapper.MapDP(svChannel, null)).ToList();
            // Scaling receives the single logger record, keyed by its PackageID.
            SortedList<int, Logger.Repository.SymphoniePro.Types.DailySVLogger> loggerDailies = new SortedList<int, Logger.Repository.SymphoniePro.Types.DailySVLogger> { { loggerDaily.PackageID, loggerDaily } };
            // Scaling takes the histories keyed by source channel. Remapping to export channels
            // happens only after this call.
            ScalingStrategy.Scale(mappedDataPoints, sortedHistories, loggerDailies, sensorConfigurationsPath, exportMode);
            // Remapping runs only when some history sends a channel to a different export channel.
            // Otherwise every point keeps the ExportChannel set by the mapping.
            bool anyHistoryHasMapping = AveragingIntervalUtilities.AnyHistoryHasMapping(sortedHistories);
            if (anyHistoryHasMapping)
            {
                foreach (DataPoint mappedDataPoint in mappedDataPoints)
                {
                    SVChannelDataPoint dp = mappedDataPoint as SVChannelDataPoint;
                    if (dp != null)
                    {
                        // Each point takes the export channel of the history active at that
                        // point's own timestamp, so a mapping change mid-file splits one source
                        // channel across columns.
                        SensorHistory history = ExportSensorHistoryUtilities.SelectCorrectSensorHistory(dp.Channel,
                            mappedDataPoint.TimeStamp, sortedHistories);
                        dp.ExportChannel = history.ExportChannel;
                    }
                }
                // After remapping, several source channels can land on the same export channel.
                // This helper decides which merged points survive.
                mappedDataPoints = AveragingIntervalUtilities.RemoveConflictingMergedDataPoints(mappedDataPoints);
            }
            // Averaging runs only when the file has analog channels. The first analog channel's
            // native period stands for the whole file in the early-return check inside
            // ApplyIntervalAveraging.
            if (file.RootPackage.DataPoints.OfType<DailyAnalogChannel>().Any() && exportConfiguration.ReportingPeriod != SVReportingPeriod.InstrumentOriginal)
            {
                mappedDataPoints = ApplyIntervalAveraging(firstUtc, lastUtc, exportConfiguration.ReportingPeriod, file.RootPackage.DataPoints.OfType<DailyAnalogChannel>().First().Rate.DataPointPeriodSec, mappedDataPoints);
            }
            foreach (DataPoint mappedDataPoint in mappedDataPoints)
            {
                SVChannelDataPoint dp = mappedDataPoint as SVChannelDataPoint;
                if (dp != null)
                {
                    if (!rows.ContainsKey(mappedDataPoint.TimeStamp))
                    {
                        rows.Add(mappedDataPoint.TimeStamp, new Dictionary<int, string>());
                    }

                    // The formatter depends on the data point's runtime type, so the formatter
                    // also decides how the scaled values of that type are laid out.
                    IDataPointFormatter formatter = exportConfiguration.GetFormatter(dp.GetType());
                    // A scaling error anywhere aborts the whole export. Anything already written
                    // to the stream, such as the sensor history section, stays there.
                    if (mappedDataPoint.ScalingErrorOccurred)
                    {
                        return new Tuple<bool, string>(false, "no scaling values found");
                    }

                    // If two points share a timestamp and export channel, the later one in the
                    // list overwrites the earlier cell.
                    rows[mappedDataPoint.TimeStamp][dp.ExportChannel] = formatter.FormatScaledDataPoint(mappedDataPoint.ScaledValues);
                    // The first type seen for an export channel fixes that column's heading and
                    // blank format for the whole export.
                    if (!sortedChannelTypes.ContainsKey(dp.ExportChannel))
                    {
                        sortedChannelTypes.Add(dp.ExportChannel, dp.GetType());    
                    }
                }
            }
            var diagnosticChannelsList = file.RootPackage.DataPoints.OfType<DiagnosticDataPoint>().ToList();
            // May add a diagnostic column under the key int.MaxValue, both to the rows and to the
            // type map, before the headings are written.
            PrepareDiagnosticOutputForMeasurementExport(exportConfiguration, sortedChannelTypes, rows, diagnosticChannelsList);

            // The "Data" title is written before the empty check, so a file with no rows still
            // gets it under the All setting.
            if (exportConfiguration.Formatters.ExportHeaderFormatter.ExportHeaderSetting == ExportHeaderFormatter.ExportHeaderType.All)
            {
                stream.WriteLine("Data");
            }

            // With no rows the export still counts as a success, and no column headings are
            // written.
            if (!rows.Any())
            {
                return new Tuple<bool, string>(true, string.Empty);
            }

            // Column headings are written for every header setting except None.
            if (exportConfiguration.Formatters.ExportHeaderFormatter.ExportHeaderSetting != ExportHeaderFormatter.ExportHeaderType.None)
            {
                WriteMeasurementDataRowHeadings(stream, exportMode, exportConfiguration, sortedChannelTypes,
                    firstUtc, exportSortedHistories);
            }
            foreach (KeyValuePair<DateTime, Dictionary<int, string>> row in rows)
            {
                WriteMeasurementDataRow(row, stream, timeZone, exportMode, exportConfiguration, sortedChannelTypes);
            }
            return new Tuple<bool, string>(true, string.Empty);
        }

        /// <summary>
        /// Groups points into fixed windows of the requested length (the enum value is used as
        /// seconds) and produces one aggregate per channel per window, timestamped at the window
        /// start. For example, with 60-second data and a 600-second request, points from 00:00:00
        /// up to but not including 00:10:00 become one point at 00:00:00.
        /// </summary>
        internal static List<DataPoint> ApplyIntervalAveraging(DateTime firstUtc, DateTime lastUtc, SVReportingPeriod requestedExportInterval, UInt16 reportingPeriod, List<DataPoint> dataPoints)
        {
            // No averaging when the original interval is requested or when the native period
            // already equals the requested one. The input list is then returned unchanged.
            if (requestedExportInterval == SVReportingPeriod.InstrumentOriginal || reportingPeriod == (int)requestedExportInterval)
            {
                return dataPoints;
            }

            DataPoint summed = new DataPointsSVTotalizer(); // initialize to an empty summation
            List<DataPoint> intervalAverages = new List<DataPoint>();
            // The first window starts at the time returned by GetStartingTime for the first
            // timestamp, not necessarily at the first timestamp itself.
            DateTime intervalStart = AveragingIntervalUtilities.GetStartingTime(requestedExportInterval, firstUtc);
            DateTime intervalEnd = intervalStart.AddSeconds((int)requestedExportInterval);
            // Channel numbers 1 through this value are scanned in every window. Points on higher
            // channel numbers are left out of the result.
            int k = 110;

            // A do-while loop, so at least one window is processed even when firstUtc and lastUtc
            // are equal.
            do
            {
                for (int i = 1; i <= k; i++)
                {
                    // Each window and channel filters the full list again, so the cost grows with
                    // windows × channels × points.
                    List<DataPoint> intervalValues = dataPoints.Where(p => p != null &&
                                                                           p.TimeStamp >= intervalStart &&
                                                                           p.TimeStamp <
                                                                           intervalEnd &&
                                                                           ((SVChannelDataPoint)p).Channel ==
                                                                           i)
                        .ToList();

                    if (intervalValues.Count > 0)
                    {
                        // The aggregation is chosen by the type of the window's first point:
                        // totalizers are summed, while vane, anemometer, generic and simple
                        // channels use their own averaging helpers.
                        if (intervalValues[0] is DataPointsSVTotalizer)
                        {
                            summed = AveragingIntervalUtilities.SumDataPoints(intervalValues);
                        }
                        else if (intervalValues[0] is DataPointsSVVane)
                        {
                            summed = AveragingIntervalUtilities.AverageVane(intervalValues);
                        }
                        else if (intervalValues[0] is DataPointsSVAnemometer)
                        {
                            summed = AveragingIntervalUtilities.AverageAnemometer(intervalValues);
                        }
                        else if (intervalValues[0] is DataPointsSVGeneric)
                        {
                            summed = AveragingIntervalUtilities.AverageAnalog(intervalValues);
                        }
                        else if (intervalValues[0] is DataPointsSVSimple)
                        {
                            summed = AveragingIntervalUtilities.AverageSimple(intervalValues);
                        }
                        if (summed != null)
                        {
                            summed.TimeStamp = intervalStart; // Need to set independent of summed content 
                            intervalAverages.Add(summed);
                        }
                    }
                }

                // Windows are contiguous and never overlap. Each window's end becomes the next
                // window's start.
                intervalStart = intervalStart.AddSeconds((int)requestedExportInterval);
                intervalEnd = intervalStart.AddSeconds((int)requestedExportInterval);
            } while (intervalStart <= lastUtc);
            return intervalAverages;
        }

        /// <summary>
        /// Regroups the histories by export channel. A source channel's own unmapped history is
        /// dropped when another channel's history is mapped onto it at the same timestamp. For
        /// example, if channel 3 maps to export channel 1 at time T, channel 1's unmapped history
        /// at T is removed, and key 1 then holds channel 3's history at T.
        /// </summary>
        public static SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> GetSortedExportHistories(SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> sortedHistories)
        {
            var flatHistories = new List<SensorHistory>();
            foreach (KeyValuePair<int, SortedDictionary<DateTime, SensorHistory>> kvp in sortedHistories)
            {
                foreach (KeyValuePair<DateTime, SensorHistory> sensorHistoryKvp in kvp.Value)
                {
                    flatHistories.Add(sensorHistoryKvp.Value);
                }
            }

            // Remove the unmapped histories
            var historiesToRemove = new List<SensorHistory>();
            // A history counts as mapped when its Channel differs from its ExportChannel. Unmapped
            // histories are removed only when such a mapped history exists.
            foreach (SensorHistory mappedHistory in flatHistories.Where(h =>!h.Channel.Equals(h.ExportChannel)).ToList())
            {
                List<SensorHistory> duplicatedHistories =
                    flatHistories.Where(h =>
                            h.ExportChannel == h.Channel && 
                            h.Channel == mappedHistory.ExportChannel &&
                            h.TimeStamp == mappedHistory.TimeStamp)
                        .ToList();
                if (duplicatedHistories.Any())
                {
                    historiesToRemove.AddRange(duplicatedHistories);
                }
            }

            flatHistories = flatHistories.Where(h => !historiesToRemove.Contains(h)).ToList();

            // Re-map the sorted histories
            var sortedExportHistories = new SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>>();
            foreach (var history in flatHistories)
            {
                var mappedChannels = history.ExportChannel;
                if (!sortedExportHistories.ContainsKey(mappedChannels))
                {
                    sortedExportHistories.Add(mappedChannels, new SortedDictionary<DateTime, SensorHistory>() );
                }
                // SortedDictionary.Add throws if two remaining histories share an export channel
                // and a timestamp.
                sortedExportHistories[mappedChannels].Add(history.TimeStamp, history);
            }
            return sortedExportHistories;
        }

        /// <summary>
        /// Adds the iPack battery diagnostic column to the measurement table under the key
        /// int.MaxValue. Nothing happens when there are no diagnostic points or no rows.
        /// </summary>
        internal static void PrepareDiagnosticOutputForMeasurementExport(ExportConfiguration exportConfiguration,
            SortedDictionary<int, Type> sortedChannelTypes,
            SortedDictionary<DateTime, Dictionary<int, string>> rows, IList<DiagnosticDataPoint> diagnosticChannels)
        {
            if (diagnosticChannels == null || !diagnosticChannels.Any() ||
                rows == null || !rows.Any())
            {
                return;
            }

            // The column needs both configured columns on the formatter and int.MaxValue in the
            // channel order. Having only one of the two completes the other, which changes the
            // passed configuration.
            var iPackBattery = exportConfiguration.Formatters.IPackBatteryDiagnosticFormatter;
            bool ipbColumnsConfigured = iPackBattery.Columns.Count > 0;
            bool ipbChannelConfigured = exportConfiguration.Formatters.ChannelOrderFormatter.Channels.Contains(int.MaxValue);

            // Allow for hidden availability by configuring appropriately.
            if (ipbChannelConfigured && !ipbColumnsConfigured)
            {
                iPackBattery.ConfigureForDiagnosticExport();
                ipbColumnsConfigured = true;
            }
            else if (!ipbChannelConfigured && ipbColumnsConfigured)
            {
                exportConfiguration.Formatters.ChannelOrderFormatter.Channels.Add(int.MaxValue);
                ipbChannelConfigured = true;
            }

            if (!(ipbColumnsConfigured && ipbChannelConfigured))
            {
                return;
            }

            // Add throws if int.MaxValue is already in the type map.
            sortedChannelTypes.Add(int.MaxValue, typeof(DataPointsSVDiagnostic));
            // The carried-forward diagnostic starts with the first point in the list, so rows
            // before any exactly matching timestamp show that first point's values.
            DiagnosticDataPoint next = diagnosticChannels.FirstOrDefault();
            // This loop counts on rows being presorted by date. 
            // Diag channels may be sampled more frequently than MeteorologicalChannels
            foreach (KeyValuePair<DateTime, Dictionary<int, string>> row in rows)
            {
                // Only exact timestamp matches replace the carried value. With diagnostics at
                // 00:00 and 00:20 and rows at 00:00, 00:10 and 00:20, the 00:10 row shows the
                // 00:00 values.
                DiagnosticDataPoint current = diagnosticChannels.FirstOrDefault(c => c.TimeStamp.Equals(row.Key));
                if (current != null)
                {
                    next = current;
                }
                DataPointsSVDiagnostic mappedSVDiag = (DataPointsSVDiagnostic)Mapper.MapDP(next, null);
                row.Value[int.MaxValue] = iPackBattery.FormatScaledDataPoint(mappedSVDiag);
            }
        }

        /// <summary>
        /// Writes one heading line: "Timestamp", then one heading group per configured channel that
        /// has data, in the configured order. Each group supplies its own separators, because none
        /// is added here.
        /// </summary>
        internal static void WriteMeasurementDataRowHeadings(TextWriter writer, ExportMode exportMode, ExportConfiguration exportConfiguration, 
            SortedDictionary<int, Type> sortedChannelTypes, DateTime firstUtc, SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> sortedHistories)
        {
            var iPackBattery = exportConfiguration.Formatters.IPackBatteryDiagnosticFormatter;
            StringBuilder headerBuilder = new StringBuilder();
            headerBuilder.Append("Timestamp");
            foreach (int channelNumber in exportConfiguration.Formatters.ChannelOrderFormatter.Channels.Where(sortedChannelTypes.ContainsKey))
            {
                var kvp = sortedChannelTypes.FirstOrDefault(c => c.Key == channelNumber);
                if (kvp.Value == typeof(DataPointsSVDiagnostic))
                {
                    headerBuilder.Append(iPackBattery.GetColumnHeaders());
                }
                else
                {
                    // Headings describe the history active at the first timestamp. Later history
                    // changes on a channel do not alter the column heading.
                    SensorHistory history = ExportSensorHistoryUtilities.SelectCorrectSensorHistory(kvp.Key, firstUtc,
                        sortedHistories);
                    headerBuilder.Append(ExportSensorHistoryUtilities.GetDPHeader(kvp.Value,  history, exportMode,
                        exportConfiguration));
                }
            }
            writer.WriteLine(headerBuilder.ToString());
        }

        /// <summary>
        /// The row timestamp is shifted by the offset in hours. For example, 12:00 UTC with
        /// timeZone 2 is written as 14:00:00.
        /// </summary>
        internal static void WriteMeasurementDataRow(KeyValuePair<DateTime, Dictionary<int, string>> row, TextWriter writer,
            double timeZone, ExportMode exportMode, ExportConfiguration exportConfiguration, SortedDictionary<int, Type> sortedChannelTypes)
        {
            StringBuilder rowBuilder = new StringBuilder();
            rowBuilder.Append(row.Key.AddHours(timeZone).ToString("yyyy-MM-dd HH:mm:ss"));
            // Walks the same filtered channel order as the headings, so each cell lands under its
            // heading.
            foreach (int channelNumber in exportConfiguration.Formatters.ChannelOrderFormatter.Channels.Where(sortedChannelTypes.ContainsKey))
            {
                // A channel with no value at this timestamp gets its type's blank cells, which
                // keeps the following columns aligned.
                rowBuilder.Append(row.Value.ContainsKey(channelNumber) ? row.Value[channelNumber] :
                    ExportSensorHistoryUtilities.GetDPBlanks(sortedChannelTypes[channelNumber], exportMode,
                        exportConfiguration));
            }
            writer.WriteLine(rowBuilder.ToString());
        }

        /// <summary>
        /// Writes every event in the file's list order with a shifted timestamp. Returns false when
        /// the list is empty, after possibly writing the "Data" title.
        /// </summary>
        public static bool ExportTransparentEvents(StreamWriter stream, IFileReadResult file, double timeZone, ExportMode exportMode, ExportConfiguration exportConfiguration)
        {
            List<EventItem> events = file.RootPackage.Events;

            if (exportConfiguration.Formatters.ExportHeaderFormatter.ExportHeaderSetting == ExportHeaderFormatter.ExportHeaderType.All)
            {
                stream.WriteLine("Data");
            }
            if (events.Any())
            {
                if (exportConfiguration.Formatters.ExportHeaderFormatter.ExportHeaderSetting != ExportHeaderFormatter.ExportHeaderType.None)
                {
                    // Events have a single fixed column layout, so the heading comes from the
                    // event type rather than from the channel order.
                    stream.WriteLine("Timestamp" + Logger.Repository.SymphoniePro.Types.EventItem.GetTabularHeader(exportMode));
                }
                StringBuilder sb = new StringBuilder();
                foreach (EventItem eventItem in events)
                {
                    Logger.Repository.SymphoniePro.Types.EventItem mappedEvent = Mapper.MapToSymphonieEventItem(eventItem, null);
                    sb.Append(ExportSensorHistoryUtilities.GetEventRow(mappedEvent, timeZone, exportMode));
                }
                stream.Write(sb.ToString());
                return true;
            }
            return false;
        }

        public static bool ExportTransparentDiag(StreamWriter stream, IFileReadResult file, double timeZone, ExportMode exportMode, ExportConfiguration exportConfiguration)
        {
            // Diagnostic records are sorted by timestamp before writing, whatever their order in
            // the file.
            List<DiagnosticDataPoint> diagnosticChannels = file.RootPackage.DataPoints.OfType<DiagnosticDataPoint>().OrderBy(item => item.TimeStamp).ToList();

            if (exportConfiguration.Formatters.ExportHeaderFormatter.ExportHeaderSetting == ExportHeaderFormatter.ExportHeaderType.All)
            {
                stream.WriteLine("Data");
            }

            if (diagnosticChannels.Any())
            {
                IPackBatteryDiagnosticFormatter iPackBattery = exportConfiguration.Formatters.IPackBatteryDiagnosticFormatter;
                // Configures the iPack columns before the headings are read, so this export always
                // includes them whatever the measurement settings were.
                iPackBattery.ConfigureForDiagnosticExport();
                LoggerBatteryDiagnosticFormatter loggerBatteryVoltage = exportConfiguration.Formatters.LoggerBatteryDiagnosticFormatter;
                BoardTemperatureDiagnosticFormatter analogBoardTemperature = exportConfiguration.Formatters.BoardTemperatureDiagnosticFormatter;
                ExcitationCurrent12VDiagnosticFormatter excitationCurrent12V = exportConfiguration.Formatters.ExcitationCurrent12VDiagnosticFormatter;
                ExcitationCurrent5VDiagnosticFormatter excitationCurrent5V = exportConfiguration.Formatters.ExcitationCurrent5VDiagnosticFormatter;

                // The five formatter groups are written in the same order for the heading and for
                // every row, so the columns line up. Any change must update both sequences.
                if (exportConfiguration.Formatters.ExportHeaderFormatter.ExportHeaderSetting != ExportHeaderFormatter.ExportHeaderType.None)
                {
                    stream.Write("Timestamp");
                    stream.Write(iPackBattery.GetColumnHeaders());
                    stream.Write(loggerBatteryVoltage.GetColumnHeaders());
                    stream.Write(analogBoardTemperature.GetColumnHeaders());
                    stream.Write(excitationCurrent12V.GetColumnHeaders());
                    stream.Write(excitationCurrent5V.GetColumnHeaders());
                    stream.WriteLine();
                }

                StringBuilder sb = new StringBuilder();
                foreach (DiagnosticDataPoint diagnosticChannel in diagnosticChannels)
                {
                    DataPointsSVDiagnostic mappedSVDiag = (DataPointsSVDiagnostic)Mapper.MapDP(diagnosticChannel, null);

                    sb.Append(mappedSVDiag.TimeStamp.AddHours(timeZone).ToString("yyyy-MM-dd HH:mm:ss"));

                    sb.Append(iPackBattery.FormatScaledDataPoint(mappedSVDiag));
                    sb.Append(loggerBatteryVoltage.FormatScaledDataPoint(mappedSVDiag));
                    sb.Append(analogBoardTemperature.FormatScaledDataPoint(mappedSVDiag));
                    sb.Append(excitationCurrent12V.FormatScaledDataPoint(mappedSVDiag));
                    sb.Append(excitationCurrent5V.FormatScaledDataPoint(mappedSVDiag));
                    sb.AppendLine();
                }
                stream.Write(sb.ToString());
                return true;
            }
            return false;
        }

        public static bool ExportTransparentComm(StreamWriter stream, IFileReadResult file, double timeZone, ExportMode exportMode, ExportConfiguration exportConfiguration)
        {
            // Communication records are sorted by timestamp and written one per line, each
            // timestamp shifted by the offset in hours.
            List<RemoteCommunicationDataPoint> commDataPoints = file.RootPackage.DataPoints.OfType<RemoteCommunicationDataPoint>().OrderBy(item => item.TimeStamp).ToList();

            if (exportConfiguration.Formatters.ExportHeaderFormatter.ExportHeaderSetting == ExportHeaderFormatter.ExportHeaderType.All)
            {
                stream.WriteLine("Data");
            }

            if (commDataPoints.Any())
            {
                if (exportConfiguration.Formatters.ExportHeaderFormatter.ExportHeaderSetting != ExportHeaderFormatter.ExportHeaderType.None)
                {
                    stream.WriteLine("Timestamp" + DataPointsSVRemoteComm.GetDPTabularHeader(exportMode));
                }
                StringBuilder stringBuilder = new StringBuilder();
                foreach (RemoteCommunicationDataPoint dataPoint in commDataPoints)
                {
                    DataPointsSVRemoteComm mappedRemoteComm = (DataPointsSVRemoteComm)Mapper.MapDP(dataPoint, null);
                    stringBuilder.Append(mappedRemoteComm.TimeStamp.AddHours(timeZone).ToString("yyyy-MM-dd HH:mm:ss"));
                    // GetRawTabular supplies the columns after the timestamp, in the same layout
                    // as the heading written above.
                    stringBuilder.AppendLine(mappedRemoteComm.GetRawTabular(exportMode, false));
                }
                stream.Write(stringBuilder.ToString());
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hands the whole samples export to a new TransparentSamplesExporter and returns its
        /// result unchanged. This export receives the parser-side logger record, not the mapped
        /// one.
        /// </summary>
        public static bool ExportTransparentSamples(StreamWriter stream, IFileReadResult file,
            SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> sortedHistories,
            Parser.SymphoniePro.SymProDataPoints.DailySVLogger loggerDaily,
            double timeZone, ExportMode exportMode, ExportConfiguration exportConfiguration, string sensorConfigurationsPath)
        {
            TransparentSamplesExporter transparentSampleExporter = new TransparentSamplesExporter();
            return transparentSampleExporter.Export(stream, file, sortedHistories, loggerDaily, timeZone, exportMode,
                exportConfiguration, sensorConfigurationsPath);
        }

        #endregion Support Methods
    }
}
