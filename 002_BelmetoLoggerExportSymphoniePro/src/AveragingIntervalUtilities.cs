/*
 * Helpers for exporting sensor data at a coarser interval than it was logged at. They check that
 * the logged periods fit the requested interval, align the first output timestamp, drop channel
 * collisions after remapping, and fold a group of points of one sensor type into a single point.
 * Each fold scans the list for its own point type and accumulates statistics. When at least one
 * point matches, the fold writes the result into the last matching point, so that input object is
 * changed and returned. The timestamp is the earliest in the whole list, matching or not.
 */
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using static Belmeto.SymProCommon.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belmeto.Logger.Export.SymphoniePro
{
    public class AveragingIntervalUtilities
    {
        /// <summary>
        /// Raw data needs no averaging and passes. Otherwise all periods must be equal, no longer
        /// than the requested interval, and divide it exactly. With an interval value of 3600,
        /// [600, 600] passes, [60, 600] fails as mixed, and [700] fails since 3600 % 700 = 100.
        /// </summary>
        public static bool IsAveragingIntervalCompatibleForPeriods(SVReportingPeriod reportingPeriod, List<int> periods)
        {
            if (reportingPeriod == SVReportingPeriod.RawData)
            {
                return true;
            }
            // sort periods so lowest period is first in list
            periods.Sort();

            var bNotMixedPeriods = periods.Distinct().Count() == 1;

            // First() is the lowest period only because of the Sort above, which reorders the
            // caller's list in place; an empty list makes First() throw.
            var bLowestPeriodIsLessThanRequestedPeriod = periods.First() <= (int)reportingPeriod;

            // A lowest period of zero throws DivideByZeroException here.
            var bIsEvenlyDivisible = (int)reportingPeriod % periods.First() == 0;

            return bNotMixedPeriods && bLowestPeriodIsLessThanRequestedPeriod && bIsEvenlyDivisible;
        }

        /// <summary>
        /// True if any history under any key exports under a channel other than its own; the loop
        /// stops at the first key whose histories contain such a remap.
        /// </summary>
        public static bool AnyHistoryHasMapping(
            SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> sortedHistories)
        {
            var boolResult = false;
            foreach (var historyPair in sortedHistories)
            {
                boolResult = historyPair.Value.Any(h => h.Value.Channel != h.Value.ExportChannel);
                if (boolResult)
                {
                    break;
                }
            }

            return boolResult;
        }

        public static List<DataPoint> RemoveConflictingMergedDataPoints(List<DataPoint> dataPoints)
        {
            // For every point whose Channel differs from its ExportChannel, an unmapped point
            // already on that target channel with the same timestamp is marked for removal, so the
            // remapped point wins. For example, channel 5 exported as 3 at 10:00 removes the
            // native channel 3 point at 10:00.
            var datapointsToRemove = new List<DataPoint>();
            // Remove channel collisions in the result set,
            // since the timestamps returned get Truncate
            foreach (var mappedDataPoint in dataPoints
                .OfType<SVChannelDataPoint>()
                .Where(p => p.Channel != p.ExportChannel)
                .ToList())
            {
                var mergedPoints =
                    dataPoints
                        .OfType<SVChannelDataPoint>()
                        .Where(p => p.ExportChannel == p.Channel
                                    && p.Channel == mappedDataPoint.ExportChannel
                                    && p.TimeStamp == mappedDataPoint.TimeStamp)
                        .ToList();

                if (mergedPoints.Any())
                {
                    datapointsToRemove.AddRange(mergedPoints);
                }
            }

            // Returns a new list in the original order; points that are not SVChannelDataPoint are
            // not examined and stay in.
            return dataPoints
                .Where(c => !datapointsToRemove.Contains(c)).ToList();
        }

        /// <summary>
        /// Treats the enum value as seconds and moves the timestamp back to the start of its
        /// interval within the hour. A value of 600 gives 10 minutes, so 10:37:25 becomes 10:30:25;
        /// seconds are left as they are. Values under 60 give 0 minutes, which makes the modulo
        /// throw.
        /// </summary>
        public static DateTime GetStartingTime(SVReportingPeriod requestedExportInterval, DateTime firstDatapoint)
        {
            var requestedExportIntervalMinute = (int)requestedExportInterval / 60;
            var mod = firstDatapoint.Minute % requestedExportIntervalMinute;
            return firstDatapoint.AddMinutes(mod * -1);
        }

        /// <summary>
        /// Totalizer counts are added, not averaged: totals 2, 3 and 5 give 10, and only Total is
        /// kept on the result. With no totalizer in the list, a new point with Total 0 is returned.
        /// An empty list throws when taking the first timestamp.
        /// </summary>
        public static DataPoint SumDataPoints(List<DataPoint> list)
        {
            double sum = 0;
            var dataPoint = new DataPointsSVTotalizer();
            foreach (var dp in list)
            {
                if (dp is DataPointsSVTotalizer type)
                {
                    dataPoint = type;
                    sum += dataPoint.ScaledValues.Total;
                }
            }

            dataPoint.ScaledValues = new DataPoint.ScaledStatisticalValues { Total = sum };
            dataPoint.TimeStamp = list.OrderBy(x => x.TimeStamp).First().TimeStamp;

            return dataPoint;
        }

        /// <summary>
        /// Plain mean of each simple point's Average; if no simple point is found, the new point's
        /// ScaledValues are left as created.
        /// </summary>
        public static DataPoint AverageSimple(List<DataPoint> list)
        {
            var i = 0;
            double average = 0;
            var dataPoint = new DataPointsSVSimple();
            foreach (var dp in list)
            {
                if (dp is DataPointsSVSimple type)
                {
                    dataPoint = type;
                    average += dataPoint.ScaledValues.Average;
                    i++;
                }
            }

            if (i > 0)
            {
                dataPoint.ScaledValues = new DataPoint.ScaledStatisticalValues { Average = average / i };
            }

            dataPoint.TimeStamp = list.OrderBy(x => x.TimeStamp).First().TimeStamp;

            return dataPoint;
        }

        /// <summary>
        /// Means the averages, keeps the lowest Minimum and highest Maximum, and combines standard
        /// deviations as a root mean square: SDs 3 and 4 give sqrt((9 + 16) / 2) ≈ 3.54.
        /// </summary>
        public static DataPoint AverageAnalog(List<DataPoint> list)
        {
            var i = 0;
            double average = 0;
            double sdSquared = 0;
            var maximum = double.MinValue;
            var minimum = double.MaxValue;
            var dataPoint = new DataPointsSVGeneric();
            foreach (var dp in list)
            {
                if (dp is DataPointsSVGeneric generic)
                {
                    dataPoint = generic;
                    average += dataPoint.ScaledValues.Average;
                    sdSquared += Math.Pow(dataPoint.ScaledValues.Sd, 2);
                    maximum = Math.Max(dataPoint.ScaledValues.Maximum, maximum);
                    minimum = Math.Min(dataPoint.ScaledValues.Minimum, minimum);
                    i++;
                }
            }

            if (i > 0)
            {
                dataPoint.ScaledValues = new DataPoint.ScaledStatisticalValues
                {
                    Average = average / i,
                    Sd = Math.Sqrt(sdSquared / i),
                    Minimum = minimum,
                    Maximum = maximum
                };
            }

            dataPoint.TimeStamp = list.OrderBy(x => x.TimeStamp).First().TimeStamp;

            return dataPoint;
        }

        /// <summary>
        /// Directions are summed as unit vectors so the wrap at north works: 350° and 10° give 0°,
        /// not the arithmetic 180°. Unlike the other folds, the timestamp is only set when a vane
        /// is found, so an empty list does not throw.
        /// </summary>
        public static DataPoint AverageVane(List<DataPoint> list)
        {
            var i = 0;
            double avgSine = 0;
            double avgCosine = 0;
            double gustSine = 0;
            double gustCosine = 0;
            double sdSquared = 0;
            var dataPoint = new DataPointsSVVane();
            foreach (var dp in list)
            {
                if (dp is DataPointsSVVane vane)
                {
                    dataPoint = vane;
                    avgSine += Math.Sin(dataPoint.ScaledValues.Average * Math.PI / 180);
                    avgCosine += Math.Cos(dataPoint.ScaledValues.Average * Math.PI / 180);
                    gustSine += Math.Sin(dataPoint.ScaledValues.GustDirection * Math.PI / 180);
                    gustCosine += Math.Cos(dataPoint.ScaledValues.GustDirection * Math.PI / 180);
                    sdSquared += dataPoint.ScaledValues.Sd * dataPoint.ScaledValues.Sd;
                    i++;
                }
            }

            if (i > 0)
            {
                YamartinoAverage(avgSine, avgCosine, gustSine, gustCosine, sdSquared, i, dataPoint);

                dataPoint.TimeStamp = list.OrderBy(x => x.TimeStamp).First().TimeStamp;
            }

            return dataPoint;
        }

        /// <summary>
        /// Divides the sums by the count and turns each mean vector back into degrees with Atan2.
        /// Negative angles are shifted by 360, so −90° becomes 270°. The SD is the root mean square
        /// of the input SDs, and ScaledValues is replaced with only Average, Sd and GustDirection.
        /// </summary>
        private static void YamartinoAverage(double totalSine, double totalCosine, double totalGustSine,
            double totalGustCosine, double totalSdSquared, int count, DataPointsSVVane vane)
        {
            totalSine /= count;
            totalCosine /= count;
            totalGustSine /= count;
            totalGustCosine /= count;
            var sd = Math.Sqrt(totalSdSquared / count);
            var dir = Math.Atan2(totalSine, totalCosine) * 180 / Math.PI;
            dir = dir < 0 ? 360 + dir : dir;

            var gustDir = Math.Atan2(totalGustSine, totalGustCosine) * 180 / Math.PI;
            gustDir = gustDir < 0 ? 360 + gustDir : gustDir;

            vane.ScaledValues = new DataPoint.ScaledStatisticalValues { Average = dir, Sd = sd, GustDirection = gustDir };
        }

        /// <summary>
        /// Same combination as the analog fold, plus the highest Gust across the points.
        /// </summary>
        public static DataPoint AverageAnemometer(List<DataPoint> list)
        {
            var i = 0;
            double average = 0;
            double sdSquared = 0;
            var maximum = double.MinValue;
            var minimum = double.MaxValue;
            var gust = double.MinValue;
            var dataPoint = new DataPointsSVAnemometer();
            foreach (var dp in list)
            {
                if (dp is DataPointsSVAnemometer anemometer)
                {
                    dataPoint = anemometer;
                    average += dataPoint.ScaledValues.Average;
                    sdSquared += Math.Pow(dataPoint.ScaledValues.Sd, 2);
                    maximum = Math.Max(dataPoint.ScaledValues.Maximum, maximum);
                    minimum = Math.Min(dataPoint.ScaledValues.Minimum, minimum);
                    gust = Math.Max(dataPoint.ScaledValues.Gust, gust);
                    i++;
                }
            }

            if (i > 0)
            {
                dataPoint.ScaledValues = new DataPoint.ScaledStatisticalValues
                {
                    Average = average / i,
                    Sd = Math.Sqrt(sdSquared / i),
                    Minimum = minimum,
                    Maximum = maximum,
                    Gust = gust
                };
            }

            dataPoint.TimeStamp = list.OrderBy(x => x.TimeStamp).First().TimeStamp;

            return dataPoint;
        }
    }
}
