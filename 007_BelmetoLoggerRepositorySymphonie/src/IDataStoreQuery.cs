/*
 * Declares the read side of the same store, returning site settings, sensor histories, packages,
 * daily summaries, events, data points, diagnostics, connection state and saved reports. Most
 * range queries take nullable start and stop timestamps. Data points of all five sensor kinds come
 * back as the one SVChannelDataPoint type, so callers can treat them alike.
 */
using System;
using System.Collections.Generic;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Repository.SymphoniePro;

public interface IDataStoreQuery
{
    SiteProperty GetSiteProperty();

    /// <summary>
    /// These four lookups each return one history for a channel and a timestamp, in an exact,
    /// previous, next or most recent form.
    /// </summary>
    SensorHistory GetSensorHistory(byte channel, DateTime ts);
    SensorHistory GetPreviousSensorHistory(byte channel, DateTime ts);
    SensorHistory GetNextSensorHistory(byte channel, DateTime ts);
    SensorHistory GetMostRecentSensorHistory(byte channel, DateTime ts);
    /// <summary>
    /// The overloads that return many histories filter by channel, by SVDataType, or not at all.
    /// GetDistinctSensorHistory filters by SVDataType as well.
    /// </summary>
    IEnumerable<SensorHistory> GetSensorHistory(byte channel);
    IEnumerable<SensorHistory> GetSensorHistory();
    IEnumerable<SensorHistory> GetSensorHistory(SVDataType sensorType);
    IEnumerable<SensorHistory> GetDistinctSensorHistory(SVDataType sensorType);

    IEnumerable<File> GetAllFiles();
    IEnumerable<File> GetFiles();

    Package GetPackage(int packageId);
    /// <summary>
    /// A package can be fetched by its id or by the pair of number and serial.
    /// </summary>
    Package GetPackage(int number, int serial);

    /// <summary>
    /// Only the timestamps are nullable; the revision, serial number and component type of the last
    /// package are plain value types.
    /// </summary>
    DateTime? FirstDataPointTimestamp { get; }
    DateTime? FirstPackageTimestamp { get; }
    DateTime? LastPackageTimestamp { get; }
    short LastPackageRevision { get; }
    int LastPackageSerialNumber { get; }
    byte LastPackageComponentType { get; }
    IEnumerable<Package> GetAllPackages();
    IEnumerable<Note> GetAllNotes();
    IEnumerable<SerialNumberHistory> GetSerialNumberHistories();
    IEnumerable<Package> GetDistinctLoggerSerials(DateTime? start, DateTime? stop);
    IEnumerable<DailySVLogger> GetDistinctIPackSerials(DateTime? start, DateTime? stop);

    DailySVLogger GetLastDailyLogger();
    DailySVLogger GetPreviousDailyLogger(DateTime ts);
    /// <summary>
    /// Besides the optional range, this query takes a bufferInDays count.
    /// </summary>
    IEnumerable<DailySVLogger> GetDailyLogger(DateTime? start, DateTime? stop, int bufferInDays);
       
    IEnumerable<DailySVAnalogChannel> GetDailyAnalogChannels(DateTime? start, DateTime? stop);       
    DailySVAnalogChannel GetPreviousDailySVAnalogChannel(byte channel, DateTime ts);

    IEnumerable<DailySerialChannel> GetDailySerialChannels(DateTime? start, DateTime? stop);       
    DailySerialChannel GetPreviousDailySerialChannel(byte channel, DateTime ts);
    
    DailyCalculatedChannel GetPreviousDailyCalculatedChannel(byte channel, DateTime ts);

    IEnumerable<DailySVDigitalChannel> GetDailyDigitalChannels(DateTime? start, DateTime? stop);
    DailySVDigitalChannel GetPreviousDailyDigitalChannel(byte channel, DateTime ts);

    EventItem GetEvent(int packageId, DateTime ts);
    IEnumerable<EventItem> GetEvents(DateTime? start, DateTime? stop);

    /// <summary>
    /// Each data-point kind has a range form and a range form narrowed to one channel byte. Only
    /// anemometers also have an unbounded GetAll form.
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

    /// <summary>
    /// Diagnostics keep their own row type and are looked up by package id. The range forms here
    /// and for remote comm carry "QualityFiltered" in their names.
    /// </summary>
    DataPointsSVDiagnostic GetDataPointsDiagnostic(int packageId);
    IEnumerable<DataPointsSVDiagnostic> GetQualityFilteredDataPointsDiagnostic(DateTime? start, DateTime? stop);
    
    DataPointsSVRemoteComm GetLastDataPointsRemoteComm();
    IEnumerable<DataPointsSVRemoteComm> GetAllDataPointsRemoteComm();
    IEnumerable<DataPointsSVRemoteComm> GetQualityFilteredDataPointsRemoteComm(DateTime? start, DateTime? stop);

    LastConnection GetLastConnection();

    AutoActionSetting GetAutoActionSetting();

    IEnumerable<Report> GetSavedReports();
    IEnumerable<SeriesDefinition> GetSeriesDefinitions(int reportId);
        
    /// <summary>
    /// Takes a sequence of package numbers and returns a sequence of ints.
    /// </summary>
    IEnumerable<int> IdentifyPreviouslyImportedPackageNumbers(IEnumerable<int> packageNumbersToImport);
}
