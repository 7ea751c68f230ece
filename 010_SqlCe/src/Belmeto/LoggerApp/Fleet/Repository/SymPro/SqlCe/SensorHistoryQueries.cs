/*
 * Query helpers for sensor history, written as extension methods on IQueryable<SensorHistory>.
 * Each one builds a LINQ query and runs it at once through FirstOrDefault or ToList, so callers
 * get materialized results rather than a deferred query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belmeto.Logger.Repository.SymphoniePro.Types;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    public static class SensorHistoryQueries
    {
        /// <summary>
        /// Sorts newest first and returns the first record for the serial whose TimeStamp is
        /// strictly earlier than date. A record stamped exactly at date is skipped. Returns null
        /// when none match.
        /// </summary>
        public static SensorHistory BySerialAndDate(this IQueryable<SensorHistory> sensorHistory, string serial, DateTime date)
        {
            return sensorHistory.OrderByDescending(s => s.TimeStamp).FirstOrDefault(s => s.SerialNumber == serial && s.TimeStamp < date);
        }

        public static List<SensorHistory> DistinctListOfChannels(this IQueryable<SensorHistory> sensorHistory)
        {
            // Groups by Channel and keeps one record per channel. No ordering is applied, so which
            // record represents a channel is left to the query provider.
            return sensorHistory.GroupBy(sh => sh.Channel).Select(g => g.First()).ToList();
        }

        public static List<byte> ListOfChannelsForMode(this IQueryable<SensorHistory> sensorHistory, short datatype)
        {
            return sensorHistory.Where(sh => sh.DataType == datatype).OrderBy(sh => sh.Channel).Select(sh => sh.Channel).Distinct().ToList();
        }

        public static List<byte> ListOfChannelsForModeAndUnit(this IQueryable<SensorHistory> sensorHistory, short datatype, string unit)
        {
            return (from sh in sensorHistory
                                 where sh.DataType == datatype && sh.Units == unit
                                 orderby sh.Channel
                                 select sh.Channel).Distinct().ToList();
        }

        public static List<string> ListOfUnitsForMode(this IQueryable<SensorHistory> sensorHistory, short datatype)
        {
            return (from sh in sensorHistory
                                 where sh.DataType == datatype
                                 orderby sh.Units
                                 select sh.Units).Distinct().ToList();
        }

        public static List<byte> ListOfDistinctModes(this IQueryable<SensorHistory> sensorHistory)
        {
            // DataType is a short but is narrowed to byte here, so the returned modes are byte
            // values.
            return sensorHistory.OrderBy(sh => sh.DataType).Select(sh => (byte)sh.DataType).Distinct().ToList();
        }

    }
}
