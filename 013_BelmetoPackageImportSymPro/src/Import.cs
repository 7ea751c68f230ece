/*
 * Imports one parsed logger package into a data store. ImportPackage skips a package already
 * stored under the same sequence number and source. Otherwise it maps and adds the package,
 * bulk-copies each kind of data point into its own table, and creates or updates site properties
 * from the package's last daily logger record. A finally block then writes a file record with time
 * range and per-channel counts. Problems are raised through the ImportError event rather than
 * thrown. CheckSensorHistory separately compares a package's channel settings with stored history
 * and returns pairs where something changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;
using Belmeto.Logger.Export.SymphoniePro;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Structures;
using Belmeto.SymProCommon;
using System.Text;
using System.Security.AccessControl;

namespace Belmeto.Package.Import.SymPro
{
    /// <summary>
    /// Holds no state besides the error event, so one instance can import several packages; mapping
    /// calls in ImportPackage receive this instance.
    /// </summary>
    public class Import
    {
        /// <summary>
        /// Raised for duplicate timestamps and duplicate sensor history; the arguments carry an
        /// error type, a channel number as text (empty for timestamps) and a timestamp formatted as
        /// yyyy-MM-dd HH:mm:ss.
        /// </summary>
        public event EventHandler<ImportErrorEventArgs> ImportError;

        public Import()
        {
        }

        private void OnImportError(ImportErrorEventArgs e)
        {
            // With no subscribers the error is dropped and the import continues.
            if (ImportError != null)
                ImportError(this, e);
        }

        /// <summary>
        /// Returns the stored package when one exists, the newly added package on success, or null
        /// when mapping fails; fileName and fileSize only reach the file record written in the
        /// finally block.
        /// </summary>
        public Belmeto.Logger.Repository.SymphoniePro.Types.Package ImportPackage(IDataStore datastore, IFileReadResult readPackageResult, string fileName = "", int fileSize = 0)
        {
            var localPackage = readPackageResult.RootPackage;

            // Header sequence number and source are cast to int and together identify a package in
            // the store.
            var package = datastore.GetPackage((int)localPackage.Header.SequenceNumber, (int)localPackage.Header.Source);
            // An already stored package returns before the try block, so nothing is copied and no
            // file record is written for it.
            if (package != null)
                return package;

            package = Belmeto.Logger.Export.SymphoniePro.Mapper.MapToSymphoniePackage(localPackage);
            // A null mapping also returns before the try block, leaving the store untouched.
            if (package == null)
                return null;
            try
            {
                // The package is added before any bulk copy, and every copy and the file record
                // take package.PackageID.
                datastore.Add(package);

                ReportDuplicateTimeStamps(readPackageResult.DuplicateTimeStampMessages);

                // Read before this package's daily loggers are copied, so it reflects the store as
                // it was before this import; it later decides whether location data may be
                // updated.
                var lastDailyLogger = datastore.GetLastDailyLogger();
                // Each copy selects one data point type with OfType, so a type that appears in
                // none of these copies is not stored.
                datastore.BulkCopy<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger>(LoggerTable.DailyLoggers, GetDailyLoggers(localPackage, package.PackageID));
                datastore.BulkCopy<DailySVDigitalChannel>(LoggerTable.DailyDigitalChannels, localPackage.DataPoints.OfType<DailyDigitalChannel>().Select(p => p.MapToDailySvDigitalChannel(package)).ToList());
                datastore.BulkCopy<DailySVAnalogChannel>(LoggerTable.DailyAnalogChannels, localPackage.DataPoints.OfType<DailyAnalogChannel>().Select(p => p.MapToDailySvAnalogChannel(this, package)).ToList());
                datastore.BulkCopy<Belmeto.Logger.Repository.SymphoniePro.Types.DailySerialChannel>(LoggerTable.DailySerialChannels, localPackage.DataPoints.OfType<Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints.DailySerialChannel>().Select(p => p.MapToDailySvSerialChannel(this, package)).ToList());
                var dailySVCalculatedChannels = localPackage.DataPoints.OfType<Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints.DailyCalculatedChannel>().Select(p => p.MapToDailySvCalculatedChannel(package)).ToList();
                datastore.BulkCopy<Belmeto.Logger.Repository.SymphoniePro.Types.DailyCalculatedChannel>(LoggerTable.DailyCalculatedChannels, dailySVCalculatedChannels);
                datastore.BulkCopy<DataPointsSVAnemometer>(LoggerTable.Anemometers, localPackage.DataPoints.OfType<AnemometerDataPoint>().Select(p => p.MapToSvAnemometerDataPoint(this, package)).ToList());
                datastore.BulkCopy<DataPointsSVGeneric>(LoggerTable.GenericChannels, localPackage.DataPoints.OfType<Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints.GenericDataPoint>().Select(p => p.MapToSvGenericDataPoint(this, package)).ToList());
                datastore.BulkCopy<DataPointsSVSimple>(LoggerTable.SimpleChannels, localPackage.DataPoints.OfType<SimpleDataPoint>().Select(p => p.MapToSvSimpleDataPoint(this, package)).ToList());
                datastore.BulkCopy<DataPointsSVTotalizer>(LoggerTable.Totalizers, localPackage.DataPoints.OfType<TotalizerDataPoint>().Select(p => p.MapToSvTotalizerDataPoint(this, package)).ToList());
                datastore.BulkCopy<DataPointsSVVane>(LoggerTable.Vanes, localPackage.DataPoints.OfType<VaneDataPoint>().Select(p => p.MapToSvVaneDataPoint(this, package)).ToList());
                datastore.BulkCopy<DailySVDiagnostic>(LoggerTable.DailyDiagnostics, localPackage.DataPoints.OfType<DailyDiagnostic>().Select(p => p.MapToDailySvDiagnostic(package)).ToList());
                datastore.BulkCopy<DataPointsSVRemoteComm>(LoggerTable.RemoteCommunications, localPackage.DataPoints.OfType<RemoteCommunicationDataPoint>().Select(p => p.MapToSvRemoteCommunicationDataPoint(this, package)).ToList());
                datastore.BulkCopy<DataPointsSVDiagnostic>(LoggerTable.Diagnostics, localPackage.DataPoints.OfType<DiagnosticDataPoint>().Select(p => p.MapToSvDiagnosticDataPoint(this, package)).ToList());
                datastore.BulkCopy<Belmeto.Logger.Repository.SymphoniePro.Types.EventItem>(LoggerTable.EventItems, localPackage.Events.Select(p => p.MapToEventItem(package)).ToList());
                // Site properties are created once, from the last daily logger record in package
                // order; Units is true only for metric, and DBVersion comes from the current
                // database spec constant.
                if (!datastore.HasSiteProperty && localPackage.DataPoints.OfType<Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints.DailySVLogger>().Any())
                {
                    var lastLogger = localPackage.DataPoints.OfType<Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints.DailySVLogger>().Last();
                    datastore.Add(new SiteProperty() { SiteNumber = (int)lastLogger.SiteDesc.SiteNumber, SiteDescription = lastLogger.SiteDesc.SiteDescription, Project = lastLogger.SiteDesc.Project,
                     Location=lastLogger.SiteDesc.Location, Latitude = lastLogger.SiteDesc.DegLat,Longitude = lastLogger.SiteDesc.DegLon, Elevation = (double)lastLogger.SiteDesc.AltInMeters,
                     Timezone = (decimal)lastLogger.SiteDesc.TimeZoneOffset, Units = lastLogger.SiteDesc.Units==SvUnits.Metric, RemoteMode=4, DBVersion = (decimal)DataStoreUtilities.CURRENT_DATABASE_SPEC});
                }
                // This also runs right after the site property above is created, so a new site may
                // be updated by the same package.
                if (datastore.HasSiteProperty)
                {
                    // When the store had no daily logger before this import, it is read again and
                    // now includes the records just copied.
                    if (lastDailyLogger == null)
                    {
                        lastDailyLogger = datastore.GetLastDailyLogger();
                    }

                    // A site with LockLocationInfo set keeps its latitude, longitude and
                    // elevation.
                    if (!datastore.GetSiteProperty().LockLocationInfo && lastDailyLogger != null)
                    {
                        // Last() requires at least one daily logger record in the package.
                        var lastLogger = localPackage.DataPoints.OfType<Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints.DailySVLogger>().Last();
                        // Only a package at least as recent as the stored latest logger updates
                        // location; importing an older package after a newer one leaves it
                        // unchanged.
                        if (lastLogger.TimeStamp >= lastDailyLogger.TimeStamp)
                        {
                            datastore.UpdateSiteProperty(lastLogger.SiteDesc.DegLat, lastLogger.SiteDesc.DegLon, (double)lastLogger.SiteDesc.AltInMeters);
                        }
                    }
                }
            }
            finally
            {
                // Runs whether the copies succeed or throw, so a file record is stored even for a
                // partial import; any exception still propagates afterwards.
                var file = new Belmeto.Logger.Repository.SymphoniePro.Types.File();
                file.FileName = fileName;
                file.FileSize = fileSize;
                file.ImportDate = DateTime.UtcNow;
                file.PackageID = package.PackageID;

                // Sorting by timestamp makes First and Last the earliest and latest channel data
                // points.
                var channalizedDataPoints = localPackage.DataPoints.OfType<SVChannel>().OrderBy(p => p.TimeStamp).ToList();
                // With no channel data points the time range and counts keep the File type's
                // defaults.
                if (channalizedDataPoints.Any())
                {
                    file.FirstDatapoint = channalizedDataPoints.First().TimeStamp;
                    file.LastDatapoint = channalizedDataPoints.Last().TimeStamp;
                    // Only channels 1 to 26 are counted, and each count is cast to short, which in
                    // the default unchecked context wraps above 32767.
                    file.DatapointCountCh1 = (short)channalizedDataPoints.Count(p => p.Channel == 1);
                    file.DatapointCountCh2 = (short)channalizedDataPoints.Count(p => p.Channel == 2);
                    file.DatapointCountCh3 = (short)channalizedDataPoints.Count(p => p.Channel == 3);
                    file.DatapointCountCh4 = (short)channalizedDataPoints.Count(p => p.Channel == 4);
                    file.DatapointCountCh5 = (short)channalizedDataPoints.Count(p => p.Channel == 5);
                    file.DatapointCountCh6 = (short)channalizedDataPoints.Count(p => p.Channel == 6);
                    file.DatapointCountCh7 = (short)channalizedDataPoints.Count(p => p.Channel == 7);
                    file.DatapointCountCh8 = (short)channalizedDataPoints.Count(p => p.Channel == 8);
                    file.DatapointCountCh9 = (short)channalizedDataPoints.Count(p => p.Channel == 9);
                    file.DatapointCountCh10 = (short)channalizedDataPoints.Count(p => p.Channel == 10);
                    file.DatapointCountCh11 = (short)channalizedDataPoints.Count(p => p.Channel == 11);
                    file.DatapointCountCh12 = (short)channalizedDataPoints.Count(p => p.Channel == 12);
                    file.DatapointCountCh13 = (short)channalizedDataPoints.Count(p => p.Channel == 13);
                    file.DatapointCountCh14 = (short)channalizedDataPoints.Count(p => p.Channel == 14);
                    file.DatapointCountCh15 = (short)channalizedDataPoints.Count(p => p.Channel == 15);
                    file.DatapointCountCh16 = (short)channalizedDataPoints.Count(p => p.Channel == 16);
                    file.DatapointCountCh17 = (short)channalizedDataPoints.Count(p => p.Channel == 17);
                    file.DatapointCountCh18 = (short)channalizedDataPoints.Count(p => p.Channel == 18);
                    file.DatapointCountCh19 = (short)channalizedDataPoints.Count(p => p.Channel == 19);
                    file.DatapointCountCh20 = (short)channalizedDataPoints.Count(p => p.Channel == 20);
                    file.DatapointCountCh21 = (short)channalizedDataPoints.Count(p => p.Channel == 21);
                    file.DatapointCountCh22 = (short)channalizedDataPoints.Count(p => p.Channel == 22);
                    file.DatapointCountCh23 = (short)channalizedDataPoints.Count(p => p.Channel == 23);
                    file.DatapointCountCh24 = (short)channalizedDataPoints.Count(p => p.Channel == 24);
                    file.DatapointCountCh25 = (short)channalizedDataPoints.Count(p => p.Channel == 25);
                    file.DatapointCountCh26 = (short)channalizedDataPoints.Count(p => p.Channel == 26);
                }
                datastore.Add(file);
            }
            return package;
        }
        /// <summary>
        /// Maps every daily logger record in package order; CheckSensorHistory passes 0 as
        /// packageId because it only compares the mapped values.
        /// </summary>
        private static List<Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger> GetDailyLoggers(IPackage p, int packageId)
        {
            return p.DataPoints.OfType<Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints.DailySVLogger>().Select(tp => tp.MapToDailySvLogger(packageId)).ToList();
        }

        /// <summary>
        /// Vane-with-offset values are decoded from the data text, vane-without-offset values
        /// become 0.0, and any other type returns SensorTypeValue unchanged.
        /// </summary>
        internal double ResolveValue(bool IsCalcChannel, SVDataType svType, double SensorTypeValue, string data)
        {
            if (svType == SVDataType.VaneWithOffset)
            {
                return ParseScaledValue(svType, data);
            }
            else if (svType == SVDataType.VaneWithNoOffset)
            {
                SensorTypeValue = 0.0;
            }

            return SensorTypeValue;
        }
        /// <summary>
        /// Both vane types return the given value; every other type returns SensorTypeValue.
        /// </summary>
        internal double ResolveNumericValue(bool IsCalcChannel, SVDataType svType, double SensorTypeValue, double value)
        {
            if (svType == SVDataType.VaneWithOffset || svType == SVDataType.VaneWithNoOffset)
            {
                return value;
            }
            return SensorTypeValue;
        }
        /// <summary>
        /// Only vane-with-offset text longer than eight characters is changed: cut to its first
        /// eight and trimmed, so "ABCDEFGHIJ" becomes "ABCDEFGH"; shorter text is returned
        /// untrimmed.
        /// </summary>
        internal string TruncateText(SVDataType svType, string DevRefLength)
        {
            if (svType == SVDataType.VaneWithOffset)
            {
                if (DevRefLength.Length > 8)
                {
                    return DevRefLength.Substring(0, 8).Trim();
                }

                return DevRefLength;
            }

            return DevRefLength;
        }

        /// <summary>
        /// Reads a signed 16-bit number from the last two bytes of the text and scales it by one
        /// ten-thousandth.
        /// </summary>
        internal double ParseScaledValue(SVDataType svType, string data)
        {
            // Only spike-check values with nine or ten characters are decoded (a high byte of 0
            // ends the text after nine; it stays 0 here). Any other length or data type yields 0.0.
            if (svType == SVDataType.VaneWithOffset && (data.Length == 9 || data.Length == 10))
            {
                // A ten-byte buffer lets a nine-character string leave byte 9 at zero, so the
                // Int16 read below still has two bytes.
                var dataBytes = new byte[10];
                // The byte count depends on this encoding; plain ASCII text gives one byte per
                // character.
                var enc = Encoding.Default;
                var tempStrings = enc.GetBytes(data);
                tempStrings.CopyTo(dataBytes, 0);

                // BitConverter uses machine byte order; on a little-endian machine bytes 8 = 0x39
                // and 9 = 0x30 give 0x3039, which is 12345.
                var unweightedResult = BitConverter.ToInt16(dataBytes, 8);
                if (unweightedResult != 0)
                {
                    // Dividing by 10^4 turns 12345 into 1.2345 and -5000 into -0.5.
                    var weightedResult = unweightedResult / Math.Pow(10d, 4d);
                    return weightedResult;
                }
            }

            return 0.0;
        }
        /// <summary>
        /// Groups the messages by timestamp and raises one event per distinct timestamp; three
        /// messages over two timestamps give two events, and null or empty input raises none.
        /// </summary>
        internal void ReportDuplicateTimeStamps(List<DuplicateDataPointMessage> duplicateMessages)
        {
            if (duplicateMessages != null && duplicateMessages.Any())
            {
                foreach (var gdm in duplicateMessages.GroupBy(dm => dm.TimeStamp))
                {
                    OnImportError(new ImportErrorEventArgs(ImportErrorType.T1DuplicateTimestamp, string.Empty, gdm.Key.ToString("yyyy-MM-dd HH:mm:ss")));
                }
            }
        }

        /// <summary>
        /// Returns pairs of new and previous sensor history for digital, analog, serial and
        /// calculated channels, in that order and by channel number within each kind, whose
        /// settings differ from the latest stored ones; channels already recorded at the same
        /// timestamp only raise an error event.
        /// </summary>
        public List<SensorHistoryPair> CheckSensorHistory(IDataStore datastore, IPackage p)
        {
            var digitals = p.DataPoints.OfType<DailyDigitalChannel>().OrderBy(ch => ch.Channel);
            var analogs = p.DataPoints.OfType<DailyAnalogChannel>().OrderBy(ch => ch.Channel);
            var serials = p.DataPoints.OfType<Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints.DailySerialChannel>().OrderBy(ch => ch.Channel);
            var calcs = p.DataPoints.OfType<Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints.DailyCalculatedChannel>().OrderBy(ch => ch.Channel);
            // Last() requires at least one daily logger record, and its settings are mapped into
            // every new history entry.
            var lastLogger = GetDailyLoggers(p, 0).Last();
            var duplicatedSensorHistory = new List<SensorHistoryPair>();
            // Stored history is loaded once and matched in memory inside each loop.
            var sensorHistory = datastore.GetSensorHistory().ToList();

            foreach (var digital in digitals)
            {
                var history = Belmeto.Logger.Export.SymphoniePro.Mapper.MapToSymphonieSensorHistory(digital, lastLogger);
                // A match needs both the same channel and the same timestamp; such channels are
                // reported and never returned as pairs.
                if (sensorHistory.Any(sh => sh.Channel == history.Channel && sh.TimeStamp == history.TimeStamp))
                {
                    OnImportError(new ImportErrorEventArgs(ImportErrorType.DuplicateSensorHistory, digital.Channel.ToString(), digital.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss")));
                }
                else
                {
                    // Previous records are those the store finds for this channel before the
                    // package timestamp; a pair is added when either the channel settings or the
                    // logger settings for the channel differ from them.
                    var previousChannel = datastore.GetPreviousDailyDigitalChannel(digital.Channel, p.TimeStamp);
                    var previousLogger = datastore.GetPreviousDailyLogger(p.TimeStamp);
                    if (!Belmeto.Logger.Export.SymphoniePro.Mapper.CompareDailyDigitals(digital, previousChannel) || !Belmeto.Logger.Export.SymphoniePro.Mapper.CompareDailyLoggers(digital.Channel, lastLogger, previousLogger))
                    {
                        // The older half of the pair is whatever history the store returns for
                        // this channel before the package timestamp.
                        var previousHistory = datastore.GetPreviousSensorHistory(digital.Channel, p.TimeStamp);
                        duplicatedSensorHistory.Add(new SensorHistoryPair(history, previousHistory));
                    }
                }
            }

            // Analog channels follow the same duplicate check and comparison as digital ones, with
            // analog-specific lookup and comparison.
            foreach (var analog in analogs)
            {
                var history = Belmeto.Logger.Export.SymphoniePro.Mapper.MapToSymphonieSensorHistory(analog, lastLogger);
                if (sensorHistory.Any(sh => sh.Channel == history.Channel && sh.TimeStamp == history.TimeStamp))
                {
                    OnImportError(new ImportErrorEventArgs(ImportErrorType.DuplicateSensorHistory, analog.Channel.ToString(), analog.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss")));
                }
                else
                {
                    var previousChannel = datastore.GetPreviousDailySVAnalogChannel(analog.Channel, p.TimeStamp);
                    var previousLogger = datastore.GetPreviousDailyLogger(p.TimeStamp);
                    if (!Belmeto.Logger.Export.SymphoniePro.Mapper.CompareDailyAnalogs(analog, previousChannel) || !Belmeto.Logger.Export.SymphoniePro.Mapper.CompareDailyLoggers(analog.Channel, lastLogger, previousLogger))
                    {
                        var previousHistory = datastore.GetPreviousSensorHistory(analog.Channel, p.TimeStamp);
                        duplicatedSensorHistory.Add(new SensorHistoryPair(history, previousHistory));
                    }
                }
            }

            // Serial channels repeat the same pattern with serial lookup and comparison.
            foreach (var serial in serials)
            {
                var history = Belmeto.Logger.Export.SymphoniePro.Mapper.MapToSymphonieSensorHistory(serial, lastLogger);
                if (sensorHistory.Any(sh => sh.Channel == history.Channel && sh.TimeStamp == history.TimeStamp))
                {
                    OnImportError(new ImportErrorEventArgs(ImportErrorType.DuplicateSensorHistory, serial.Channel.ToString(), serial.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss")));
                }
                else
                {
                    var previousChannel = datastore.GetPreviousDailySerialChannel(serial.Channel, p.TimeStamp);
                    var previousLogger = datastore.GetPreviousDailyLogger(p.TimeStamp);
                    if (!Belmeto.Logger.Export.SymphoniePro.Mapper.CompareDailySerials(serial, previousChannel) || !Belmeto.Logger.Export.SymphoniePro.Mapper.CompareDailyLoggers(serial.Channel, lastLogger, previousLogger))
                    {
                        var previousHistory = datastore.GetPreviousSensorHistory(serial.Channel, p.TimeStamp);
                        duplicatedSensorHistory.Add(new SensorHistoryPair(history, previousHistory));
                    }
                }
            }

            // Calculated channels repeat the same pattern with calculated lookup and comparison.
            foreach (var calc in calcs)
            {
                var history = Belmeto.Logger.Export.SymphoniePro.Mapper.MapToSymphonieSensorHistory(calc, lastLogger);
                if (sensorHistory.Any(sh => sh.Channel == history.Channel && sh.TimeStamp == history.TimeStamp))
                {
                    OnImportError(new ImportErrorEventArgs(ImportErrorType.DuplicateSensorHistory, calc.Channel.ToString(), calc.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss")));
                }
                else
                {
                    var previousChannel = datastore.GetPreviousDailyCalculatedChannel(calc.Channel, p.TimeStamp);
                    var previousLogger = datastore.GetPreviousDailyLogger(p.TimeStamp);
                    if (!Belmeto.Logger.Export.SymphoniePro.Mapper.CompareDailyCalculated(calc, previousChannel) || !Belmeto.Logger.Export.SymphoniePro.Mapper.CompareDailyLoggers(calc.Channel, lastLogger, previousLogger))
                    {
                        var previousHistory = datastore.GetPreviousSensorHistory(calc.Channel, p.TimeStamp);
                        duplicatedSensorHistory.Add(new SensorHistoryPair(history, previousHistory));
                    }
                }
            }

            return duplicatedSensorHistory;
        }

        /// <summary>
        /// Couples a history entry built from the package with the stored entry it would follow, so
        /// a caller can see both sides of a change.
        /// </summary>
        public class SensorHistoryPair
        {
            public SensorHistory NewHistory;
            public SensorHistory OldHistory;

            public SensorHistoryPair(SensorHistory newHistory, SensorHistory oldHistory)
            {
                NewHistory = newHistory;
                OldHistory = oldHistory;
            }
        }
    }

}
