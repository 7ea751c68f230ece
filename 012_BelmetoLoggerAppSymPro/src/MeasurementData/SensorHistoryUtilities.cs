/*
 * Builds per-channel sensor histories for a site, keyed by channel and then sorted by timestamp,
 * and trims them so each channel starts at a cut-off date. GetSortedHistories reads the site's
 * data store and can regroup entries by export channel. It then passes the result to
 * FilterSensorHistorybyDate, with the commission date shifted by the site's time-zone offset. The
 * filter has two identical overloads, one for repository history entries and one for timeline
 * models. ScaleFromFile turns channel descriptions into data points and hands them, with the
 * histories and daily loggers, to the scaling strategy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models.Timeline;
using static Belmeto.SymProCommon.Enums;
using SensorHistory = Belmeto.LoggerApp.SymPro.Models.Timeline.SensorHistory;
using DataPoint = Belmeto.Logger.Repository.SymphoniePro.DataPoint;

namespace Belmeto.LoggerApp.SymPro.MeasurementData
{
    public static class SensorHistoryUtilities
    {
        /// <summary>
        /// For each channel, drops the history entries before filterDate except the latest one,
        /// which is cloned and re-keyed to filterDate so the configuration in force at that moment
        /// still applies. Example: keys Jan 1, Mar 1 and Jun 1 with filterDate Apr 1 give Apr 1
        /// (the cloned Mar 1 entry) and Jun 1. With filterDate Mar 1, Jan 1 is dropped and Mar 1
        /// and Jun 1 are kept.
        /// </summary>
        public static SortedDictionary<int, SortedDictionary<DateTime, Logger.Repository.SymphoniePro.Types.SensorHistory>> FilterSensorHistorybyDate(
            SortedDictionary<int, SortedDictionary<DateTime, Logger.Repository.SymphoniePro.Types.SensorHistory>> sensorHistories, DateTime filterDate)
        {
            SortedDictionary<int, SortedDictionary<DateTime, Logger.Repository.SymphoniePro.Types.SensorHistory>> overrides = new SortedDictionary<int, SortedDictionary<DateTime, Logger.Repository.SymphoniePro.Types.SensorHistory>>();

            foreach (var kv in sensorHistories)
            {
                var histories = kv.Value;
                // Because the keys are sorted, this collects the prefix of entries before
                // filterDate, stopping at the first key equal to it or for which IsEqualOrAfter
                // holds.
                var beforeFilter = histories.TakeWhile(kv2 => !kv2.Key.Equals(filterDate) && !kv2.Key.IsEqualOrAfter(filterDate)).ToList();

                if (beforeFilter.Any())
                {
                    SortedDictionary<DateTime, Logger.Repository.SymphoniePro.Types.SensorHistory> newHistory = new SortedDictionary<DateTime, Logger.Repository.SymphoniePro.Types.SensorHistory>();
                    var lastBeforeFilter = beforeFilter.Last();
                    // Starts at the last entry before filterDate, so every earlier entry is left
                    // out of the new history.
                    List<KeyValuePair<DateTime, Logger.Repository.SymphoniePro.Types.SensorHistory>> toUpdate = histories.SkipWhile(kv2 => kv2.Key != lastBeforeFilter.Key).ToList();

                    foreach (var toSet in toUpdate)
                    {
                        // An entry already at filterDate takes precedence over the re-keyed one.
                        if (toSet.Key == lastBeforeFilter.Key && histories.ContainsKey(filterDate))
                            continue;

                        // Clones before changing TimeStamp, so the caller's entries are not
                        // modified.
                        var sh = toSet.Value.Clone();
                        if (toSet.Key == lastBeforeFilter.Key)
                            sh.TimeStamp = filterDate;

                        // An entry already at filterDate was kept instead of the re-keyed one, so
                        // keys do not collide.
                        newHistory.Add(toSet.Key == lastBeforeFilter.Key ? filterDate : toSet.Key, sh);
                    }

                    overrides.Add(kv.Key, newHistory);
                }
                else
                {
                    // No entry precedes filterDate, so the channel's existing dictionary instance
                    // is reused, not copied.
                    overrides.Add(kv.Key, kv.Value);
                }
            }

            return overrides;
        }

        /// <summary>
        /// Same algorithm as the overload above, for timeline SensorHistory models.
        /// </summary>
        public static SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> FilterSensorHistorybyDate(
            SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> sensorHistories, DateTime filterDate)
        {
            SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> overrides = new SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>>();

            foreach (var kv in sensorHistories)
            {
                var histories = kv.Value;
                var beforeFilter = histories.TakeWhile(kv2 => !kv2.Key.Equals(filterDate) && !kv2.Key.IsEqualOrAfter(filterDate)).ToList();

                if (beforeFilter.Any())
                {
                    SortedDictionary<DateTime, SensorHistory> newHistory = new SortedDictionary<DateTime, SensorHistory>();
                    var lastBeforeFilter = beforeFilter.Last();
                    List<KeyValuePair<DateTime, SensorHistory>> toUpdate = histories.SkipWhile(kv2 => kv2.Key != lastBeforeFilter.Key).ToList();

                    foreach (var toSet in toUpdate)
                    {
                        if (toSet.Key == lastBeforeFilter.Key && histories.ContainsKey(filterDate))
                            continue;
                        var sh = toSet.Value.Clone();
                        if (toSet.Key == lastBeforeFilter.Key)
                            sh.TimeStamp = filterDate;

                        newHistory.Add(toSet.Key == lastBeforeFilter.Key ? filterDate : toSet.Key, sh);
                    }

                    overrides.Add(kv.Key, newHistory);
                }
                else
                {
                    overrides.Add(kv.Key, kv.Value);
                }
            }

            return overrides;
        }

        /// <summary>
        /// Returns an empty map for a null site. Grouping uses ExportChannel when useExportChannel
        /// is set, otherwise Channel. The commission date, when present, then trims each channel
        /// through FilterSensorHistorybyDate.
        /// </summary>
        public static SortedDictionary<int, SortedDictionary<DateTime, Logger.Repository.SymphoniePro.Types.SensorHistory>> GetSortedHistories(ISymPROSite site, bool useExportChannel = false)
        {
            SortedDictionary<int, SortedDictionary<DateTime, Logger.Repository.SymphoniePro.Types.SensorHistory>> sensors = new SortedDictionary<int, SortedDictionary<DateTime, Logger.Repository.SymphoniePro.Types.SensorHistory>>();

            if (site == null)
                return sensors;

            var histories = site.DataStore.GetSensorHistory();

            if (useExportChannel)
            {
                var forExportChannel = new List<Logger.Repository.SymphoniePro.Types.SensorHistory>();
                foreach (var group in (histories.Where(sh => sh.ExportChannel != sh.Channel)).ToList())
                {
                    // Collects the unmapped entries of the channel that this entry is mapped onto,
                    // at the same timestamp.
                    var otherStatuses = histories.Where(sh => sh.ExportChannel == sh.Channel && sh.Channel == group.ExportChannel && sh.TimeStamp.Equals(group.TimeStamp)).ToList();

                    if(otherStatuses.Any())
                        forExportChannel.AddRange(otherStatuses);
                }

                // Removes the collected entries, so the mapped entry owns that export channel.
                histories = histories.Where(sh => !forExportChannel.Contains(sh)).ToList();
            }

            foreach (var history in histories)
            {
                byte channel = useExportChannel ? history.ExportChannel : history.Channel;

                if (!sensors.ContainsKey(channel))
                    sensors.Add(channel, new SortedDictionary<DateTime, Logger.Repository.SymphoniePro.Types.SensorHistory>());

                // SortedDictionary.Add throws on a repeated channel and timestamp pair. The
                // removal above prevents that clash between a mapped entry and the unmapped entry
                // on its export channel.
                sensors[channel].Add(history.TimeStamp, history);
            }

            var date = site.CommonDescriptor.Identification.CommissionDate;
            // Subtracting TimeZoneOffset hours converts the commission date; for example, 12:00
            // with an offset of 2 becomes 10:00.
            if (date != null)
                sensors = FilterSensorHistorybyDate(sensors, date.Value.AddHours(site.CommonDescriptor.Location.TimeZoneOffset * -1));

            return sensors;
        }

        /// <summary>
        /// Maps each channel description to a data point with Mapper.MapDP and converts the
        /// histories to SymPro format. It passes both, with the loggers, the configured sensor
        /// configuration path and exportMode, to ScalingStrategy.Scale, then returns the same list.
        /// </summary>
        public static List<DataPoint> ScaleFromFile(List<SVChannel> svChannels, SortedDictionary<int, Logger.Repository.SymphoniePro.Types.SensorHistory> histories, SortedList<int, DailySVLogger> loggers, ExportMode exportMode = ExportMode.Default)
        {
            var resultList = svChannels.Select((svchannel) => Mapper.MapDP(svchannel, null)).ToList();
            ScalingStrategy.Scale(resultList, ScalingStrategy.ConvertSensorHistoryToSymProFormat(histories), loggers, UserSettings.SensorConfigurationsPath.Value, exportMode);

            return resultList;
        }
    }
}
