/*
 * Builds a per-channel summary table of a site's measurement data and binds it to a report layout.
 * GetSummaryReportAsync calls GetSummaryReportDataAsync, which runs on a thread-pool task. That
 * task loads the daily loggers and sorted sensor histories into shared state, then reads
 * anemometer and vane data points for the range and filters them by the channel selection. It
 * scales the points, groups them by the channel of their sensor history and reduces each group to
 * a ChannelSummary. Anemometer rows get a recovery rate measured against the expected interval
 * count, vane rows get a prevailing direction, and all rows are sorted by channel and then by
 * sensor-history start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telerik.Reporting;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.LoggerApp.SymPro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.MeasurementData;
using Belmeto.Logger.Export.SymphoniePro;

namespace Belmeto.LoggerApp.Reporting.SymPro.SummaryReport
{
	public class SummaryReport : BaseReport
	{
        /// <summary>
        /// Stores the site whose data store, descriptor and time-zone offset every other method
        /// reads.
        /// </summary>
        public SummaryReport(ISymPROSite site) => Site = site;

		public async Task<SummaryReportLayout> GetSummaryReportAsync(DateTime? startLocal, DateTime? stopLocal, SummaryReportChannels reportChannels)
		{
            // Only Item1, the summaries, is bound; the flag telling whether a sensor history
            // changed is dropped here.
            var reportData = await GetSummaryReportDataAsync(startLocal, stopLocal, reportChannels);
            var ds = new ObjectDataSource
            {
                DataSource = reportData.Item1
            };

            var report = new SummaryReportLayout();

            //Fill Table
            if (report.Items.Find("table2", true)[0] is Table table)
            {
                // The first item named "table2", searched recursively through the layout, receives
                // the summaries as its data source.
                table.DataSource = ds;
            }

            return report;
		}

        public async Task<Tuple<ChannelSummaries, bool>> GetSummaryReportDataAsync(DateTime? startLocal, DateTime? stopLocal, SummaryReportChannels reportChannels = SummaryReportChannels.All)
		{
            // Filled and sorted inside the task; the awaited Task.Run ensures both locals are
            // final before the tuple is built.
            var channelSummaries = new ChannelSummaries();
            var sensorHistoryChanged = false;

            await Task.Run(() =>
            {
                // The daily loggers and sensor histories that scaling and the row labels read.
                LoadDailyLoggers();
                // Must be set before any processing call, since FindSensorHistory and the grouping
                // method read SensorHistories and the DailyLoggers filled just above.
                SensorHistories = SensorHistoryUtilities.GetSortedHistories(Site, false);

                var windChannels = Site.DataStore.GetDataPointAnemometers(startLocal, stopLocal)
                .Where(dataPoint => includeChannel((int)dataPoint.Channel, reportChannels))
                .Cast<DataPoint>()
                .ToList();
                // Scaling must precede processing, because the summaries read ScaledValues and
                // skip points flagged with ScalingErrorOccurred.
                ScalingStrategy.Scale(windChannels, SensorHistories, DailyLoggers, UserSettings.SensorConfigurationsPath.Value);

                // The expected interval count for the range feeds the recovery rate; for example,
                // one day at 600 s gives 144.
                var tws = processDataSimpleCollectionOfTuples(windChannels, getDataPeriod(startLocal, stopLocal));
                sensorHistoryChanged = tws.Item2;
                channelSummaries.AddRange(tws.Item1);

                // Wind speed mean with prevailing wind direction, which should always get the wind directions
                windChannels = Site.DataStore.GetDataPointVanes(startLocal, stopLocal)
                .Where(dataPoint => includeChannel((int)dataPoint.Channel, reportChannels))
                .Cast<DataPoint>()
                .ToList();
                // Vanes are scaled with the same histories and loggers as the anemometers.
                ScalingStrategy.Scale(windChannels, SensorHistories, DailyLoggers, UserSettings.SensorConfigurationsPath.Value);

                if (windChannels.Any())
                {
                    //Get wind direction channels and find prevailing wind
                    var twsdd = processDataSimpleCollectionOfTuplesExtendToPrevailingDirection(windChannels, 0);
                    // OR-assigned so a change found among the anemometers is not cleared by the
                    // vanes.
                    sensorHistoryChanged |= twsdd.Item2;
                    channelSummaries.AddRange(twsdd.Item1);
                }

                if (channelSummaries.Any())
                {
                    var primarySortOrder = new Comparison<ChannelSummary>((left, right) =>
                    {
                        //Sort by channel # and then by the time of where it was changed
                        if (left.ChannelNumber != right.ChannelNumber)
                        {
                            // Lower channel numbers come first; ties fall through to the history
                            // start, so a channel with several rows lists them in time order.
                            return left.ChannelNumber >= right.ChannelNumber ? 1 : -1;
                        }

                        return DateTime.Compare(left.SensorHistoryStart, right.SensorHistoryStart);
                    });

                    channelSummaries.Sort(primarySortOrder);
                }
            });

            return new Tuple<ChannelSummaries, bool>(channelSummaries, sensorHistoryChanged);
        }

        /// <summary>
        /// First13 keeps channels 1 to 13 and Last13 keeps 14 and up; any other value keeps
        /// everything. For example, channel 14 under First13 gives false.
        /// </summary>
        private bool includeChannel(int channel, SummaryReportChannels reportChannels)
        {
            if (reportChannels == SummaryReportChannels.First13)
            {
                return channel <= 13;
            }

            return reportChannels != SummaryReportChannels.Last13 || channel > 13;
        }

        /// <summary>
        /// Returns how many data intervals the range should hold, or 0 when no bound can be found
        /// or there are no daily analog records.
        /// </summary>
        private int getDataPeriod(DateTime? start, DateTime? stop)
        {
            var result = 0;
            if (!start.HasValue)
            {
                // A missing start falls back to midnight of the first package's day, shifted by
                // the site offset; with offset +2 that midnight becomes 22:00 of the previous day.
                var packageTimestamp = Site.DataStore.FirstPackageTimestamp;
                if (packageTimestamp != null)
                {
                    // Start of the day for first package timestamp.
                    var localDayStart = ((DateTime)packageTimestamp).Date;
                    // Convert back to UTC.
                    start = localDayStart.AddHours(-1.0 * Site.CommonDescriptor.Location.TimeZoneOffset);
                }
            }

            if (!stop.HasValue)
            {
                var packageTimestamp = Site.DataStore.LastPackageTimestamp;
                if (packageTimestamp != null)
                {
                    // The last second of the last package's day, 23:59:59, shifted the same way.
                    var localDayEnd = ((DateTime)packageTimestamp).Date.AddDays(1.0).AddSeconds(-1.0);
                    stop = localDayEnd.AddHours(-1.0 * Site.CommonDescriptor.Location.TimeZoneOffset);
                }
            }

            if (start.HasValue && stop.HasValue)
            {
                var dailyAnalogChannels = Site.DataStore.GetDailyAnalogChannels(start, stop);
                if (dailyAnalogChannels != null)
                {
                    if (dailyAnalogChannels.Any())
                    {
                        // Tracks the current period; the first record's period applies from start
                        // until it changes.
                        var dataPointPeriod = dailyAnalogChannels.FirstOrDefault().DataPointPeriodSec;
                        var prevTimeStamp = start.Value;
                        foreach (var dataPoint in dailyAnalogChannels)
                        {
                            // If there is data period change
                            if (dataPointPeriod != dataPoint.DataPointPeriodSec)
                            {
                                var ts = new TimeSpan(0, 0, dataPointPeriod);
                                var packageTimestamp = dataPoint.TimeStamp;
                                // Counts whole intervals of the old period up to the record where
                                // the period changes; the tick division is integer, so a partial
                                // interval is dropped.
                                result += Convert.ToInt32((packageTimestamp - prevTimeStamp).Ticks / ts.Ticks);
                                dataPointPeriod = dataPoint.DataPointPeriodSec;
                                // The next segment starts at the record where the change happened.
                                prevTimeStamp = dataPoint.TimeStamp;
                            }
                        }

                        {
                            var ts = new TimeSpan(0, 0, dataPointPeriod);
                            var packageTimestamp = stop.Value;
                            // The closing segment up to stop uses floating division, and
                            // Convert.ToInt32 rounds to the nearest integer with ties to even. For
                            // example, 23:59:59 at a 600 s period is 143.998, which becomes 144.
                            result += Convert.ToInt32((double)(packageTimestamp - prevTimeStamp).Ticks / (double)ts.Ticks);
                        }
                    }
                }
            }

            return result;
        }

        // Collect list of data points per channel.
        private SortedList<int, SortedList<DateTime, DataPoint>> dataPointsPerChannel(List<DataPoint> dataPoints)
        {
            var result = new SortedList<int, SortedList<DateTime, DataPoint>>();
            var isWarningLogged = false;
            foreach (var dataPoint in dataPoints)
            {
                if (dataPoint is SVChannelDataPoint svDataPoint)
                {
                    if (!result.ContainsKey((int)svDataPoint.Channel))
                    {
                        result.Add((int)svDataPoint.Channel, new SortedList<DateTime, DataPoint>());
                    }

                    if (!result[(int)svDataPoint.Channel].ContainsKey(svDataPoint.TimeStamp))
                    {
                        result[(int)svDataPoint.Channel].Add(dataPoint.TimeStamp, dataPoint);
                    }
                    else
                    {
                        if (!isWarningLogged)
                        {
                            isWarningLogged = true;
                            Logger.LogWarningMessage
                            (
                                "Channel "
                                + svDataPoint.Channel
                                + " data collection contains a timestamp conflict at "
                                + dataPoint.TimeStamp.AddHours(Site.CommonDescriptor.Location.TimeZoneOffset).ToString("yyyy-MM-dd HH:mm:ss")
                            );
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds one summary per channel. Channels whose points match no applicable sensor
        /// history produce no row.
        /// </summary>
        private Tuple<ChannelSummaries, bool> processDataSimpleCollectionOfTuples(List<DataPoint> dataPoints, int targetDataPeriodSec)
        {
            var channelSummaries = new ChannelSummaries();
            var sensorHistoryChanged = false;

            // Groups arrive in ascending channel order, and each group becomes at most one
            // summary.
            foreach (var dataPointList in orderDataPointsPerMeasurementUnits(dataPoints))
            {
                var entryAverage = 0.0;
                var entryAverageSd = 0.0;
                var entryAverageSdPerAvg = 0.0;
                var entryAverageTotalizer = 0.0;
                var count = 0;

                // Sentinels ensure the first counted point sets the minimum and both maxima.
                var channelSummary = new ChannelSummary
                {
                    MinIntervalAverage = double.MaxValue,
                    MaxSample = double.MinValue,
                    MaxIntervalAverage = double.MinValue
                };

                SensorHistory sensorHistory = null;
                var sensorHistoryForDataPointsChanged = false;

                foreach (var dataPoint in dataPointList.Value)
                {
                    // Points with a scaling error add nothing, not even to count.
                    if (!dataPoint.ScalingErrorOccurred)
                    {
                        var sh = FindSensorHistory(dataPoint.GetType(), dataPoint, SensorHistories);
                        if (sh != null)
                        {
                            if (sh.AppliesTo(dataPoint) && DailyLoggers.ContainsKey(dataPoint.PackageID))
                            {
                                // The first applicable history found in the channel supplies the
                                // row's labels and SensorHistoryStart.
                                if (sensorHistory == null)
                                {
                                    sensorHistory = sh;
                                    channelSummary.SensorHistoryStart = sh.TimeStamp;
                                }

                                // A second distinct history within one channel marks the
                                // channel label with "*" and raises the report-wide flag.
                                if (!ReferenceEquals(sensorHistory, sh))
                                {
                                    sensorHistoryForDataPointsChanged = true;
                                    sensorHistoryChanged = true;
                                }
                            }
                        }

                        // Counted even when no applicable history or daily logger was found, so
                        // such points still weigh in the mean and the recovery rate.
                        count++;

                        //if channel data is totalizer, we don't have a totalizer equivalent
                        if (dataPoint.GetType() == typeof(DataPointsSVTotalizer))
                        {
                            entryAverageTotalizer += dataPoint.ScaledValues.Total;
                            // Totalizer points skip the mean, SD and extremes, so a totalizer
                            // channel keeps entryAverage at 0 and takes the clearing branch below.
                            continue;
                        }

                        entryAverage += dataPoint.ScaledValues.Average;
                        entryAverageSd += dataPoint.ScaledValues.Sd;

                        if (dataPoint.GetType() == typeof(DataPointsSVAnemometer))
                        {
                            // Turbulence intensity per interval is SD/mean, and a zero mean
                            // contributes 0 instead of dividing by zero.
                            entryAverageSdPerAvg += dataPoint.ScaledValues.Average == 0.0 ? 0.0 : dataPoint.ScaledValues.Sd / dataPoint.ScaledValues.Average;
                        }

                        // The strict comparison keeps the earliest interval holding the minimum,
                        // while the <= comparisons below keep the latest interval holding a
                        // maximum.
                        if (channelSummary.MinIntervalAverage > dataPoint.ScaledValues.Average)
                        {
                            channelSummary.MinIntervalAverage = dataPoint.ScaledValues.Average;
                            channelSummary.MinIntervalDate = dataPoint.TimeStamp;
                        }

                        if (channelSummary.MaxIntervalAverage <= dataPoint.ScaledValues.Average)
                        {
                            channelSummary.MaxIntervalAverage = dataPoint.ScaledValues.Average;
                            channelSummary.MaxIntervalDate = dataPoint.TimeStamp;
                        }

                        //If the data point is simple average; there won't be max sample values
                        if (dataPoint.GetType() != typeof(DataPointsSVSimple))
                        {
                            if (channelSummary.MaxSample <= dataPoint.ScaledValues.Maximum)
                            {
                                channelSummary.MaxSample = dataPoint.ScaledValues.Maximum;
                                channelSummary.MaxSampleDate = dataPoint.TimeStamp;
                            }
                        }
                    }
                }

                if (sensorHistory != null)
                {
                    // The row label appends "*" when the channel's points matched more than one
                    // history.
                    channelSummary.ChannelString = sensorHistory.Channel + (sensorHistoryForDataPointsChanged ? "*" : string.Empty);
                    channelSummary.ChannelNumber = sensorHistory.Channel;
                    channelSummary.SensorType = sensorHistory.Description;
                    // An unknown height shows "?"; otherwise the format drops a trailing zero, so
                    // 60 gives "60" and 42.5 gives "42.5".
                    channelSummary.Height = (sensorHistory.Height == null ? "?" : sensorHistory.Height.Value.ToString("0.#")) + "'(" + App.GetUIString("Meter", false);
                    channelSummary.Units = sensorHistory.UnitsString;
                    if (entryAverage != 0.0)
                    {
                        //Used formula: mean=total/intervals_with_data
                        channelSummary.Average = entryAverage / (double)count;
                        channelSummary.AverageIntervalSD = entryAverageSd / (double)count;

                        //There won't be TI values for simple average
                        if (dataPoints.First().GetType() == typeof(DataPointsSVAnemometer))
                        {
                            channelSummary.AverageIntervalTI = entryAverageSdPerAvg / (double)count;
                        }

                        //There won't be max sample values for simple average
                        if (dataPoints.First().GetType() == typeof(DataPointsSVSimple))
                        {
                            channelSummary.MaxSample = default(double?);
                            channelSummary.MaxSampleDate = default(DateTime?);
                        }
                        else
                        {
                            // Dates are kept in data time while scanning and shifted by the site
                            // offset only for display.
                            channelSummary.MaxSampleDate = channelSummary.MaxSampleDate?.AddHours(Site.CommonDescriptor.Location.TimeZoneOffset);
                        }

                        channelSummary.MinIntervalDate = channelSummary.MinIntervalDate?.AddHours(Site.CommonDescriptor.Location.TimeZoneOffset);
                        channelSummary.MaxIntervalDate = channelSummary.MaxIntervalDate?.AddHours(Site.CommonDescriptor.Location.TimeZoneOffset);
                    }
                    else //if entryAverage is zero; then clear the mean, extreme and sample values
                    {
                        // Clearing all values, TotalizerTotal and RecoveryRate included, is safe
                        // because both are assigned again just below.
                        channelSummary.Average = default(double?);
                        channelSummary.MinIntervalAverage = default(double?);
                        channelSummary.MinIntervalDate = default(DateTime?);
                        channelSummary.MaxIntervalAverage = default(double?);
                        channelSummary.MaxIntervalDate = default(DateTime?);
                        channelSummary.AverageIntervalSD = default(double?);
                        channelSummary.MaxSample = default(double?);
                        channelSummary.MaxSampleDate = default(DateTime?);
                        channelSummary.AverageIntervalTI = default(double?);
                        channelSummary.TotalizerTotal = default(double?);
                        channelSummary.RecoveryRate = default(double?);
                    }

                    //Totalizer Total
                    if (dataPoints.First().GetType() == typeof(DataPointsSVTotalizer))
                    {
                        channelSummary.TotalizerTotal = entryAverageTotalizer;
                    }

                    if (targetDataPeriodSec > 0)
                    {
                        // For example, 130 counted intervals out of 144 expected gives about
                        // 0.903; values above 1 are capped at 1.
                        channelSummary.RecoveryRate = count / (double)targetDataPeriodSec;
                        if (channelSummary.RecoveryRate > 1.0)
                        {
                            channelSummary.RecoveryRate = 1.0;
                        }
                    }
                    else
                    {
                        // A target of 0, as passed for vanes or when getDataPeriod found no range,
                        // leaves the rate empty.
                        channelSummary.RecoveryRate = default(double?);
                    }

                    channelSummaries.Add(channelSummary);
                }
            }

            return new Tuple<ChannelSummaries, bool>(channelSummaries, sensorHistoryChanged);
        }

        private Tuple<ChannelSummaries, bool> processDataSimpleCollectionOfTuplesExtendToPrevailingDirection(List<DataPoint> dataPoints, int targetDataPeriodSec)
        {
            var channelSummaries = new ChannelSummaries();
            var sensorHistoryChanged = false;
            // A single set of bins is shared by all channels, so the prevailing direction of a
            // later channel also includes the directions of earlier channels.
            var direction = new DirectionBins();

            foreach (var packages in orderDataPointsPerMeasurementUnits(dataPoints))
            {
                var vectorSum = 0.0;
                var vectorSd = 0.0;
                var count = 0;

                var channelSummary = new ChannelSummary();

                SensorHistory sensorHistory = null;
                var sensorHistoryForDataPointsChanged = false;

                foreach (var dataPoint in packages.Value)
                {
                    if (!dataPoint.ScalingErrorOccurred)
                    {
                        var sensorHistoryDir = FindSensorHistory(dataPoint.GetType(), dataPoint, SensorHistories);
                        if (sensorHistoryDir != null)
                        {
                            if (sensorHistoryDir.AppliesTo(dataPoint) && DailyLoggers.ContainsKey(dataPoint.PackageID))
                            {
                                if (sensorHistory == null)
                                {
                                    sensorHistory = sensorHistoryDir;
                                    channelSummary.SensorHistoryStart = sensorHistoryDir.TimeStamp;
                                }

                                if (!ReferenceEquals(sensorHistory, sensorHistoryDir))
                                {
                                    sensorHistoryForDataPointsChanged = true;
                                    sensorHistoryChanged = true;
                                }
                            }
                        }

                        // Direction averages are summed plainly, so 90 and 110 give a mean of 100.
                        count++;
                        vectorSum += dataPoint.ScaledValues.Average;
                        vectorSd += dataPoint.ScaledValues.Sd;
                        direction.AddToBin(dataPoint.ScaledValues.Average);
                    }
                }

                if (sensorHistory != null)
                {
                    channelSummary.ChannelString = sensorHistory.Channel + (sensorHistoryForDataPointsChanged ? "*" : string.Empty);
                    channelSummary.ChannelNumber = sensorHistory.Channel;
                    channelSummary.SensorType = sensorHistory.Description;
                    channelSummary.Height = (sensorHistory.Height == null ? "?" : sensorHistory.Height.Value.ToString("0.#")) + "'(" + App.GetUIString("Meter", false);
                    channelSummary.Units = sensorHistory.UnitsString;
                    // A sum of 0 or less is treated as no data, and the row keeps its labels with
                    // empty values.
                    if (vectorSum > 0.0)
                    {
                        channelSummary.Average = vectorSum / (double)count;
                        channelSummary.AverageIntervalSD = vectorSd / (double)count;
                        // Read after this channel's points were added, so the bins already hold
                        // every earlier channel as well.
                        channelSummary.PrevailingWindDirection = direction.MostFrequentBin();

                        if (targetDataPeriodSec > 0)
                        {
                            channelSummary.RecoveryRate = count / (double)targetDataPeriodSec;
                            if (channelSummary.RecoveryRate > 1.0)
                            {
                                channelSummary.RecoveryRate = 1.0;
                            }
                        }
                        else
                        {
                            channelSummary.RecoveryRate = default(double?);
                        }
                    }
                    else
                    {
                        channelSummary.Average = default(double?);
                        channelSummary.AverageIntervalSD = default(double?);
                        channelSummary.PrevailingWindDirection = string.Empty;
                        channelSummary.RecoveryRate = default(double?);
                    }
                }
                // Added even when no applicable history was found, so such a channel still yields
                // a row with default fields, unlike the method above.
                channelSummaries.Add(channelSummary);
            }

            return new Tuple<ChannelSummaries, bool>(channelSummaries, sensorHistoryChanged);
        }

        // Collect list of data points (values) per channel of their sensor history.
        private SortedList<int, List<DataPoint>> orderDataPointsPerMeasurementUnits(List<DataPoint> dataPoints)
        {
                // Points without a history, or whose history does not apply to them, are dropped;
                // within a channel the points keep their input order.
                var result = new SortedList<int, List<DataPoint>>();
                foreach (var dataPoint in dataPoints)
                {
                    var sh = FindSensorHistory(dataPoint.GetType(), dataPoint, SensorHistories);
                    if (sh != null && sh.AppliesTo(dataPoint))
                    {
                        // Keyed by the history's channel, not the point's own, so points land in
                        // the channel their sensor history names.
                        if (!result.ContainsKey(sh.Channel))
                        {
                            result.Add(sh.Channel, new List<DataPoint>());
                        }
                        result[sh.Channel].Add(dataPoint);
                    }
                }

                return result;
        }
	}
}
