/*
 * Turns one parsed logger package into five parallel tables of per-channel grid rows: average,
 * standard deviation, minimum, maximum, and deviation divided by average. The constructor maps the
 * package to repository types and builds sensor histories from the daily channel records. It
 * scales the raw statistics through SensorHistoryUtilities, shifts every timestamp by the logger's
 * time-zone offset, and files each value into its channel's row keyed by time. A battery row built
 * from the diagnostic records is then put first in the average, minimum and maximum tables. Each
 * row is then filled out against sorted timestamp lists, one set for grid columns and one for
 * chart series, and rows with no grid values can be dropped.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.LoggerApp.SymPro.MeasurementData;
using System.Collections;
using EventItem = Belmeto.Logger.Parser.SymphoniePro.EventItem;
using DailySerialChannel = Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints.DailySerialChannel;
using DailyCalculatedChannel = Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints.DailyCalculatedChannel;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    using Package = Belmeto.Logger.Repository.SymphoniePro.Types.Package;
    /// <summary>
    /// All results are computed once in the constructor; the table properties have no setters, but
    /// the lists and rows they return stay mutable.
    /// </summary>
    public class QVDataFormatter
    {
        /// <summary>
        /// precision is the number of decimal places used by each row's Data strings; passing false
        /// for showUnusedChannels removes rows whose grid values are all null.
        /// </summary>
        public QVDataFormatter(IPackage sourcePackage, Boolean showUnusedChannels, int precision)
        {
            LoggerPackage = sourcePackage;
            // The repository form of the package is needed as context when the daily record is
            // mapped below.
            Package _dbLoggerPackage = Mapper.MapToSymphoniePackage(LoggerPackage);
            TableAverage = new List<SVGridRow>();
            TableSd = new List<SVGridRow>();
            TableMin = new List<SVGridRow>();
            TableMax = new List<SVGridRow>();
            TableTI = new List<SVGridRow>();

            HashSet<DateTime> _dataPointTimeStampSet = new HashSet<DateTime>();
            HashSet<DateTime> _diagnosticTimeStampSet = new HashSet<DateTime>();

            List<SVChannel> _svChannel = LoggerPackage.DataPoints.OfType<SVChannel>().ToList();
            // Only the first parsed DailySVLogger is used; when the package has none,
            // FirstOrDefault hands null to MapDP.
            Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger _dbDailySVLogger = (Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger)Mapper.MapDP(LoggerPackage.DataPoints.OfType<Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints.DailySVLogger>().FirstOrDefault(), _dbLoggerPackage);

            // ScaleFromFile takes daily records keyed by package ID; here the list holds just this
            // one.
            SortedList<int, Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger> _DailySVLoggers
            = new SortedList<int, Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger>
            {
                        {_dbDailySVLogger.PackageID, _dbDailySVLogger }
            };
            
            // TimeZoneQuarterHour is divided by 4.0, so the fraction is kept: 6 gives 1.5 hours,
            // -20 gives -5.0.
            TimeZoneOffset = _dbDailySVLogger.TimeZoneQuarterHour / 4.0;
            // This static field is shared by every SVGridRow, so each new formatter overwrites the
            // value for all rows, including rows of earlier formatters.
            SVGridRow.TimeZoneOffset = TimeZoneOffset;
            // The passed package is changed in place: the header takes the shifted package time,
            // and each event is shifted, so a second formatter built over the same package shifts
            // the events again.
            LoggerPackage.Header.TimeStamp = LoggerPackage.TimeStamp.AddHours(TimeZoneOffset);
            foreach (EventItem eItm in LoggerPackage.Events)
            {
                eItm.TimeStamp = eItm.TimeStamp.AddHours(TimeZoneOffset);
            }


            // Histories are keyed by channel number and supply the names, serial numbers and
            // scaling metadata used below.
            SortedDictionary<int, SensorHistory> _dbSensorHistories = GetSensorHistoriesFromPackage(LoggerPackage, _dbDailySVLogger);
            // Scaled points come back as several data-point classes, which the typed loops below
            // pick apart.
            List<Belmeto.Logger.Repository.SymphoniePro.DataPoint> _dbDataPointSVs = SensorHistoryUtilities.ScaleFromFile(_svChannel, _dbSensorHistories, _DailySVLoggers, ExportMode.Minute1);

            // Builds exactly 111 rows per table, one for each of channels 1 to 111; row index i
            // holds channel i + 1, which is why the loops below index with Channel - 1.
            for (int i = 0; i <= 110; i++)
            {
                String chName = string.Empty;
                String chSN = string.Empty;
                Decimal? chHt = null;
                Double? chBmBr = null;
                Double? chSc = null;
                Double? chOffset = null;
                short? dataType = null;
                String chCm = string.Empty;
                byte? chClient = null;
                // A channel without a history gets a "No Sensor" header and leaves every metadata
                // field empty or null.
                if (_dbSensorHistories.ContainsKey(i + 1))
                {
                    chName = (i + 1) + " - " + _dbSensorHistories[i + 1].Description;
                    chSN = _dbSensorHistories[i + 1].SerialNumber;
                    chHt = _dbSensorHistories[i + 1].Height;
                    chBmBr = _dbSensorHistories[i + 1].BoomAngle;
                    chSc = _dbSensorHistories[i + 1].ScaleFactor;
                    dataType = _dbSensorHistories[i + 1].DataType;
                    chOffset = _dbSensorHistories[i + 1].Offset;
                    // Only channels 27 through 99 show a port name (looked up as a UI string) and
                    // a client address; other channels leave them empty.
                    if ((i+1) >= 27  &&  (i+1) < 100)
                    {
                        chCm = App.GetUIString(((Rs485SerialPort)_dbSensorHistories[i + 1].CommPort).GetResourceKeyID(), false);
                        chClient = _dbSensorHistories[i + 1].SlaveAddress;
                    }
                }
                else
                {
                    chName = (i + 1) + " - No Sensor";
                }
                // Each table gets its own row object with the same metadata, because every row
                // holds separate sparse data.
                TableAverage.Add(new SVGridRow(chName, chSN, precision, chHt, chBmBr, chSc, chOffset, chCm, chClient, dataType));
                TableSd.Add(new SVGridRow(chName, chSN, precision, chHt, chBmBr, chSc, chOffset, chCm, chClient, dataType));
                TableMin.Add(new SVGridRow(chName, chSN, precision, chHt, chBmBr, chSc, chOffset, chCm, chClient, dataType));
                TableMax.Add(new SVGridRow(chName, chSN, precision, chHt, chBmBr, chSc, chOffset, chCm, chClient, dataType));
                TableTI.Add(new SVGridRow(chName, chSN, precision, chHt, chBmBr, chSc, chOffset, chCm, chClient, dataType));
            }


            // Anemometer points fill all five tables. An out-of-range Channel throws
            // ArgumentOutOfRangeException. A second point for the same channel and shifted time
            // makes SortedDictionary.Add throw.
            foreach (DataPointsSVAnemometer aDpSv in _dbDataPointSVs.OfType<DataPointsSVAnemometer>())
            {
                // Every point is shifted in place, and its time is recorded for the grid's column
                // set.
                aDpSv.TimeStamp = aDpSv.TimeStamp.AddHours(TimeZoneOffset);
                _dataPointTimeStampSet.Add(aDpSv.TimeStamp);
                TableAverage[aDpSv.Channel - 1]._SparseData.Add(aDpSv.TimeStamp, aDpSv.ScaledValues.Average);
                TableSd[aDpSv.Channel - 1]._SparseData.Add(aDpSv.TimeStamp, aDpSv.ScaledValues.Sd);
                TableMin[aDpSv.Channel - 1]._SparseData.Add(aDpSv.TimeStamp, aDpSv.ScaledValues.Minimum);
                TableMax[aDpSv.Channel - 1]._SparseData.Add(aDpSv.TimeStamp, aDpSv.ScaledValues.Maximum);
                // Sd 0.8 over Average 8.0 gives 0.1; an average of 0 yields 0 instead of dividing
                // by zero.
                Double _ti = aDpSv.ScaledValues.Average != 0 ? aDpSv.ScaledValues.Sd / aDpSv.ScaledValues.Average : 0;
                TableTI[aDpSv.Channel - 1]._SparseData.Add(aDpSv.TimeStamp, _ti);
            }

            // Generic points fill every table except TableTI.
            foreach (DataPointsSVGeneric aDpSv in _dbDataPointSVs.OfType<DataPointsSVGeneric>())
            {
                aDpSv.TimeStamp = aDpSv.TimeStamp.AddHours(TimeZoneOffset);
                _dataPointTimeStampSet.Add(aDpSv.TimeStamp);
                TableAverage[aDpSv.Channel - 1]._SparseData.Add(aDpSv.TimeStamp, aDpSv.ScaledValues.Average);
                TableSd[aDpSv.Channel - 1]._SparseData.Add(aDpSv.TimeStamp, aDpSv.ScaledValues.Sd);
                TableMin[aDpSv.Channel - 1]._SparseData.Add(aDpSv.TimeStamp, aDpSv.ScaledValues.Minimum);
                TableMax[aDpSv.Channel - 1]._SparseData.Add(aDpSv.TimeStamp, aDpSv.ScaledValues.Maximum);
            }

            // Simple points carry only an average.
            foreach (DataPointsSVSimple aDpSv in _dbDataPointSVs.OfType<DataPointsSVSimple>())
            {
                aDpSv.TimeStamp = aDpSv.TimeStamp.AddHours(TimeZoneOffset);
                _dataPointTimeStampSet.Add(aDpSv.TimeStamp);
                TableAverage[aDpSv.Channel - 1]._SparseData.Add(aDpSv.TimeStamp, aDpSv.ScaledValues.Average);
            }

            // Totalizer points put their Total into the average table, since they have no average
            // of their own.
            foreach (DataPointsSVTotalizer aDpSv in _dbDataPointSVs.OfType<DataPointsSVTotalizer>())
            {
                aDpSv.TimeStamp = aDpSv.TimeStamp.AddHours(TimeZoneOffset);
                _dataPointTimeStampSet.Add(aDpSv.TimeStamp);
                TableAverage[aDpSv.Channel - 1]._SparseData.Add(aDpSv.TimeStamp, aDpSv.ScaledValues.Total);
            }

            // Vane points fill only the average and deviation tables.
            foreach (DataPointsSVVane aDpSv in _dbDataPointSVs.OfType<DataPointsSVVane>())
            {
                aDpSv.TimeStamp = aDpSv.TimeStamp.AddHours(TimeZoneOffset);
                _dataPointTimeStampSet.Add(aDpSv.TimeStamp);
                TableAverage[aDpSv.Channel - 1]._SparseData.Add(aDpSv.TimeStamp, aDpSv.ScaledValues.Average);
                TableSd[aDpSv.Channel - 1]._SparseData.Add(aDpSv.TimeStamp, aDpSv.ScaledValues.Sd);
            }
            // Battery rows have no sensor metadata and exist only for average, minimum and
            // maximum; TableSd and TableTI get no battery row.
            SVGridRow _bat12VTableAverage = new SVGridRow(App.GetUIString("Battery12V", false), string.Empty, precision, null, null, null, null, null, null, null);
            SVGridRow _bat12VTableMin = new SVGridRow(App.GetUIString("Battery12V", false), string.Empty, precision, null, null, null, null, null, null, null);
            SVGridRow _bat12VTableMax = new SVGridRow(App.GetUIString("Battery12V", false), string.Empty, precision, null, null, null, null, null, null, null);
            // Diagnostic times are shifted into a local, so these points keep their stored times,
            // and the times go into their own set.
            foreach (DiagnosticDataPoint aDiag in LoggerPackage.DataPoints.OfType<DiagnosticDataPoint>())
            {
                DateTime _tmStamp = aDiag.TimeStamp.AddHours(TimeZoneOffset);
                _diagnosticTimeStampSet.Add(_tmStamp);
                _bat12VTableAverage._SparseData.Add(_tmStamp, aDiag.Batt12VAvg);
                _bat12VTableMin._SparseData.Add(_tmStamp, aDiag.Batt12VMin);
                _bat12VTableMax._SparseData.Add(_tmStamp, aDiag.Batt12VMax);
            }
            // Inserting at index 0 moves channel n to index n in these three tables, while TableSd
            // and TableTI keep channel n at index n - 1.
            TableAverage.Insert(0, _bat12VTableAverage);
            TableMin.Insert(0, _bat12VTableMin);
            TableMax.Insert(0, _bat12VTableMax);


            

            // Grid columns cover every time seen in either the data points or the diagnostics.
            HashSet<DateTime> _timeStamps = new HashSet<DateTime>(_dataPointTimeStampSet);
            _timeStamps.UnionWith(_diagnosticTimeStampSet);

            TimeStamps = _timeStamps.ToList();
            TimeStamps.Sort();

            // Channel rows chart only at data-point times and the battery row only at diagnostic
            // times, so each needs its own sorted list.
            _dataPointTimeStamps = _dataPointTimeStampSet.ToList(); 
            _dataPointTimeStamps.Sort();
            _diagnosticTimeStamps = _diagnosticTimeStampSet.ToList(); 
            _diagnosticTimeStamps.Sort();

            // Starting at 1 skips the battery row; in TableTI and TableSd the same start skips
            // channel 1, which is handled after these loops.
            for (int i = 1; i < TableAverage.Count; i++)
            {
                TableAverage[i].DeSparse(TimeStamps);
                TableMin[i].DeSparse(TimeStamps);
                TableMax[i].DeSparse(TimeStamps);
                TableAverage[i].DeSparseChart(_dataPointTimeStamps);
                TableMin[i].DeSparseChart(_dataPointTimeStamps);
                TableMax[i].DeSparseChart(_dataPointTimeStamps);
            }
            for (int i = 1; i < TableTI.Count; i++)
            {
                TableTI[i].DeSparse(TimeStamps);
                TableSd[i].DeSparse(TimeStamps);
                TableTI[i].DeSparseChart(_dataPointTimeStamps);
                TableSd[i].DeSparseChart(_dataPointTimeStamps);
            }
            // Index 0 here is the battery row, charted on diagnostic times.
            TableAverage[0].DeSparse(TimeStamps);
            TableMin[0].DeSparse(TimeStamps);
            TableMax[0].DeSparse(TimeStamps);
            TableAverage[0].DeSparseChart(_diagnosticTimeStamps);
            TableMin[0].DeSparseChart(_diagnosticTimeStamps);
            TableMax[0].DeSparseChart(_diagnosticTimeStamps);
            // In TableTI and TableSd index 0 is channel 1, so it is charted on data-point times
            // like the other channel rows.
            TableTI[0].DeSparse(TimeStamps);
            TableSd[0].DeSparse(TimeStamps);
            TableTI[0].DeSparseChart(_dataPointTimeStamps);
            TableSd[0].DeSparseChart(_dataPointTimeStamps);
              
            // Runs after filling because IsEmpty reads the filled grid values; an all-null battery
            // row is dropped too.
            if (!showUnusedChannels)
            {
                RemoveUnusedChannels(TableAverage);
                RemoveUnusedChannels(TableSd);
                RemoveUnusedChannels(TableMin);
                RemoveUnusedChannels(TableMax);
                RemoveUnusedChannels(TableTI);
            }
        }

        /// <summary>
        /// Hours added to every timestamp; it is also copied into SVGridRow's static field.
        /// </summary>
        public double TimeZoneOffset { get; set; }

        /// <summary>
        /// Sorted union of all shifted times; entry k lines up with entry k of every row's Data.
        /// </summary>
        public List<DateTime> TimeStamps { get; }

        private List<DateTime> _dataPointTimeStamps;
        private List<DateTime> _diagnosticTimeStamps;

        /// <summary>
        /// One table row: sensor metadata formatted as strings, values keyed by time, and filled
        /// lists built from that data for the grid and the chart.
        /// </summary>
        public class SVGridRow
        {
            private List<DateTime> _TimeStamps;
            private List<DateTime> _ChartTimeStamps;
            private String _PrecisionFormat;
            private String _SerialNumber;
            private Decimal? _Height;
            private Double? _BoomBearing;
            private Double? _Scale;
            private Double? _Offset;
            private String _CommPort;
            private byte? _ClientAddress;
            private SVDataType? _DataType;


            /// <summary>
            /// Public so the formatter can write to it directly; keys are shifted times, and each
            /// key may be added only once.
            /// </summary>
            public SortedDictionary<DateTime, Double> _SparseData = new SortedDictionary<DateTime, Double>();
            private List<Double?> _Data = new List<Double?>();
            private List<Double?> _ChartData = new List<Double?>();


            /// <summary>
            /// dataType is cast through byte, so only its low byte picks the SVDataType. precision
            /// 3 builds "000"; zero or a negative value leaves the format empty.
            /// </summary>
            public SVGridRow(String rowHeader, String serialNumber, int precision, Decimal? height, Double? boomBearing, Double? scale, Double? offset, String commPort, byte? clientAddress, short? dataType)
            {
                RowHeader = rowHeader;
                _PrecisionFormat = string.Empty;
                _SerialNumber = serialNumber;
                _Height = height;
                _BoomBearing = boomBearing;
                _Scale = scale;
                _Offset = offset;
                _CommPort = commPort;
                _ClientAddress = clientAddress;
                if (dataType.HasValue)
                {
                    _DataType = (SVDataType)(byte)dataType;
                }

                for (int i = 1; i <= precision; i++)
                {
                    _PrecisionFormat += "0";
                }
            }

            /// <summary>
            /// Appends one entry per timestamp, in order, with null where this row has no value:
            /// times [t1,t2,t3] and sparse data {t2: 5.0} give [null, 5.0, null]. It appends rather
            /// than replaces, so a second call would double the list.
            /// </summary>
            public void DeSparse(List<DateTime> timeStamps)
            {
                // A reference to the caller's list is kept, not a copy.
                _TimeStamps = timeStamps;
                foreach (DateTime timeStamp in _TimeStamps)
                {
                    if (_SparseData.ContainsKey(timeStamp))
                    {
                        _Data.Add(_SparseData[timeStamp]);
                    }
                    else
                    {
                        _Data.Add(null);
                    }
                }
            }

            /// <summary>
            /// Same filling as DeSparse, but into the chart list, which StampedData pairs with
            /// these timestamps.
            /// </summary>
            public void DeSparseChart(List<DateTime> timeStamps)
            {
                _ChartTimeStamps = timeStamps;
                foreach (DateTime timeStamp in _ChartTimeStamps)
                {
                    if (_SparseData.ContainsKey(timeStamp))
                    {
                        _ChartData.Add(_SparseData[timeStamp]);
                    }
                    else
                    {
                        _ChartData.Add(null);
                    }
                }
            }

            /// <summary>
            /// True when no grid value is present, including when DeSparse was never called; chart
            /// values are not checked.
            /// </summary>
            public Boolean IsEmpty()
            {
                Boolean _includeSV = false;
                foreach (Double? dataVal in _Data)
                {
                    if (dataVal != null)
                    {
                        _includeSV = true;
                        break;
                    }
                }
                return (!_includeSV);
            }

            public String RowHeader { get; set; }
            public String SerialNumber { get { return _SerialNumber; } }

            public String CommPort { get { return _CommPort; } }

            /// <summary>
            /// Each metadata property returns an empty string when its value is null.
            /// </summary>
            public String ClientAddress { get { return _ClientAddress != null ? _ClientAddress.Value.ToString("0") : string.Empty; } }

            public String Height { get { return _Height != null ? _Height.Value.ToString("0.00") : string.Empty; } }

            public String BoomBearing { get { return _BoomBearing != null ? _BoomBearing.Value.ToString("0.0") : string.Empty; } }

            /// <summary>
            /// Vane rows show four decimals and all other rows five; a row with no data type counts
            /// as non-vane.
            /// </summary>
            public String Scale { get { return _Scale != null ? (_DataType != null && _DataType == SVDataType.Vane) ? _Scale.Value.ToString("0.0000") : _Scale.Value.ToString("0.00000") : string.Empty; } }
            public String Offset { get { return _Offset != null ? (_DataType != null && _DataType == SVDataType.Vane) ? _Offset.Value.ToString("0.0000") : _Offset.Value.ToString("0.00000") : string.Empty; } }

            /// <summary>
            /// Builds new strings on each read. With precision 2 the format is "0.00", so 3.14159
            /// becomes "3.14"; with no precision the default double formatting is used. Null values
            /// become empty strings.
            /// </summary>
            public List<String> Data
            {
                get
                {
                    List<String> _retData = new List<String>();
                    foreach (Double? dat in _Data)
                    {
                        if (dat == null)
                        {
                            _retData.Add(string.Empty);
                        }
                        else
                        {
                            if (_PrecisionFormat == string.Empty)
                            {
                                // no decimals 
                                _retData.Add(dat.Value.ToString());
                            }
                            else
                            {
                                _retData.Add(dat.Value.ToString("0." + _PrecisionFormat));
                            }
                        }
                    }
                    return (_retData);
                }
            }

            /// <summary>
            /// Immutable pairing of one chart time with its possibly null value.
            /// </summary>
            public class StampedDatum
            {
                private DateTime _TimeStamp;
                private Double? _Datum;
                public DateTime TimeStamp
                {
                    get
                    {
                        return _TimeStamp;
                    }
                }
                public Double? Datum
                {
                    get
                    {
                        return _Datum;
                    }
                }

                public StampedDatum(DateTime timestamp, Double? datum)
                {
                    _TimeStamp = timestamp;
                    _Datum = datum;
                }
            }

            /// <summary>
            /// Zip pairs times and values by position and stops at the shorter list. Evaluation is
            /// deferred, but it throws ArgumentNullException when read before DeSparseChart has set
            /// the timestamps.
            /// </summary>
            public IEnumerable<StampedDatum> StampedData
            {
                get
                {
                    return _ChartTimeStamps.Zip(_ChartData, (stamp, dat) =>
                    {
                        return new StampedDatum(stamp, dat);
                    }
                    );
                }
            }

            /// <summary>
            /// Static, so every row of every formatter shares one value; the formatter constructor
            /// sets it.
            /// </summary>
            public static double TimeZoneOffset;
        }

        /// <summary>
        /// After construction, the first row of the average, minimum and maximum tables is the
        /// battery row, unless it was removed as empty.
        /// </summary>
        public List<SVGridRow> TableAverage { get; }
        public List<SVGridRow> TableSd { get; }
        public List<SVGridRow> TableMin { get; }
        public List<SVGridRow> TableMax { get; }
        public List<SVGridRow> TableTI { get; }

        public IPackage LoggerPackage { get; set; }

        /// <summary>
        /// Maps each daily channel record of the four kinds to a history keyed by channel. Add
        /// throws if two records share a channel number, so each channel may appear once across all
        /// kinds.
        /// </summary>
        private SortedDictionary<int, SensorHistory> GetSensorHistoriesFromPackage(IPackage loggerPackage, Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger dbLoggerDaily)
        {
            SortedDictionary<int, SensorHistory> _sensorHistories = new SortedDictionary<int, SensorHistory>();
            foreach (DailyDigitalChannel dpDigital in loggerPackage.DataPoints.OfType<DailyDigitalChannel>())
            {
                _sensorHistories.Add(dpDigital.Channel, Mapper.MapToSymphonieSensorHistory(dpDigital, dbLoggerDaily));
            }
            foreach (DailyAnalogChannel dpAnalog in loggerPackage.DataPoints.OfType<DailyAnalogChannel>())
            {
                _sensorHistories.Add(dpAnalog.Channel, Mapper.MapToSymphonieSensorHistory(dpAnalog, dbLoggerDaily));
            }
            foreach (DailySerialChannel dpSerial in loggerPackage.DataPoints.OfType<DailySerialChannel>())
            {
                _sensorHistories.Add(dpSerial.Channel, Mapper.MapToSymphonieSensorHistory(dpSerial, dbLoggerDaily));
            }
            foreach (DailyCalculatedChannel dpCalc in loggerPackage.DataPoints.OfType<DailyCalculatedChannel>())
            {
                _sensorHistories.Add(dpCalc.Channel, Mapper.MapToSymphonieSensorHistory(dpCalc, dbLoggerDaily));
            }
            return (_sensorHistories);
        }
        /// <summary>
        /// Returns the stored history, or a new one with scale factor 1, offset 0 and boom angle 0
        /// for the channel, narrowed to byte.
        /// </summary>
        private static SensorHistory FindSensorHistory(IReadOnlyDictionary<int, SensorHistory> sensorHistories, short channel)
        {
            if (sensorHistories.ContainsKey(channel))
            {
                return (sensorHistories[channel]);
            }
            return new SensorHistory
            {
                ScaleFactor = 1.0,
                Offset = 0,
                BoomAngle = 0,
                SCMType = 0,
                Channel = (byte)channel
            };
        }

        /// <summary>
        /// Collects rows first and removes them afterwards, since removing while stepping forward
        /// by index would skip the row after each removal. Remove finds rows by reference, because
        /// SVGridRow does not override Equals.
        /// </summary>
        private void RemoveUnusedChannels(List<SVGridRow> sourceTable)
        {
            List<SVGridRow> _removeRows = new List<SVGridRow>();
            for (int i = 0; i < sourceTable.Count; i++)
            {
                if (sourceTable[i].IsEmpty())
                {
                    _removeRows.Add(sourceTable[i]);
                }
            }
            foreach (SVGridRow svr in _removeRows)
            {
                sourceTable.Remove(svr);
            }
        }
    }
}
