/*
 * Builds a Telerik time-series report for one site by reading measurements for the descriptor's
 * series over a date range, resampling them to the report's averaging interval, and filling the
 * layout's parameters and chart. BuildLayoutAsync stores the descriptor in the shared Descriptor
 * property and then calls LoadDataPointsAsync. That method reads all series in one query and hands
 * each series' points to BuildSeriesPoints, which calls AggregateValue when the report interval
 * differs from the stored one. LoadDataPointsAsync and BuildSeriesPoints both read Descriptor, so
 * it must be set before they run. An omitted start or end date falls back to the data store's
 * first or last package timestamp.
 */
using System;
using System.Threading.Tasks;
using Telerik.Reporting;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.LoggerApp.SymPro;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using System.Collections.Generic;
using System.Linq;
using Belmeto.LoggerApp.Reporting.SymPro.TimeSeries;
using Belmeto.LoggerApp.Reporting.SymPro.TimeSeriesReport;
using Belmeto.LoggerApp.SymPro.Models;

namespace Belmeto.LoggerApp.Reporting.SymPro.TimeSeriesReport
{
    /// <summary>
    /// Site and Descriptor are assigned here but not declared in this class; every method below
    /// reads Site for its data store or descriptors.
    /// </summary>
    internal sealed class TimeSeriesReport : BaseReport
    {
        public TimeSeriesReport(Belmeto.LoggerApp.SymPro.Interfaces.ISymPROSite site)
            : base()
        {
            Site = site;
        }

        public async Task<TimeSeriesReportLayout> BuildLayoutAsync(ReportDescriptor descriptor, DateTime? startDate = null, DateTime? endDate = null)
        {
            Descriptor = descriptor;
            // First() throws if the descriptor has no series, and only the first series' units are
            // shown for the whole report.
            string unitString = Descriptor.DataSeries.First().Units;
            IList<SeriesDataPoint> reportData = await LoadDataPointsAsync(startDate, endDate);

            DateTime? firstPackageTimestamp = null;
            DateTime? lastPackageTimestamp = null;
            // Package timestamps are read only when a bound is missing; otherwise they stay null
            // and FormatDate gets the explicit dates.
            if(Site.HasDataStore())
            {
                if(!startDate.HasValue ||
                    !endDate.HasValue)
                {
                    firstPackageTimestamp = Site.DataStore.FirstPackageTimestamp;
                    lastPackageTimestamp = Site.DataStore.LastPackageTimestamp;
                }
            }

            string startString = FormatDate(startDate, firstPackageTimestamp);
            string endString = FormatDate(endDate, lastPackageTimestamp);
            TimeSeriesReportLayout report = new TimeSeriesReportLayout();

            report.ReportParameters["ReportName"].Value = Descriptor.ReportName;
            string unit = NormalizeUnits(unitString);
            report.ReportParameters["Units"].Value = unit;
            report.ReportParameters["TimestampStart"].Value = startString;
            report.ReportParameters["TimestampEnd"].Value = endString;
            report.ReportParameters["Project"].Value = Site.CommonDescriptor.Identification.ProjectDescription;
            report.ReportParameters["Description"].Value = Site.CommonDescriptor.Location.Description;
            report.ReportParameters["Elevation"].Value = Site.CommonDescriptor.Location.Elevation + "m (" + App.GetUIString("Belmeto.EarthFrame.MSLAbbreviation", false);
            report.ReportParameters["InstrumentConfigurationDescription"].Value = Site.CommonDescriptor.Identification.PrintableSiteDescription;

            Telerik.Reporting.ObjectDataSource objectDataSource = new Telerik.Reporting.ObjectDataSource
            {
                DataSource = reportData
            };

            // Find with true also searches nested items; the as cast yields null if the first
            // match is not a Graph, and the check below handles that.
            Telerik.Reporting.Graph chart = report.Items.Find("graphReport", true)[0] as Telerik.Reporting.Graph;

            // With no points or no graph, the layout is returned with its parameters filled but
            // the chart left without a data source.
            if (reportData.Any() &&
                (chart != null))
            {
                Telerik.Reporting.GraphAxis x = (chart.CoordinateSystems.First() as CartesianCoordinateSystem).XAxis;
                // Sorting only serves to find the earliest and latest points; the unsorted
                // reportData is what gets bound.
                SeriesDataPoint[] list = reportData.OrderBy(m => m.Date).ToArray();

                DateTime firstTimestamp = list.First().Date;

                // The span is in fractional days. For example, points from 1 March 06:00 to 11
                // March 18:00 give 10.5 days and pick the under-14 tier: hourly labels and major
                // ticks, 12-minute minor ticks, and an axis starting at midnight on 1 March.
                double dateRange = TimeSpan.FromTicks(list.Last().Date.Ticks - firstTimestamp.Ticks).TotalDays;
                // Each tier sets the axis Minimum. Spans under 60 days start at midnight of the
                // first point's day; longer spans start at midnight on the first of that month.
                if (dateRange < 2)
                {
                    // Every 1 Hour
                    firstTimestamp = new DateTime(firstTimestamp.Year, firstTimestamp.Month, firstTimestamp.Day, 0, 0, 0);

                    ((Telerik.Reporting.DateTimeScale)x.Scale).Minimum = firstTimestamp;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).LabelUnit = DateTimeScaleUnits.Hours;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).LabelStep = 1;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).MajorUnit = DateTimeScaleUnits.Hours;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).MajorStep = 1;

                    ((Telerik.Reporting.DateTimeScale)x.Scale).MinorUnit = DateTimeScaleUnits.Minutes;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).MinorStep = 1;
                }
                else if (dateRange < 14)
                {
                    //2 weeks
                    firstTimestamp = new DateTime(firstTimestamp.Year, firstTimestamp.Month, firstTimestamp.Day, 0, 0, 0);

                    ((Telerik.Reporting.DateTimeScale)x.Scale).Minimum = firstTimestamp;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).LabelUnit = DateTimeScaleUnits.Hours;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).LabelStep = 1;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).MajorUnit = DateTimeScaleUnits.Hours;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).MajorStep = 1;

                    ((Telerik.Reporting.DateTimeScale)x.Scale).MinorUnit = DateTimeScaleUnits.Minutes;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).MinorStep = 12;
                }
                else if (dateRange < 60)
                {
                    //2 months
                    firstTimestamp = new DateTime(firstTimestamp.Year, firstTimestamp.Month, firstTimestamp.Day, 0, 0, 0);

                    ((Telerik.Reporting.DateTimeScale)x.Scale).Minimum = firstTimestamp;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).LabelUnit = DateTimeScaleUnits.Hours;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).LabelStep = 7;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).MajorUnit = DateTimeScaleUnits.Hours;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).MajorStep = 7;

                    ((Telerik.Reporting.DateTimeScale)x.Scale).MinorUnit = DateTimeScaleUnits.Hours;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).MinorStep = 1;

                }
                else if (dateRange < 360)
                {
                    //Few Months
                    firstTimestamp = new DateTime(firstTimestamp.Year, firstTimestamp.Month, 1, 0, 0, 0);
                    ((Telerik.Reporting.DateTimeScale)x.Scale).Minimum = firstTimestamp;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).LabelUnit = DateTimeScaleUnits.Days;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).LabelStep = 1;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).MajorUnit = DateTimeScaleUnits.Days;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).MajorStep = 1;

                    ((Telerik.Reporting.DateTimeScale)x.Scale).MinorUnit = DateTimeScaleUnits.Hours;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).MinorStep = 7;
                }
                else if (dateRange < 1080)
                {
                    // This is the 360 to 1080 day tier: labels and major ticks every 3 days, with
                    // daily minor ticks.
                    firstTimestamp = new DateTime(firstTimestamp.Year, firstTimestamp.Month, 1, 0, 0, 0);

                    ((Telerik.Reporting.DateTimeScale)x.Scale).Minimum = firstTimestamp;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).LabelUnit = DateTimeScaleUnits.Days;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).LabelStep = 3;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).MajorUnit = DateTimeScaleUnits.Days;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).MajorStep = 3;

                    ((Telerik.Reporting.DateTimeScale)x.Scale).MinorUnit = DateTimeScaleUnits.Days;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).MinorStep = 1;
                }
                else
                {
                    //several years
                    firstTimestamp = new DateTime(firstTimestamp.Year, firstTimestamp.Month, 1, 0, 0, 0);
                    ((Telerik.Reporting.DateTimeScale)x.Scale).Minimum = firstTimestamp;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).LabelUnit = DateTimeScaleUnits.Weeks;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).LabelStep = 1;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).MajorUnit = DateTimeScaleUnits.Weeks;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).MajorStep = 1;

                    ((Telerik.Reporting.DateTimeScale)x.Scale).MinorUnit = DateTimeScaleUnits.Days;
                    ((Telerik.Reporting.DateTimeScale)x.Scale).MinorStep = 3;

                }

                // The chart is bound only after its scale has been set for the chosen tier.
                chart.DataSource = objectDataSource;
            }

            return report;
        }

        /// <summary>
        /// Null, empty or whitespace input gives an empty string. A unit containing % gets one more
        /// % appended at the end, so "%" becomes "%%" and "%RH" becomes "%RH%".
        /// </summary>
        internal string NormalizeUnits(string unitString)
        {
            string unit = String.Empty;
            if (!String.IsNullOrWhiteSpace(unitString))
            {
                unit = unitString;
                if (unit.Contains("%"))
                {
                    unit += "%";
                }
            }
            return unit;
        }

        /// <summary>
        /// Runs the query and resampling on the thread pool and returns the points of all series
        /// concatenated in descriptor order. It reads Descriptor, which BuildLayoutAsync sets
        /// before calling it.
        /// </summary>
        public async Task<IList<SeriesDataPoint>> LoadDataPointsAsync(DateTime? startDate = null, DateTime? endDate = null)
        {
            List<SeriesDataPoint> measurements;
            List<SeriesDataPoint> resultList = new List<SeriesDataPoint>();
            await Task.Run(() =>
            {
                DateTime? firstPackageTimestamp = null;
                DateTime? lastPackageTimestamp = null;
                if (Site.HasDataStore())
                {
                    if (!startDate.HasValue ||
                        !endDate.HasValue)
                    {
                        firstPackageTimestamp = Site.DataStore.FirstPackageTimestamp;
                        lastPackageTimestamp = Site.DataStore.LastPackageTimestamp;
                    }
                }
                // If a bound is omitted and the site has no data store, the timestamp stays null
                // and Value throws InvalidOperationException.
                DateTime startTime = startDate.HasValue ? startDate.Value : firstPackageTimestamp.Value;
                DateTime endTime = endDate.HasValue ? endDate.Value : lastPackageTimestamp.Value;

                // The whole range for every series is read in one query; each point's DataType is
                // the index of its series, by which the list is split per series here.
                measurements = DataStore.GetDataPointSeriesData(Site.DataStore, Descriptor.DataSeries, startTime, endTime);
                // A lookup returns an empty sequence for a missing key, so a series with no stored
                // points gives an empty list rather than an exception.
                var pointsBySeries = measurements.ToLookup(m => m.DataType);
                int dataType = 0;
                // seriesIndex advances for every series, including those that add no points, so
                // the lookup keys stay aligned with positions in DataSeries.
                int seriesIndex = 0;
                foreach (DataSeriesDescriptor eachSeries in Descriptor.DataSeries)
                {
                    // dataType is passed by ref, so group numbers keep increasing across all
                    // series and stay unique among them. Each series gets only its own points; a
                    // series without points adds none.
                    List<SeriesDataPoint> seriesPoints = pointsBySeries[seriesIndex++].ToList();
                    if (seriesPoints.Any())
                        resultList.AddRange(BuildSeriesPoints(eachSeries.SensorType, eachSeries.DataType, seriesPoints, eachSeries.DisplayName, eachSeries.ColorGroup, ref dataType));
                }
            });

            // resultList is filled inside the lambda, and awaiting the task means it is complete
            // before it is returned.
            return resultList;
        }

        /// <summary>
        /// Builds a "#CH:&lt;channel&gt; - ..." label from the sensor history that
        /// FindSensorHistory finds for the item's runtime type. Most types append the trimmed
        /// height and direction strings and the localized name of dataType. Logger uses the sensor
        /// description with spaces turned into underscores, and any unlisted type uses the enum
        /// name; both of these pass false instead of true to GetUIString.
        /// </summary>
        private string GetChannelSeriesDescription(DataPoint item, SVDataType channelType, ChannelDataType dataType)
        {
            string description = string.Empty;
            SensorHistory sensor = FindSensorHistory(item.GetType(), item, SensorHistories);

            switch (channelType)
            {
                case SVDataType.Temperature:
                    description = $"#CH:{sensor.Channel} - {sensor.HeightString.Trim()} {sensor.DirectionString.Trim()} {App.GetUIString(EnumExtensions.GetResourceKeyID(dataType), true)}";
                    break;
                case SVDataType.Humidity:
                case SVDataType.SonicVertWind:
                case SVDataType.SonicWindDirection:
                    description = $"#CH:{sensor.Channel} - {sensor.HeightString.Trim()} {sensor.DirectionString.Trim()} {App.GetUIString(EnumExtensions.GetResourceKeyID(dataType), true)}";
                    break;
                case SVDataType.VaneWithNoOffset:
                    // Wind direction uses the fixed degree abbreviation instead of a localized
                    // data-type label.
                    description = $"#CH:{sensor.Channel} - {sensor.HeightString.Trim()} {sensor.DirectionString.Trim()} {Constants.DEGREE_ABBREV}";
                    break;
                case SVDataType.Pressure:
                case SVDataType.Precipitation:
                    description = $"#CH:{sensor.Channel} - {sensor.HeightString.Trim()} {sensor.DirectionString.Trim()} {App.GetUIString(EnumExtensions.GetResourceKeyID(dataType), true)}";
                    break;
                case SVDataType.ExternalVoltage:
                    description = $"#CH:{sensor.Channel} - {sensor.HeightString.Trim()} {sensor.DirectionString.Trim()} {App.GetUIString(EnumExtensions.GetResourceKeyID(dataType), true)}";
                    break;
                case SVDataType.ExternalCurrent:
                    description = $"#CH:{sensor.Channel} - {sensor.HeightString.Trim()} {sensor.DirectionString.Trim()} {App.GetUIString(EnumExtensions.GetResourceKeyID(dataType), true)}";
                    break;
                case SVDataType.Logger:
                    description = $"#CH:{sensor.Channel} - {sensor.Description.Replace(' ', '_')} {App.GetUIString(EnumExtensions.GetResourceKeyID(dataType), false)}";
                    break;
                default:
                    description = $"#CH:{sensor.Channel} - {channelType.ToString().Replace(' ', '_')} {App.GetUIString(EnumExtensions.GetResourceKeyID(dataType), false)}";
                    break;
            }
            return description;
        }

        /// <summary>
        /// The measurements list must be non-empty because Min and Max throw on an empty sequence;
        /// the caller checks Any first. It returns resampled points tagged with the legend and
        /// color group, and ShowLegend is true only for points before the first gap.
        /// </summary>
        internal List<SeriesDataPoint> BuildSeriesPoints(SVDataType eachSeriesType, ChannelDataType channelDataType, List<SeriesDataPoint> measurements,
            string legend, int colorGroup, ref int dataType)
        {
            DateTime startTime = measurements.Min(b => b.Date);
            DateTime endTime = measurements.Max(b => b.Date);

            // This stays 0 when the store has no daily channels in the range. The (int) casts
            // below treat AveragingInterval values as seconds.
            AveragingInterval collectionAverageInterval = ((AveragingInterval)0);
            IEnumerable<DailySVAnalogChannel> svCollectionData = Site.DataStore.GetDailyAnalogChannels(startTime, endTime);

            if (svCollectionData != null && svCollectionData.Any())
            {
                // Only the first daily record's period is used for the whole range.
                collectionAverageInterval = (AveragingInterval)svCollectionData.FirstOrDefault().DataPointPeriodSec;
            }
            List<SeriesDataPoint> results = new List<SeriesDataPoint>();
            bool nullValues = false;
            bool isFirst = true;

            // When the intervals match, stored values are copied at exact timestamps; otherwise
            // they are bucketed and aggregated.
            if (Descriptor.AveragingInterval == collectionAverageInterval)
            {
                // The walk starts at the series' earliest measurement, and the step is the stored
                // period in seconds. If that period is 0, the loop never advances.
                for (DateTime stamp = startTime; stamp <= endTime; stamp = stamp.AddSeconds((int)collectionAverageInterval))
                {
                    // Exact equality means a point matches only if its time is startTime plus a
                    // whole number of periods; a point off that grid is skipped and its step
                    // counts as a gap.
                    if (measurements.Any(d => d.Date == stamp))
                    {
                        nullValues = false;
                        SeriesDataPoint value = measurements.First(d => d.Date == stamp);
                        results.Add(
                            new SeriesDataPoint
                            {
                                DataType = dataType,
                                Date = stamp,
                                Value = value.Value,
                                Legend = legend,
                                ShowLegend = isFirst,
                                ColorGroup = colorGroup
                            });
                    }
                    else
                    {
                        // nullValues makes a run of missing steps raise dataType only once. With a
                        // 600 s period and points at 00:00, 00:10 and 00:40, the 00:20 step raises
                        // dataType from 0 to 1, 00:30 leaves it unchanged, and 00:40 gets group 1
                        // with ShowLegend false.
                        if (!nullValues)
                        {
                            dataType++;
                            isFirst = false;
                            nullValues = true;
                        }
                    }
                }
            }
            else
            {
                // Buckets are half-open, [stamp, stamp + interval), and start at the earliest
                // measurement, not on a clock boundary. With 3600 s and a first point at 00:15,
                // the buckets are 00:15–01:15, 01:15–02:15 and so on. A zero report interval would
                // not advance this loop either.
                for (DateTime stamp = startTime; stamp <= endTime; stamp = stamp.AddSeconds((int)Descriptor.AveragingInterval))
                {
                    List<SeriesDataPoint> valuesInRange = measurements.Where(d => d.Date >= stamp && d.Date < stamp.AddSeconds((int)Descriptor.AveragingInterval)).ToList();
                    if (valuesInRange.Any())
                    {
                        nullValues = false;
                        // The bucket is non-empty here, which AggregateValue needs for Average,
                        // Min and Max.
                        double value = AggregateValue(eachSeriesType, channelDataType, valuesInRange);
                        results.Add(
                            new SeriesDataPoint
                            {
                                DataType = dataType,
                                Date = stamp,
                                Value = value,
                                Legend = legend,
                                ShowLegend = isFirst,
                                ColorGroup = colorGroup
                            });
                    }
                    else
                    {
                        if (!nullValues)
                        {
                            dataType++;
                            isFirst = false;
                            nullValues = true;
                        }
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Reduces one bucket to a single value according to the channel data type. Types the
        /// switch does not list return 0.
        /// </summary>
        internal double AggregateValue(SVDataType eachSeriesType, ChannelDataType channelDataType, List<SeriesDataPoint> measurements)
        {
            double measuredValue = 0;

            // Only the average of sonic wind direction is circular; its Min and Max fall through
            // to the plain numeric cases below.
            if (eachSeriesType == SVDataType.SonicWindDirection &&
                        channelDataType == ChannelDataType.Average)
            {
                //
                // Special Case the sonic WD
                //
                //The average, minimum, and maximum rules are still valid. 
                //The average must be a mean (vector average = circular average. 
                //You can’t average 358 and 02 and get 180 should be 0) of the two inputs

                double sinSum = 0;
                double cosSum = 0;
                //
                // Convert WD from Polar Coordinates to Cosine and Sin Vector for addition
                //
                int valueCount = measurements.Count();

                foreach (SeriesDataPoint d in measurements)
                {
                    // Each value is converted from degrees to radians, and its unit vector
                    // components are summed.
                    sinSum += Math.Sin((d.Value * Math.PI) / 180);
                    cosSum += Math.Cos((d.Value * Math.PI) / 180);
                }

                // Dividing both sums by the same count leaves the Atan2 angle unchanged. An empty
                // list would give 0/0, so both values become NaN and so does the result.
                sinSum = sinSum / valueCount;
                cosSum = cosSum / valueCount;

                //
                // Recover the Mean WD (it could be relocated to 0 - 360° on the compass)
                //
                measuredValue = Math.Atan2(sinSum, cosSum) * 180 / Math.PI;
                // Atan2 returns values from -180 to 180, and negatives are shifted into 0–360. For
                // example, 358 and 2 average to 0, 350 and 20 give 5, and 340 and 350 give -15,
                // which becomes 345.
                measuredValue = (measuredValue < 0 ? 360 + measuredValue : measuredValue);
            }
            else
            {
                switch (channelDataType)
                {
                    case ChannelDataType.Average:
                        measuredValue = measurements.Average(m => m.Value);
                        break;
                    case ChannelDataType.Max:
                        measuredValue = measurements.Max(m => m.Value);
                        break;
                    case ChannelDataType.Min:
                        measuredValue = measurements.Min(m => m.Value);
                        break;
                    // RMS is the square root of the mean of squares; for example, 3 and 4 give
                    // sqrt((9 + 16) / 2), about 3.54.
                    case ChannelDataType.RMS:
                        double sum = 0;
                        foreach (SeriesDataPoint d in measurements)
                        {
                            sum += d.Value * d.Value;
                        }
                        measuredValue = Math.Sqrt(sum / measurements.Count);
                        break;
                    default:
                        break;
                }
            }

            return measuredValue;
        }
    }
}
