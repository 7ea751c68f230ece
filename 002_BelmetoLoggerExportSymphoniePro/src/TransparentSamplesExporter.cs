/*
 * Writes logger samples as tab-separated text, with one row per sample time and one column per
 * export channel. Export reads the time span of the file's data points, then fills a shared row
 * map from anemometer points first and analog points second. Each point uses the sensor history in
 * force at its time to choose its export channel and scaling. A point remapped onto another
 * channel displaces a native point on that channel at the same time. The channel numbers gathered
 * while filling rows set the column order for both the header and the data rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Belmeto.Logger.Export.SymphoniePro.ExportFormatters;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Export.SymphoniePro
{
	public class TransparentSamplesExporter
	{
		/// <summary>
		/// Returns true without writing anything when loggerDaily is null, and false when the file
		/// has no data points. The Standard header setting adds a sensor history section, built
		/// with a default ExportConfiguration rather than the given one, plus a "Data" line that is
		/// written even when no rows follow.
		/// </summary>
		public bool Export(TextWriter stream, IFileReadResult file, SortedDictionary<int, SortedDictionary<DateTime, Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory>> sortedHistories, DailySVLogger loggerDaily, double timeZone, ExportMode exportMode, ExportConfiguration exportConfiguration, string sensorConfigurationsPath)
		{
			if (loggerDaily == null)
			{
				return true;
			}
			// Both ends are taken over all data point types, so the span covers anemometer and
			// analog points alike.
			DataPoint firstDataPoint = file.RootPackage.DataPoints.OrderBy((DataPoint item) => item.TimeStamp).FirstOrDefault();
			DataPoint lastDataPoint = file.RootPackage.DataPoints.OrderBy((DataPoint item) => item.TimeStamp).LastOrDefault();
			if (firstDataPoint == null || lastDataPoint == null)
			{
				return false;
			}
			DateTime firstTimeStamp = firstDataPoint.TimeStamp;
			DateTime lastTimeStamp = lastDataPoint.TimeStamp;
			if (exportConfiguration.Formatters.ExportHeaderFormatter.ExportHeaderSetting == ExportHeaderFormatter.ExportHeaderType.Standard)
			{
				TransparentExporter.WriteSensorHistorySection(stream, sortedHistories, firstTimeStamp, lastTimeStamp, timeZone, new ExportConfiguration(), sensorConfigurationsPath);
			}
			// Row keys are sample times shifted by timeZone hours, and each row maps an export
			// channel to its value. channels records every export channel that received a point,
			// even one whose values are all null.
			SortedDictionary<DateTime, Dictionary<int, double?>> rows = new SortedDictionary<DateTime, Dictionary<int, double?>>();
			HashSet<int> channels = new HashSet<int>();
			// Digital points go in first, and the analog pass skips any cell that is already
			// filled, so a digital value wins when both land on the same time and channel.
			ProcessDigitalDataPointForSamples(file, timeZone, exportMode, sortedHistories, channels, rows);
			ProcessAnalogDataPointsForSamples(file, loggerDaily, timeZone, exportMode, sortedHistories, channels, rows, sensorConfigurationsPath);
			if (exportConfiguration.Formatters.ExportHeaderFormatter.ExportHeaderSetting == ExportHeaderFormatter.ExportHeaderType.Standard)
			{
				stream.WriteLine("Data");
			}
			if (!rows.Any())
			{
				return true;
			}
			// Header and data rows both iterate this ascending list, which keeps the columns
			// aligned.
			List<int> sortedChannels = channels.ToList();
			sortedChannels.Sort();
			WriteColumnHeadersForSamples(stream, sortedHistories, exportConfiguration, sortedChannels, firstTimeStamp);
			WriteDataRowsForSamples(stream, rows, sortedChannels);
			return true;
		}

		/// <summary>
		/// A point is dropped when no history is found for its channel or when that history starts
		/// after the point's timestamp.
		/// </summary>
		internal static void ProcessDigitalDataPointForSamples(IFileReadResult file, double timeZone, ExportMode exportMode, SortedDictionary<int, SortedDictionary<DateTime, Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory>> sortedHistories, HashSet<int> channels, SortedDictionary<DateTime, Dictionary<int, double?>> rows)
		{
			List<IRawDataPoint> digitalPoints = new List<IRawDataPoint>();
			foreach (AnemometerRawDataPoint item in file.RootPackage.DataPoints.OfType<AnemometerRawDataPoint>())
			{
				Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory sensorHistory = ExportSensorHistoryUtilities.SelectCorrectSensorHistory(item.Channel, item.TimeStamp, sortedHistories);
				if (sensorHistory != null && item.TimeStamp >= sensorHistory.TimeStamp)
				{
					digitalPoints.Add(new DigitalDataPoint(item, sensorHistory));
				}
			}
			foreach (IRawDataPoint dataPoint in RemoveConflictingMergedDataPoints(digitalPoints))
			{
				AnemometerRawDataPoint rawPoint = ((DigitalDataPoint)dataPoint).Value;
				byte exportChannel = dataPoint.SensorHistory.ExportChannel;
				Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory dataPointHistory = dataPoint.SensorHistory;
				if (!channels.Contains(exportChannel))
				{
					channels.Add(exportChannel);
				}
				// Count holds several samples per point, and sample i lies i × SampleRateMs after
				// the point's time. Example: 10:00:00 with timeZone 2, a rate of 500 ms and i = 3
				// gives 12:00:01.500.
				for (int i = 0; i < rawPoint.Count.Length; i++)
				{
					DateTime key = rawPoint.TimeStamp.AddHours(timeZone).AddMilliseconds(i * rawPoint.SampleRateMs);
					if (!rows.ContainsKey(key))
					{
						rows.Add(key, new Dictionary<int, double?>());
					}
					double? cellValue = null;
					// Only the Anem and Totalizer types produce numbers here; any other type
					// leaves a null cell. Raw count mode writes the count unscaled.
					if ((SVDataType)dataPointHistory.DataType == SVDataType.Anem || (SVDataType)dataPointHistory.DataType == SVDataType.Totalizer)
					{
						// The offset is applied only when the data type is Anem; other float types
						// are scaled without an offset.
						double dataPointOffset = (((SVDataType)dataPointHistory.DataType != SVDataType.Anem) ? 0.0 : dataPointHistory.Offset);
						cellValue = ((exportMode == ExportMode.Transparent_RawCount) ? rawPoint.Count[i] : RawScaling.TransferFunction(rawPoint.Count[i], dataPointHistory.ScaleFactor, dataPointOffset));
					}
					rows[key].Add(exportChannel, cellValue);
				}
			}
		}

		/// <summary>
		/// For each point whose raw channel differs from its export channel, every point sitting
		/// natively on that export channel with the same timestamp is removed. Example: a point on
		/// channel 5 exported as 3 removes a channel-3 point exported as 3 at the same time, and
		/// the channel-5 point stays. The result is a new list, and an empty input gives an empty
		/// list.
		/// </summary>
		public static List<IRawDataPoint> RemoveConflictingMergedDataPoints(List<IRawDataPoint> dataPoints)
		{
			List<IRawDataPoint> datapointsToRemove = new List<IRawDataPoint>();
			foreach (IRawDataPoint mappedDataPoint in dataPoints.Where((IRawDataPoint p) => p.Value.Channel != p.SensorHistory.ExportChannel))
			{
				List<IRawDataPoint> conflictingPoints = (from p in dataPoints
					where p.SensorHistory.ExportChannel == p.Value.Channel && p.Value.Channel == mappedDataPoint.SensorHistory.ExportChannel && p.Value.TimeStamp == mappedDataPoint.Value.TimeStamp
					select p).ToList();
				if (conflictingPoints.Any())
				{
					datapointsToRemove.AddRange(conflictingPoints);
				}
			}
			return dataPoints.Where((IRawDataPoint c) => !datapointsToRemove.Contains(c)).ToList();
		}

		/// <summary>
		/// Only generic points on channels below 200 are used. Each kept point also carries the
		/// serial channel definition found for its history, which the Modbus branch reads.
		/// </summary>
		internal static void ProcessAnalogDataPointsForSamples(IFileReadResult file, DailySVLogger loggerDaily, double timeZone, ExportMode exportMode, SortedDictionary<int, SortedDictionary<DateTime, Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory>> sortedHistories, HashSet<int> channels, SortedDictionary<DateTime, Dictionary<int, double?>> rows, string sensorConfigurationsPath)
		{
			List<IRawDataPoint> analogPoints = new List<IRawDataPoint>();
			foreach (GenericRawDataPoint item in from item in file.RootPackage.DataPoints.OfType<GenericRawDataPoint>()
				where item.Channel < 200
				select item)
			{
				Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory sensorHistory = ExportSensorHistoryUtilities.SelectCorrectSensorHistory(item.Channel, item.TimeStamp, sortedHistories);
				if (sensorHistory != null && item.TimeStamp >= sensorHistory.TimeStamp)
				{
					analogPoints.Add(new GenericDataPoint(item, sensorHistory, ExportSensorHistoryUtilities.GetCorrectSerialSensorChannelDefinition(sensorHistory, sensorConfigurationsPath)));
				}
			}
			foreach (IRawDataPoint dataPoint in RemoveConflictingMergedDataPoints(analogPoints))
			{
				GenericRawDataPoint rawPoint = ((GenericDataPoint)dataPoint).Value;
				byte exportChannel = dataPoint.SensorHistory.ExportChannel;
				Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory dataPointHistory = dataPoint.SensorHistory;
				if (!channels.Contains(exportChannel))
				{
					channels.Add(exportChannel);
				}
				// For export channels below 20, SCMType 0 is written onto this point's history
				// object, so SCMScale uses type 0 for them.
				if (exportChannel < 20)
				{
					dataPointHistory.SCMType = 0;
				}
				for (int i = 0; i < rawPoint.Count.Length; i++)
				{
					DateTime key = rawPoint.TimeStamp.AddHours(timeZone).AddMilliseconds(i * rawPoint.SampleRateMs);
					if (!rows.ContainsKey(key))
					{
						rows.Add(key, new Dictionary<int, double?>());
					}
					else if (rows[key].ContainsKey(exportChannel))
					{
						// A cell already filled by a digital point or an earlier analog point is
						// kept, so the first value for a given time and channel wins.
						continue;
					}
					SVDataType dataType = (SVDataType)dataPointHistory.DataType;
					// The value starts as the raw count, and raw count mode leaves it that way for
					// vane and thermistor types.
					double? cellValue = rawPoint.Count[i];
					if (dataType.IsAnyVane())
					{
						if (exportMode != ExportMode.Transparent_RawCount)
						{
							// Vane counts are hundredths of a degree, so 35000 becomes 350.0
							// before the mounting and boom angles (0 when the boom angle is unset)
							// are applied. The % 360 then wraps a result such as 370 to 10.
							cellValue = RawScaling.TransferFunction(rawPoint.Count[i] / 100.0, 1.0, dataPointHistory.VaneMountingAngle + (dataPointHistory.BoomAngle ?? 0.0)) % 360.0;
						}
					}
					else if (dataType == SVDataType.Generic && dataPointHistory.MathType == (byte)ChannelMathType.SteinhartHartThermistor)
					{
						if (exportMode != ExportMode.Transparent_RawCount)
						{
							// Thermistor counts are likewise scaled by 0.01 before ScaleFactor and
							// Offset are applied.
							cellValue = RawScaling.TransferFunction(rawPoint.Count[i] * 0.01, dataPointHistory.ScaleFactor, dataPointHistory.Offset);
						}
					}
					else if (dataType == SVDataType.ModbusRTU)
					{
						// Modbus and calculated values pass exportMode into their own scaling, so
						// no mode check is made here.
						cellValue = Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVGeneric.ScaleModbusDataType(dataPoint.SerialChannelDefinition.DataType, dataPoint.SerialChannelDefinition.ScalingDivisor, dataPoint.SerialChannelDefinition.ScalingDataType, exportMode, dataPointHistory, rawPoint.Count[i]);
					}
					else if (dataType == SVDataType.Calculated)
					{
						cellValue = Belmeto.Logger.Repository.SymphoniePro.Types.DataPointsSVGeneric.ScaleCalculatedDataType(exportMode, dataPointHistory, rawPoint.Count[i]);
					}
					else if (dataType == SVDataType.Generic || dataType == SVDataType.Simple || dataType == SVDataType.ExtendedAnalog)
					{
						double volts = RawScaling.RawToVolts(rawPoint.Count[i], loggerDaily.ADCRefVoltage, loggerDaily.ADCMaxValue);
						double scaledVolts = RawScaling.SCMScale(volts, dataPointHistory.SCMType);
						// Raw count mode leaves cellValue as the unscaled count set above; unlisted
						// modes apply the full linear transfer on SCM-scaled volts.
						switch (exportMode)
						{
						case ExportMode.Engineering_Standard:
							cellValue = RawScaling.TransferFunction(scaledVolts, dataPointHistory.ScaleFactor, dataPointHistory.Offset);
							break;
						case ExportMode.Transparent_Volts:
							// Transparent volts are the plain volts, taken before SCM scaling.
							cellValue = volts;
							break;
						case ExportMode.Transparent_RawCount:
							break;
						default:
							cellValue = RawScaling.TransferFunction(scaledVolts, dataPointHistory.ScaleFactor, dataPointHistory.Offset);
							break;
						}
					}
					else
					{
						cellValue = null;
					}
					rows[key].Add(exportChannel, cellValue);
				}
			}
		}

		/// <summary>
		/// The header's channel list must match the row columns. A channel with no history at the
		/// first timestamp gets an empty header cell, so later headers stay above their data.
		/// </summary>
		internal void WriteColumnHeadersForSamples(TextWriter writer, SortedDictionary<int, SortedDictionary<DateTime, Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory>> sortedHistories, ExportConfiguration exportConfiguration, List<int> sortedChannels, DateTime firstUtc)
		{
			// With the None setting, no column header line is written.
			if (exportConfiguration.Formatters.ExportHeaderFormatter.ExportHeaderSetting == ExportHeaderFormatter.ExportHeaderType.None)
			{
				return;
			}
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("Timestamp");
			foreach (int sortedChannel in sortedChannels)
			{
				Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory sortedSensorHistoryForSite = GetSortedSensorHistoryForSite(sortedHistories, firstUtc, sortedChannel);
				if (sortedSensorHistoryForSite != null)
				{
					stringBuilder.Append(ExportSensorHistoryUtilities.GetSampleColumnHeader(sortedSensorHistoryForSite));
				}
				else
				{
					stringBuilder.Append("\t");
				}
			}
			writer.WriteLine(stringBuilder.ToString());
		}

		/// <summary>
		/// Looks the channel up at the first raw timestamp, in the collection that
		/// TransparentExporter.GetSortedExportHistories builds, not in sortedHistories itself.
		/// Because it is virtual, a subclass can override the header lookup.
		/// </summary>
		internal virtual Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory GetSortedSensorHistoryForSite(SortedDictionary<int, SortedDictionary<DateTime, Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory>> sortedHistories, DateTime firstUtc, int channel)
		{
			SortedDictionary<int, SortedDictionary<DateTime, Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory>> sortedExportHistories = TransparentExporter.GetSortedExportHistories(sortedHistories);
			return ExportSensorHistoryUtilities.SelectCorrectSensorHistory(channel, firstUtc, sortedExportHistories);
		}

		/// <summary>
		/// Writes one line per time in ascending order, with one tab-separated cell per sorted
		/// channel.
		/// </summary>
		internal static void WriteDataRowsForSamples(TextWriter stream, SortedDictionary<DateTime, Dictionary<int, double?>> rows, List<int> sortedChannels)
		{
			foreach (KeyValuePair<DateTime, Dictionary<int, double?>> row in rows)
			{
				StringBuilder stringBuilder = new StringBuilder();
				// Times are written with milliseconds, so samples taken faster than once a second
				// keep their own times.
				stringBuilder.Append(row.Key.ToString("yyyy-MM-dd HH:mm:ss.fff"));
				foreach (int sortedChannel in sortedChannels)
				{
					// A channel with no cell at this time gives an empty field and a null cell
					// gives N/A. A number is printed with six decimals, so 12.5 becomes 12.500000.
					string text = string.Empty;
					if (row.Value.ContainsKey(sortedChannel))
					{
						text = (row.Value[sortedChannel].HasValue ? row.Value[sortedChannel].Value.ToString("0.000000") : "N/A");
					}
					stringBuilder.Append("\t" + text);
				}
				stream.WriteLine(stringBuilder.ToString());
			}
		}
	}
}
