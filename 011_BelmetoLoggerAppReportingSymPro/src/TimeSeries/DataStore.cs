using System;
using System.Collections.Generic;
using System.Linq;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.LoggerApp.SymPro;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.Reporting.SymPro.TimeSeries
{
    /// <summary>
    /// Reads the points of report series from a site database.
    /// </summary>
    public static class DataStore
    {
        /// <summary>
        /// Each series' channel between start and stop, scaled with the site's sensor histories:
        /// one point per stored record, with the statistic the series asks for (the average for
        /// RMS, which the report takes over the averages). A point's DataType is the index of its
        /// series; points that could not be scaled are left out.
        /// </summary>
        public static List<SeriesDataPoint> GetDataPointSeriesData(IDataStore dataStore, IEnumerable<DataSeriesDescriptor> series, DateTime start, DateTime stop)
        {
            var histories = new SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>>();
            foreach (var history in dataStore.GetSensorHistory())
            {
                if (!histories.ContainsKey(history.Channel))
                    histories.Add(history.Channel, new SortedDictionary<DateTime, SensorHistory>());
                histories[history.Channel][history.TimeStamp] = history;
            }

            var loggers = new SortedList<int, DailySVLogger>();
            foreach (var logger in dataStore.GetDailyLogger(start, stop, 3))
                loggers[logger.PackageID] = logger;

            var result = new List<SeriesDataPoint>();
            var index = 0;
            foreach (var descriptor in series)
            {
                var points = Read(dataStore, descriptor, start, stop).Cast<DataPoint>().ToList();
                ScalingStrategy.Scale(points, histories, loggers, UserSettings.SensorConfigurationsPath.Value);
                foreach (var point in points.Where(p => !p.ScalingErrorOccurred))
                    result.Add(new SeriesDataPoint(index, point.TimeStamp, Statistic(point.ScaledValues, descriptor.DataType)));
                index++;
            }

            return result;
        }

        /// <summary>
        /// The series' channel from the query of its sensor type, as the frequency distribution
        /// report reads it; other sensor types give no points.
        /// </summary>
        private static IEnumerable<SVChannelDataPoint> Read(IDataStore dataStore, DataSeriesDescriptor descriptor, DateTime start, DateTime stop)
        {
            switch (descriptor.SensorType)
            {
                case SVDataType.Generic:
                    return dataStore.GetDataPointGenerics(start, stop, descriptor.Channel);
                case SVDataType.Anem:
                    return dataStore.GetDataPointAnemometers(start, stop, descriptor.Channel);
                case SVDataType.Totalizer:
                    return dataStore.GetDataPointTotalizers(start, stop, descriptor.Channel);
                case SVDataType.Simple:
                    return dataStore.GetDataPointSimples(start, stop, descriptor.Channel);
                case SVDataType.VaneWithNoOffset:
                case SVDataType.VaneWithOffset:
                case SVDataType.Vane:
                    return dataStore.GetDataPointVanes(start, stop, descriptor.Channel);
                default:
                    return Enumerable.Empty<SVChannelDataPoint>();
            }
        }

        private static double Statistic(DataPoint.ScaledStatisticalValues values, ChannelDataType dataType)
        {
            switch (dataType)
            {
                case ChannelDataType.Min:
                    return values.Minimum;
                case ChannelDataType.Max:
                    return values.Maximum;
                case ChannelDataType.StandardDeviation:
                    return values.Sd;
                default:
                    return values.Average;
            }
        }
    }
}
