/*
 * Attaches scaled statistics to each SV channel data point after all points are read. Scale loads
 * serial sensor definitions once, then walks the list from the end and picks a sensor history for
 * each point's channel. If the chosen history does not apply, it falls back to a recent compatible
 * one. It then passes the history, the logger and any Modbus serial settings to GetScaledValues,
 * and points without a usable history get ScalingErrorOccurred. ConvertSensorHistoryToSymProFormat
 * reshapes a one-history-per-channel map into the nested per-channel, per-timestamp form that
 * Scale takes.
 */
using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using static Belmeto.Logger.Repository.SymphoniePro.SVChannelDataPoint;

namespace Belmeto.Logger.Export.SymphoniePro
{
    public class ScalingStrategy
    {
        /// <summary>
        /// Scale the Max and Min of the data points after all data points have been read.
        /// </summary>
        /// <param name="dataPoints"></param>
        /// <param name="histories"></param>
        /// <param name="loggers"></param>
        public static void Scale(List<DataPoint> dataPoints, SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> histories,
            SortedList<int, DailySVLogger> loggers, string sensorConfigurationsPath, ExportMode exportMode = ExportMode.Default)
        {
            SensorConfigurationFactory s = new SensorConfigurationFactory();
            // Definitions must be loaded before the loop because ModbusRTU histories look up their
            // register settings from this factory.
            s.LoadConfigurations(string.Empty, sensorConfigurationsPath);

            // Walking backwards lets RemoveAt drop the current point without shifting the indices
            // of points not yet visited.
            int i = dataPoints.Count - 1;
            for (; i >= 0; i--)
            {
                var dp = dataPoints[i];
                if (dp is SVChannelDataPoint svdp)
                {
                    // Reset first so a flag left from an earlier run does not persist when scaling
                    // now succeeds.
                    svdp.ScalingErrorOccurred = false;

                    SensorHistory history = default;
                    // With exactly one history for the channel it serves every timestamp. Setting
                    // its TimeStamp to DateTime.MinValue keeps the removal check below from ever
                    // firing for that channel.
                    if (histories.ContainsKey(svdp.Channel) && histories[svdp.Channel].Count == 1)
                    {
                        history = histories[svdp.Channel].First().Value;
                        history.TimeStamp = DateTime.MinValue;
                    }
                    else
                        history = ExportSensorHistoryUtilities.SelectCorrectSensorHistory(svdp.Channel, svdp.TimeStamp, histories);

                    // When no history is found for the channel, the point cannot be scaled and is
                    // skipped.
                    if (history == null)
                    {
                        svdp.ScalingErrorOccurred = true;
                        continue;
                    }

                    // A point older than its chosen history is removed from the list, but the
                    // local reference is still processed below.
                    if (dp.TimeStamp < history.TimeStamp)
                    {
                        dataPoints.RemoveAt(i);
                    }

                    if (!history.AppliesTo(svdp))
                    {
                        var compatibleHistory = ExportSensorHistoryUtilities.GetRecentCompatibleSensorHistory(svdp, histories);
                        if (compatibleHistory != null)
                            history = compatibleHistory;                        
                    }

                    if (history.AppliesTo(svdp))
                    {
                        // The SortedList indexer throws KeyNotFoundException if no logger exists
                        // for the point's package ID.
                        var logger = loggers[svdp.PackageID];
                        // These defaults are used when the history is not ModbusRTU or no serial
                        // definition matches its device and register address.
                        ModbusDataType serialModbusDataType = ModbusDataType.UNSIGNED_INT_16BIT;
                        ScaleDivisor serialScaleDivisor = ScaleDivisor.DIVIDE_BY_NONE;
                        ScaleDataType serialScaleDataType = ScaleDataType.NONE;
                        if (history.DataType == (short)SVDataType.ModbusRTU)
                        {
                            SerialSensorChannelDefinition def = s.GetSerialChannelDefinition(history.DeviceId, history.RegisterAddress);
                            if (def != null)
                            {
                                serialModbusDataType = def.DataType;
                                serialScaleDivisor = def.ScalingDivisor;
                                serialScaleDataType = def.ScalingDataType;
                            }
                        }
                        DataPoint.ScaledStatisticalValues scaledValues = svdp.GetScaledValues(history, logger, exportMode, false,
                            serialModbusDataType, serialScaleDivisor, serialScaleDataType);

                        svdp.ScaledValues = scaledValues;
                    }
                    else
                    {
                        // Neither the selected nor a compatible history applies, so ScaledValues
                        // is left as it was.
                        svdp.ScalingErrorOccurred = true;
                    }

                }
            }
        }

        /// <summary>
        /// Each channel's single history becomes a one-entry dictionary keyed by that history's
        /// TimeStamp. Outer keys cannot collide because the source is already keyed by channel.
        /// </summary>
        public static SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> ConvertSensorHistoryToSymProFormat(SortedDictionary<int, SensorHistory> histories)
        {
            SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> newHistories = new SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>>();
            foreach (var history in histories)
            {
                SortedDictionary<DateTime, SensorHistory> dic = new SortedDictionary<DateTime, SensorHistory>() { { history.Value.TimeStamp, history.Value } };
                newHistories.Add(history.Key, dic);
            }
            return newHistories;
        }
    }
}
