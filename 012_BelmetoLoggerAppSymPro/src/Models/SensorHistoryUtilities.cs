/*
 * Builds per-channel, time-sorted sensor history maps from a site's data store and picks the
 * history entry in force at a given time. GetSortedHistories groups the store's records by channel
 * and timestamp. When the site has a commission date, it also trims each channel so the channel
 * starts at that date. SelectCorrectSensorHistory reads such a map. The two
 * FilterSensorHistorybyDate overloads apply the same trimming to two history types, and both rely
 * on SortedDictionary enumerating keys in ascending order.
 */
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.LoggerApp.SymPro.Interfaces;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Belmeto.LoggerApp.SymPro.Models
{
    public static class SensorHistoryUtilities
    {
        /// <summary>
        /// Returns the latest entry stamped strictly before timestamp. It falls back to the
        /// channel's earliest entry when no entry is earlier or when timestamp is null, and returns
        /// null when the channel is absent or empty. With keys 10, 20 and 30: timestamp 25 gives
        /// 20, timestamp 20 gives 10, and timestamp 5 gives 10.
        /// </summary>
        public static SensorHistory SelectCorrectSensorHistory(int channel, DateTime? timestamp, SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> sortedHistories)
        {
            SensorHistory history = null;
            if (!sortedHistories.ContainsKey(channel) || sortedHistories[channel].Count == 0) { return null; }
            if (timestamp == null) { return sortedHistories[channel].First().Value; }
            var histories = sortedHistories[channel].TakeWhile(data => data.Key < timestamp).ToList();
            if (histories.Any()) { history = histories.Last().Value; }
            return history ?? sortedHistories[channel].First().Value;
        } 

        /// <summary>
        /// For each channel, keeps the last entry at or before filterDate plus every entry after
        /// it, rekeying that entry to filterDate and setting its TimeStamp to match. With keys 10,
        /// 20 and 30 and a filterDate of 25, the result holds 25 (from 20) and 30. With a
        /// filterDate of 5, no entry qualifies and the channel is passed through untrimmed.
        /// </summary>
        public static SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> FilterSensorHistorybyDate(SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> sensorHistories, DateTime filterDate)
        {
            var result = new SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>>();
            foreach (var sh in sensorHistories)//channel based dictionary loop
            {
                var sensorHistory = sh.Value;
                var filteredSensorHistory = sensorHistory.TakeWhile(data => data.Key <= filterDate).ToList();
                if (filteredSensorHistory.Any())//populate with the last as the most recent recorded.
                {
                    var firstHistory = filteredSensorHistory.Last();
                    var histories = sensorHistory.SkipWhile(data => data.Key < firstHistory.Key).ToList();
                    var newSH = new SortedDictionary<DateTime, SensorHistory>();
                    foreach (var item in histories)
                    {
                        // TimeStamp is changed on the value returned by Clone, not on the entry
                        // held in the input map.
                        var newHistory = item.Value.Clone();
                        if (item.Key == firstHistory.Key)
                        {
                            newHistory.TimeStamp = filterDate;
                        }
                        newSH.Add((item.Key == firstHistory.Key) ? filterDate : item.Key, newHistory); //this is required to fix datagrid bug with exception serialization error
                    }
                    result.Add(sh.Key, newSH);
                }
                else
                {
                    // The channel's input dictionary itself goes into the result, not a new
                    // dictionary.
                    result.Add(sh.Key, sh.Value);
                }
            }
            return result;
        }

        /// <summary>
        /// Applies the same trimming as the overload above to the Timeline history type.
        /// </summary>
        public static SortedDictionary<int, SortedDictionary<DateTime, Belmeto.LoggerApp.SymPro.Models.Timeline.SensorHistory>> FilterSensorHistorybyDate(SortedDictionary<int, SortedDictionary<DateTime, Belmeto.LoggerApp.SymPro.Models.Timeline.SensorHistory>> sensorHistories, DateTime filterDate)
        {
            var result = new SortedDictionary<int, SortedDictionary<DateTime, Belmeto.LoggerApp.SymPro.Models.Timeline.SensorHistory>>();
            foreach (var sh in sensorHistories)//channel based dictionary loop
            {
                var sensorHistory = sh.Value;
                var filteredSensorHistory = sensorHistory.TakeWhile(data => data.Key <= filterDate).ToList();
                if (filteredSensorHistory.Any())//populate with the last as the most recent recorded.
                {
                    var firstHistory = filteredSensorHistory.Last();
                    var histories = sensorHistory.SkipWhile(data => data.Key < firstHistory.Key).ToList();
                    var newSH = new SortedDictionary<DateTime, Belmeto.LoggerApp.SymPro.Models.Timeline.SensorHistory>();
                    foreach (var item in histories)
                    {
                        var newHistory = item.Value.Clone();
                        if (item.Key == firstHistory.Key)
                        {
                            newHistory.TimeStamp = filterDate;
                        }
                        newSH.Add((item.Key == firstHistory.Key) ? filterDate : item.Key, newHistory); //this is required to fix datagrid bug with exception serialization error
                    }
                    result.Add(sh.Key, newSH);
                }
                else
                {
                    result.Add(sh.Key, sh.Value);
                }
            }
            return result;
        }

        /// <summary>
        /// A channel of 0 selects every channel; any other value keeps only records whose Channel
        /// equals it as a byte. Two records with the same channel and timestamp make Add throw
        /// ArgumentException.
        /// </summary>
        public static SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> GetSortedHistories(ISymPROSite site, int channel)
        {
            var sensorHistory = (channel == 0) ? site.DataStore.GetSensorHistory()
                : site.DataStore.GetSensorHistory().Where(s => s.Channel == (byte)channel);
            var result = new SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>>();
            foreach (var sh in sensorHistory)
            {
                if (!result.ContainsKey(sh.Channel)) { result.Add(sh.Channel, new SortedDictionary<DateTime, SensorHistory>()); }
                result[sh.Channel].Add(sh.TimeStamp, sh);
            }

            if (site.CommonDescriptor.Identification.CommissionDate.HasValue)
            {
                // The commission date is moved back by TimeZoneOffset hours before trimming, so
                // 12:00 with an offset of 2 becomes 10:00.
                result = FilterSensorHistorybyDate(result, site.CommonDescriptor.Identification.CommissionDate.Value.AddHours(-1.0 * site.CommonDescriptor.Location.TimeZoneOffset));
            }
            
            return result;
        }
    }
}
