/*
 * Turns a set of raw logger files into one tab-separated sample export. DumpSamples switches the
 * thread culture to invariant, keeping the user's decimal separator. ProcessFiles then reads the
 * files in name order and passes each to ProcessFile. ProcessFile converts anemometer and generic
 * raw points into scaled values keyed by timestamp and export channel, all held in one shared
 * SampleExporterRowSets. Once every file is read, the header sections, a column header per channel
 * and one line per timestamp are written. A Progress handler that returns true aborts the run with
 * OperationCanceledException, while Cancel stops it between files.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.Logger.Export.SymphoniePro.ExportFormatters;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.MeasurementData;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Utilities = Belmeto.LoggerApp.SymPro.Wpf.AppCode.Utilities;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Interfaces;
using File = System.IO.File;
using DailySVLogger = Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints.DailySVLogger;
using GenericDataPoint = Belmeto.Logger.Export.SymphoniePro.GenericDataPoint;


namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    using Package = Belmeto.Logger.Repository.SymphoniePro.Types.Package;
    public class SampleExporter : Exporter
    {
        #region delegates and events

        /// <summary>
        /// Handlers receive a percent from 0 to 100 and a stage: 0 while files are being read, 1
        /// while rows are being written. Returning true asks the exporter to abort.
        /// </summary>
        public delegate bool DelegateProgress(byte percent, byte stage);

        public event DelegateProgress Progress;

        #endregion


        #region private member variables

        /// <summary>
        /// Receives warnings about duplicate timestamps and about Modbus values that could not be
        /// scaled.
        /// </summary>
        private readonly IMessageLogger _MessageLogger = new MessageLogger(MessageLogMode.Default);

        #endregion


        #region public properties

        /// <summary>
        /// Checked before each file is read and again before writing. Once it is set, no further
        /// files are read, nothing is written, and DumpSamples returns false.
        /// </summary>
        public bool Cancel { get; set; }

        #endregion


        #region constructors

        public SampleExporter(ISymPROSite symPROSite) : base(symPROSite, false)
        {
            Cancel = false;
        }

        #endregion


        #region public functions

        /// <summary>
        ///     Export the sample data from all the raw data points in the supplied files.
        /// </summary>
        /// <param name="destinationFile">The file to create with the export.</param>
        /// <param name="fileNames">The array of files to use for create the export.</param>
        /// <param name="key">The key used to decrypt the archived raw data points.</param>
        public bool DumpSamples(string destinationFile, List<string> fileNames, uint[] key)
        {
            // Saved so the finally block can restore it even when cancellation or a read error
            // throws out of ProcessFiles.
            var currentCulture = Thread.CurrentThread.CurrentCulture;

            try
            {
                //need to clone so invariant doesn't get the numberformatinfo set to read only
                var cloneCulture = CultureInfo.InvariantCulture.Clone() as CultureInfo;

                // If the clone fails, the thread keeps its own culture. Otherwise dates and other
                // formatting follow invariant rules, but sample values use the user's separator:
                // under a "," culture, 1.5 is written as "1,500000".
                if (cloneCulture != null)
                {
                    //set the decimal separator of the invariant culture to match the current culture
                    cloneCulture.NumberFormat.NumberDecimalSeparator = currentCulture.NumberFormat.NumberDecimalSeparator;

                    //set the current culture to invariant, but with the synchronized number decimal separator
                    Thread.CurrentThread.CurrentCulture = cloneCulture;
                }

                // The row set is disposed whether ProcessFiles returns or throws.
                using (var rowData = new SampleExporterRowSets())
                {
                    return ProcessFiles(destinationFile, fileNames, rowData, key);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = currentCulture;
            }
        }

        #endregion


        #region protected functions

        /// <summary>
        ///     This function will call the progress delegate.
        /// </summary>
        /// <param name="percent">The percent completion of overall operation.</param>
        /// <param name="stage">The sub general stage of the overall operation not relevant to percent.</param>
        protected bool RaiseProgress(byte percent, byte stage)
        {
            // The row-progress calculation can reach 100, and a caller could pass more, so values
            // above 100 are clamped to keep the reported range 0–100.
            if (percent > 100)
            {
                percent = 100;
            }

            // With no handler attached this returns false, so the export continues. With several
            // handlers, the delegate call returns the last handler's result.
            return Progress != null && Progress(percent, stage);
        }

        #endregion

        #region internal methods

        /// <summary>
        /// Adds one file's samples to rowData and records each export channel it uses in channels,
        /// so the writer in ProcessFiles knows which columns exist. Both rowData and channels build
        /// up across calls, so a timestamp already filled for a channel by an earlier file is kept,
        /// and the later sample is skipped with a warning.
        /// </summary>
        internal void ProcessFile(SampleExporterRowSets rowData, HashSet<int> channels,
            SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> sortedhistories, IFileReadResult file,
            uint[] key)
        {
            // The daily point supplies ADCRefVoltage and ADCMaxValue for the analog conversions
            // below. A file without one adds nothing at all.
            var dailydatapoint = file.RootPackage.DataPoints.OfType<DailySVLogger>().FirstOrDefault();

            if (dailydatapoint == null)
            {
                return;
            }

            var dataPoints = new List<IRawDataPoint>();

            foreach (var item in file.RootPackage.DataPoints.OfType<AnemometerRawDataPoint>())
            {
                // Picks the sensor history in effect for this channel at the point's time. Points
                // with no history, or timestamped before the chosen history starts, are dropped.
                var correctHistory =
                    ExportSensorHistoryUtilities.SelectCorrectSensorHistory(item.Channel, item.TimeStamp,
                        sortedhistories);

                if (correctHistory != null && item.TimeStamp >= correctHistory.TimeStamp)
                {
                    dataPoints.Add(new DigitalDataPoint(item, correctHistory));
                }
            }

            // The collected anemometer points are filtered through
            // TransparentSamplesExporter.RemoveConflictingMergedDataPoints before their samples
            // are expanded.
            foreach (var dataPoint in TransparentSamplesExporter.RemoveConflictingMergedDataPoints(dataPoints))
            {
                var digitalPoint = ((DigitalDataPoint) dataPoint).Value;

                // Samples go into the column of the history's export channel, which may differ
                // from the raw channel.
                var exportChannel = dataPoint.SensorHistory.ExportChannel;

                // Reset for each data point, so at most one duplicate warning is logged per point
                // rather than one per sample.
                var hasBeenWarned = false;

                if (dataPoint.SensorHistory != null)
                {
                    if (!channels.Contains(exportChannel))
                    {
                        // Registers the column, so it appears in the header and in every row.
                        channels.Add(exportChannel);
                    }

                    // Each point holds a burst of counts. Sample j is placed at TimeStamp plus
                    // TimeZone hours plus j × SampleRateMs. For example, 10:00:00 with TimeZone 2
                    // and a 500 ms rate puts j = 3 at 12:00:01.500.
                    for (var j = 0; j < digitalPoint.Count.Length; j++)
                    {
                        var loggerTime = digitalPoint.TimeStamp;
                        loggerTime = loggerTime.AddHours(TimeZone);

                        var tempTimeStamp = loggerTime.AddMilliseconds(j*digitalPoint.SampleRateMs);

                        //check if this timestamp is used by a different channel already
                        if (rowData.TimestampContainsChannel(tempTimeStamp, exportChannel))
                        {
                            if (!hasBeenWarned)
                            {
                                hasBeenWarned = true;

                                _MessageLogger.LogWarningMessage("Duplicate datapoints found during sample export for channel " + digitalPoint.Channel + " at timestamp: " + (digitalPoint.TimeStamp.AddHours(TimeZone)).ToString("yyyy-MM-dd HH:mm:ss"));
                            }
                        }
                        else
                        {
                            // SpectralPulseSingle uses both scale factor and offset, and
                            // SpectralPulseDaily uses the scale factor with a zero offset. Any
                            // other type stores null, which the writer prints as "N/A".
                            if ((SVDataType)dataPoint.SensorHistory.DataType ==
                                SVDataType.SpectralPulseSingle)
                            {
                                rowData.Add(tempTimeStamp, exportChannel, RawScaling.TransferFunction(digitalPoint.Count[j],
                                                                                                   dataPoint.SensorHistory.ScaleFactor,
                                                                                                   dataPoint.SensorHistory.Offset));
                            }
                            else if ((SVDataType)dataPoint.SensorHistory.DataType == SVDataType.SpectralPulseDaily)
                            {
                                rowData.Add(tempTimeStamp, exportChannel, RawScaling.TransferFunction(digitalPoint.Count[j],
                                                                                                      dataPoint.SensorHistory.ScaleFactor,
                                                                                                      0));
                            }
                            else
                            {
                                rowData.Add(tempTimeStamp, exportChannel,null);
                            }
                        }
                    }
                }
            }
            
            // Second pass, over generic raw points. The Where filter excludes raw channels 200 and
            // above.
            var dataPoints2 = new List<IRawDataPoint>();

            foreach (var item in file.RootPackage.DataPoints.OfType<GenericRawDataPoint>().Where(item => item.Channel < 200))
            {
                var correctHistory =
                    ExportSensorHistoryUtilities.SelectCorrectSensorHistory(item.Channel, item.TimeStamp,
                        sortedhistories);

                if (correctHistory != null && item.TimeStamp >= correctHistory.TimeStamp)
                {
                    // Generic points also carry the serial sensor channel definition resolved from
                    // the user's sensor configuration path.
                    dataPoints2.Add(new GenericDataPoint(item, correctHistory,
                        ExportSensorHistoryUtilities.GetCorrectSerialSensorChannelDefinition(correctHistory,
                            UserSettings.SensorConfigurationsPath.Value)));
                }
            }

            foreach (var dataPoint in TransparentSamplesExporter.RemoveConflictingMergedDataPoints(dataPoints2))
            {
                var digitalPoint = ((GenericDataPoint) dataPoint).Value;

                var exportChannel = dataPoint.SensorHistory.ExportChannel;

                var hasBeenWarned = false;

                if (dataPoint.SensorHistory != null)
                {
                    if (!channels.Contains(exportChannel))
                    {
                        channels.Add(exportChannel);
                    }

                    // Export channels below 20 get SCMType 0 before scaling, so the SCMScale calls
                    // below use type 0 for them.
                    if (exportChannel < 20)
                    {
                        dataPoint.SensorHistory.SCMType = 0;
                    }

                    for (var j = 0; j < digitalPoint.Count.Length; j++)
                    {
                        var loggerTime = digitalPoint.TimeStamp;
                        loggerTime = loggerTime.AddHours(TimeZone);

                        var tempTimeStamp = loggerTime.AddMilliseconds(j * digitalPoint.SampleRateMs);

                        if (rowData.TimestampContainsChannel(tempTimeStamp, exportChannel))
                        {
                            if (!hasBeenWarned)
                            {
                                hasBeenWarned = true;

                                _MessageLogger.LogWarningMessage("Duplicate datapoints found during sample export for channel "+ digitalPoint.Channel + " at timestamp: " + (digitalPoint.TimeStamp.AddHours(TimeZone)).ToString("yyyy-MM-dd HH:mm:ss"));
                            }
                        }
                        else
                        {
                            switch ((SVDataType)dataPoint.SensorHistory.DataType)
                            {
                                case SVDataType.PulseGeneric_RateOfChange:
                                case SVDataType.RelativeHumidityRate:
                                case SVDataType.TemperatureRate:
                                    // Rate types treat the count as hundredths, with unit scale
                                    // and an offset of vane mounting angle plus boom angle (0 when
                                    // there is no boom angle). The result is wrapped modulo 360,
                                    // so a transfer result of 370 is stored as 10.
                                    rowData.Add(tempTimeStamp, exportChannel, RawScaling.TransferFunction(digitalPoint.Count[j] / 100d,
                                                                                                       1,
                                                                                                       dataPoint.SensorHistory.VaneMountingAngle + (dataPoint.SensorHistory.BoomAngle ?? 0)) % 360);
                                    break;

                                case SVDataType.PulseGeneric:
                                case SVDataType.SCMAnalog:
                                    // Analog path: the count is turned into volts using the daily
                                    // point's ADC reference and maximum, passed through SCMScale
                                    // for the history's SCM type, then through the scale factor
                                    // and offset.
                                    rowData.Add(tempTimeStamp, exportChannel,
                                        RawScaling.TransferFunction(
                                            RawScaling.SCMScale(
                                                RawScaling.RawToVolts(digitalPoint.Count[j], dailydatapoint.ADCRefVoltage,
                                                    dailydatapoint.ADCMaxValue), dataPoint.SensorHistory.SCMType),
                                            dataPoint.SensorHistory.ScaleFactor, dataPoint.SensorHistory.Offset));
                                    break;

                                case SVDataType.SerialSensorRead:
                                    // The definition is looked up app-wide by device id and
                                    // register address. If none is found, only a warning is logged
                                    // and no value is stored, so the cell ends up blank rather
                                    // than "N/A".
                                    var serialSensorChannelDefinition =
                                        SymProAppContext.Instance.SensorConfigurationFactory
                                            .GetSerialChannelDefinition(dataPoint.SensorHistory.DeviceId,
                                                dataPoint.SensorHistory.RegisterAddress);

                                    if (serialSensorChannelDefinition != null)
                                    {
                                        var scaledvalue = DataPointsSVGeneric.ScaleModbusDataType(
                                            serialSensorChannelDefinition.DataType,
                                            serialSensorChannelDefinition.ScalingDivisor,
                                            serialSensorChannelDefinition.ScalingDataType, ExportMode.Default,
                                            dataPoint.SensorHistory, digitalPoint.Count[j]);

                                        rowData.Add(tempTimeStamp, exportChannel, scaledvalue);
                                    }
                                    else
                                    {
                                        _MessageLogger.LogWarningMessage("Unable to scale modbus value found during sample export for channel " + digitalPoint.Channel + " at timestamp: " + (digitalPoint.TimeStamp.AddHours(TimeZone)).ToString("yyyy-MM-dd HH:mm:ss") + " DeviceId=" + dataPoint.SensorHistory.DeviceId + " Starting Register=" + dataPoint.SensorHistory.RegisterAddress);
                                    }

                                    break;

                                case SVDataType.PulseFast:
                                    // Fast pulse counts are scaled by ScaleCalculatedDataType in
                                    // default export mode from the sensor history.
                                    var fastValue = DataPointsSVGeneric.ScaleCalculatedDataType(ExportMode.Default,
                                        dataPoint.SensorHistory, digitalPoint.Count[j]);

                                    rowData.Add(tempTimeStamp, exportChannel, fastValue);
                                    break;
                                case SVDataType.SVDigital:
                                    // The Steinhart-Hart math type treats the count as hundredths. Other digital
                                    // types use the analog voltage path.
                                    if (dataPoint.SensorHistory.MathType == (byte)ChannelMathType.SteinhartHartThermistor)
                                    {
                                        // For example, a count of 2534 enters the transfer
                                        // function as 25.34.
                                        rowData.Add(tempTimeStamp, exportChannel, RawScaling.TransferFunction(digitalPoint.Count[j] * 0.01, dataPoint.SensorHistory.ScaleFactor, dataPoint.SensorHistory.Offset));
                                    }
                                    else
                                    {
                                        rowData.Add(tempTimeStamp, exportChannel,
                                            RawScaling.TransferFunction(
                                                RawScaling.SCMScale(
                                                    RawScaling.RawToVolts(digitalPoint.Count[j],
                                                        dailydatapoint.ADCRefVoltage,
                                                        dailydatapoint.ADCMaxValue), dataPoint.SensorHistory.SCMType),
                                                dataPoint.SensorHistory.ScaleFactor, dataPoint.SensorHistory.Offset));
                                    }

                                    break;
                                default:
                                    // Unrecognised data types still mark the timestamp as used for
                                    // this channel, and the writer prints "N/A".
                                    rowData.Add(tempTimeStamp, exportChannel,null);
                                    break;

                            }
                        }
                    }
                }
            }
        }

        #endregion


        #region private functions

        /// <summary>
        /// Returns true only when at least one row was collected and Cancel was not set. Otherwise
        /// the destination file is left untouched.
        /// </summary>
        private bool ProcessFiles(string destinationFile, List<string> fileNames, SampleExporterRowSets rowData,
            uint[] key)
        {
            var currentFileIndex = 0;

            var channels = new HashSet<int>();
            
            // Histories for matching raw points. A second set, fetched with true, is used later
            // for the column headers.
            var sortedHistories = SensorHistoryUtilities.GetSortedHistories(SymPROSite, false);

            // Files are processed in order of their names, sorted as strings under the thread
            // culture that DumpSamples set.
            foreach (var fileName in fileNames
                .OrderBy(fileName => fileName)
                .ToList())
            {
                if (Cancel)
                {
                    break;
                }

                // Progress counts files already started. With 4 files it reports 0, 25, 50 and 75
                // before each one. A true reply throws OperationCanceledException.
                if (RaiseProgress((byte) (currentFileIndex*100.0/fileNames.Count), 0))
                {
                    throw new OperationCanceledException();
                }

                currentFileIndex++;

                // The key is passed through so the reader can decrypt archived raw data.
                var dataPointFile = new RawFileReader().ReadFile(fileName, false, true, key);

                ProcessFile(rowData, channels, sortedHistories, dataPointFile, key);
            }

            if ((rowData.RowCount > 0) && (!Cancel))
            {
                // Any existing file at the destination is deleted and a new one is created.
                if (File.Exists(destinationFile))
                {
                    File.Delete(destinationFile);
                }

                using (var sw = new StreamWriter(destinationFile))
                {
                    var callingAssemblyInfo = new CallingAssemblyInfo(CallingAssembly.SymphonieProDesktop, Utilities.GetFormattedSoftwareVersion());

                    // The descriptive header, the device history for StartUTC–StopUTC and the
                    // sensor history sections come before the "Data" marker line.
                    sw.Write(ExportSensorHistoryUtilities.GetDescriptiveHeaderSections(callingAssemblyInfo,
                        SymPROSite.DataStore.Descriptor, DataExportClass.Samples, null, null,
                        ExportScaleMode, TimeZone,  new ExportConfiguration()));
                    sw.Write(ExportUtilities.GetDeviceHistorySection(TimeZone,
                        SymPROSite.DataStore.GetDistinctLoggerSerials(StartUTC, StopUTC),
                        SymPROSite.DataStore.GetDistinctIPackSerials(StartUTC, StopUTC),
                        SymPROSite.CommonDescriptor.Identification.CommissionDate,
                        new ExportConfiguration()));
                    ExportUtilities.WriteSensorHistorySection(sw, SymPROSite, StartUTC, StopUTC, TimeZone,
                        new ExportConfiguration());

                    sw.WriteLine("Data");

                    sw.Flush();

                    // Sorting fixes one channel order, so the header columns and every data row
                    // line up.
                    var channelList = channels.ToList();

                    channelList.Sort();

                    var headerBuilder = new StringBuilder();

                    headerBuilder.Append("Timestamp");
                    var sampleSortedHistories = SensorHistoryUtilities.GetSortedHistories(SymPROSite, true);

                    foreach (var channelNo in channelList)
                    {
                        // Each column header comes from the history in effect at StartUTC, taken
                        // from the sample-mode histories.
                        var correctHistory =
                            ExportSensorHistoryUtilities.SelectCorrectSensorHistory(channelNo, StartUTC,
                                sampleSortedHistories);

                        headerBuilder.Append(ExportSensorHistoryUtilities.GetSampleColumnHeader(correctHistory));
                    }

                    sw.WriteLine(headerBuilder.ToString());

                    int counter = 0;

                    var builder = new StringBuilder();

                    // Rows are pulled from rowData one set at a time, and each set is cleared once
                    // it has been written.
                    for (var currentRow = rowData.GetFirstSetOfRows(); currentRow != null; currentRow = rowData.GetNextSetOfRows())
                    {
                        foreach (var row in currentRow)
                        {
                            builder.Clear();

                            counter++;

                            // Stage 1 progress is the share of rows written: row 50 of 200 reports
                            // 25.
                            if (RaiseProgress(
                                (byte) (((double) counter/rowData.RowCount)*100),
                                1))
                            {
                                throw new OperationCanceledException();
                            }

                            //write out the data row
                            builder.Append(row.Key.ToString("yyyy-MM-dd HH:mm:ss.fff"));

                            // For each channel in the column order, a value is written with six
                            // decimals, "N/A" marks a sample that could not be scaled, and a bare
                            // tab marks a channel with no sample at that timestamp. For example:
                            // "…12:00:01.500\t3.250000\tN/A\t".
                            foreach (var key1 in channelList)
                            {
                                if (row.Value.ContainsKey(key1))
                                {
                                    if (row.Value[key1].HasValue)
                                    {
                                        builder.Append("\t" + row.Value[key1].Value.ToString("0.000000"));
                                    }
                                    else
                                    {
                                        builder.Append("\tN/A");
                                    }
                                }
                                else
                                {
                                    builder.Append("\t");
                                }
                            }

                            sw.WriteLine(builder.ToString());
                        }

                        currentRow.Clear();
                    }
                    
                    sw.Close();
                }

                return true;
            }
            
            // Reached when nothing was collected or the export was cancelled.
            return false;
        }


        #endregion
    }
}
