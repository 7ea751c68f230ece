/*
 * Bundles checks on a database (whether it exists, is valid, is the latest version), its version
 * number and an upgrade step with one IRepository for each entity table of SymphonieContext. It
 * also carries saving, deleting and the database paths behind a disposable interface.
 * DbContextLock exposes an object that callers can lock on around shared use.
 */
using System;
using Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe;

internal interface ISymproContext : IDisposable
{
    object DbContextLock { get; }

    bool IsLatestVersion();

    bool Exists();

    bool IsValid();

    bool UpgradeDB();

    decimal GetDBVersion();

    string Path { get; }
    string ConnectionString { get; }

    /// <summary>
    /// The repositories match the table properties of SymphonieContext and are typed by the same
    /// entity classes.
    /// </summary>
    IRepository<DataPointsSVAnemometer> DataPointsSVAnemometers { get; }
    IRepository<DataPointsSVDiagnostic> DataPointsSVDiagnostics { get; }
    IRepository<DataPointsSVGeneric> DataPointsSVGenerics { get; }
    IRepository<DataPointsSVTotalizer> DataPointsSVTotalizers { get; }
    IRepository<DataPointsSVSimple> DataPointsSVSimples { get; }
    IRepository<DataPointsSVVane> DataPointsSVVanes { get; }
    IRepository<DailySVLogger> DailySVLoggers { get; }
    IRepository<DailySVAnalogChannel> DailySVAnalogChannels { get; }
    IRepository<DailySerialChannel> DailySerialChannels { get; }
    IRepository<DailySVDigitalChannel> DailySVDigitalChannels { get; }
    IRepository<DailySVDiagnostic> DailySVDiagnostics { get; }
    IRepository<DailyCalculatedChannel> DailyCalculatedChannels { get; }
    IRepository<EventItem> EventItems { get; }
    IRepository<Package> Packages { get; }
    IRepository<Report> Reports { get; }
    IRepository<SeriesDefinition> SeriesDefinitions { get; }
    IRepository<SensorHistory> SensorHistories { get; }
    IRepository<SiteProperty> SiteProperties { get; }
    IRepository<LastConnection> LastConnections { get; }
    IRepository<AutoActionSetting> AutoActionSettings { get; }
    IRepository<Note> Notes { get; }
    /// <summary>
    /// File binds to the imported entity type, because the only other import, System, has no File
    /// type.
    /// </summary>
    IRepository<File> Files { get; }
    IRepository<SerialNumberHistory> SerialNumberHistories { get; }
    IRepository<DataPointsSVRemoteComm> DataPointsSVRemoteComms { get; }
    void Save();
    void Delete();
    string DataSourceFilePath { get; }
}
