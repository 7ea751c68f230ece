/*
 * Declares the query side of a data store: every member returns a value (single records, sequences
 * or nullable timestamps) and none is void, so nothing here writes to the store. Lookups are keyed
 * by channel byte, package ID, report ID, sensor type or an optional start and stop range. Each
 * data point kind offers a range overload paired with a range-plus-channel overload.
 */
using System;
using System.Collections.Generic;

using Belmeto.LoggerApp.Fleet.Repository.SymPro.Types;
using Belmeto.SymProCommon.Objects;
using Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro
{
    public interface IDataStoreQuery
    {
        SiteProperty GetSiteProperty();

        #region SensorHistory Methods

        /// <summary>
        /// These four lookups share one key, a channel byte plus a timestamp, and each returns a
        /// single SensorHistory rather than a sequence; the signatures do not fix how ts is
        /// matched, so that rule is set by the implementation.
        /// </summary>
        SensorHistory GetSensorHistory(byte channel, DateTime ts);

        SensorHistory GetPreviousSensorHistory(byte channel, DateTime ts);

        SensorHistory GetNextSensorHistory(byte channel, DateTime ts);

        SensorHistory GetMostRecentSensorHistory(byte channel, DateTime ts);

        /// <summary>
        /// Three sequence overloads filter by channel, by nothing, or by SVDataType;
        /// GetDistinctSensorHistory takes the same SVDataType argument but is a separate method.
        /// </summary>
        IEnumerable<SensorHistory> GetSensorHistory(byte channel);

        IEnumerable<SensorHistory> GetSensorHistory();

        IEnumerable<SensorHistory> GetSensorHistory(SVDataType sensorType);

        IEnumerable<SensorHistory> GetDistinctSensorHistory(SVDataType sensorType);


        /// <summary>
        /// Both file methods take no arguments and return the same type, so only the implementation
        /// tells them apart.
        /// </summary>
        IEnumerable<File> GetAllFiles();

        IEnumerable<File> GetFiles();

        /// <summary>
        /// A package is found either by its integer ID or by a number plus serial pair.
        /// </summary>
        Package GetPackage(int packageId);

        Package GetPackage(int number, int serial);

        /// <summary>
        /// Nullable, so a store can report no first timestamp; the non-nullable Last* value-type
        /// properties always carry some value.
        /// </summary>
        DateTime? FirstPackageTimestamp { get; }

        DateTime? LastPackageTimestamp { get; }

        short LastPackageRevision { get; }

        int LastPackageSerialNumber { get; }

        byte LastPackageComponentType { get; }

        IEnumerable<Package> GetAllPackages();
        #endregion


        #region Note Methods

        IEnumerable<Note> GetAllNotes();

        #endregion


        #region Logger and Daily Logger Methods

        /// <summary>
        /// Returns Package objects, not bare serial numbers; both bounds are nullable.
        /// </summary>
        IEnumerable<Package> GetDistinctLoggerSerials(DateTime? start, DateTime? stop);

        IEnumerable<DailySVLogger> GetDistinctIPackSerials(DateTime? start, DateTime? stop);

        DailySVLogger GetLastDailyLogger();

        /// <summary>
        /// Takes a day count in addition to the optional range.
        /// </summary>
        IEnumerable<DailySVLogger> GetDailyLogger(DateTime? start, DateTime? stop, int bufferInDays);

        IEnumerable<DailySVAnalogChannel> GetDailyAnalogChannels(DateTime? start, DateTime? stop);

        DailySVDigitalChannel GetPreviousDailyDigitalChannel(byte channel, DateTime ts);

        DailySVAnalogChannel GetPreviousDailySVAnalogChannel(byte channel, DateTime ts);

        #endregion


        #region Event Methods

        EventItem GetEvent(int packageID, DateTime ts);

        IEnumerable<EventItem> GetEvents(DateTime? start, DateTime? stop);

        #endregion


        #region Data Points

        /// <summary>
        /// Every data point method here returns SVChannelDataPoint, with nullable bounds and an
        /// optional channel filter.
        /// </summary>
        IEnumerable<SVChannelDataPoint> GetDataPointAnemometers(DateTime? start, DateTime? stop);

        IEnumerable<SVChannelDataPoint> GetDataPointAnemometers(DateTime? start, DateTime? stop, byte channel);

        IEnumerable<SVChannelDataPoint> GetAllDataPointAnemometers();

        IEnumerable<SVChannelDataPoint> GetDataPointGenerics(DateTime? start, DateTime? stop);

        IEnumerable<SVChannelDataPoint> GetDataPointGenerics(DateTime? start, DateTime? stop, byte channel);

        IEnumerable<SVChannelDataPoint> GetDataPointSimples(DateTime? start, DateTime? stop);

        IEnumerable<SVChannelDataPoint> GetDataPointSimples(DateTime? start, DateTime? stop, byte channel);

        IEnumerable<SVChannelDataPoint> GetDataPointTotalizers(DateTime? start, DateTime? stop);

        IEnumerable<SVChannelDataPoint> GetDataPointTotalizers(DateTime? start, DateTime? stop, byte channel);

        IEnumerable<SVChannelDataPoint> GetDataPointVanes(DateTime? start, DateTime? stop);

        IEnumerable<SVChannelDataPoint> GetDataPointVanes(DateTime? start, DateTime? stop, byte channel);

        #endregion

        #region Diagnostic Data Points

        /// <summary>
        /// Diagnostic points come singly by package ID or as a quality-filtered sequence over an
        /// optional range.
        /// </summary>
        DataPointsSVDiagnostic GetDataPointsDiagnostic(int packageID);

        IEnumerable<DataPointsSVDiagnostic> GetQualityFilteredDataPointsDiagnostic(DateTime? start, DateTime? stop);

        #endregion

        #region RemoteComm Data Points

        DataPointsSVRemoteComm GetLastDataPointsRemoteComm();

        IEnumerable<DataPointsSVRemoteComm> GetAllDataPointsRemoteComm();

        IEnumerable<DataPointsSVRemoteComm> GetQualityFilteredDataPointsRemoteComm(DateTime? start, DateTime? stop);


        #endregion

        #region LastConnection

        LastConnection GetLastConnection();


        #endregion

        #region AutoActionSetting
        AutoActionSetting GetAutoActionSetting();

        #endregion
        
        #region Reports

        /// <summary>
        /// Gets the saved report.
        /// </summary>
        IEnumerable<Report> GetSavedReports();

        /// <summary>
        /// Series definitions are read per report, selected by reportId.
        /// </summary>
        IEnumerable<SeriesDefinition> GetSeriesDefinitions(int reportId);

        #endregion

        #region Package Methods

        /// <summary>
        /// Given a list of Package numbers, identify which ones were previously added to the store
        /// </summary>
        /// <returns>The list of Package numbers imported into this store</returns>
        IEnumerable<int> IdentifyPreviouslyImportedPackageNumbers(IEnumerable<int> packageNumbersToImport);

        #endregion
    }
}
