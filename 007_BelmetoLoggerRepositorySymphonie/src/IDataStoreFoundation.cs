/*
 * Declares the write side of a logger data store: one bulk-copy overload per row type and Add,
 * AddAll and Delete members per stored entity. An import can call the generic BulkCopy<T> with a
 * LoggerTable value and a list of one row type. That default method turns the table into a name
 * and dispatches on the list's runtime type to the matching typed overload. Implementers supply
 * every typed overload and entity member, plus the version check and upgrade at the end.
 */
using System.Collections.Generic;
using Belmeto.Logger.Repository.SymphoniePro.Types;

namespace Belmeto.Logger.Repository.SymphoniePro;

public interface IDataStoreFoundation
{
    string Path { get; set; }

    /// <summary>
    /// Each typed overload takes the destination table as a plain string. The generic form below
    /// supplies that string from a LoggerTable value.
    /// </summary>
    void BulkCopy(string destinationTableName, IEnumerable<DataPointsSVAnemometer> collection);
    void BulkCopy(string destinationTableName, IEnumerable<DataPointsSVGeneric> collection);
    void BulkCopy(string destinationTableName, IEnumerable<DataPointsSVSimple> collection);
    void BulkCopy(string destinationTableName, IEnumerable<DataPointsSVTotalizer> collection);
    void BulkCopy(string destinationTableName, IEnumerable<DataPointsSVVane> collection);
    void BulkCopy(string destinationTableName, IEnumerable<DailySVLogger> collection);
    void BulkCopy(string destinationTableName, IEnumerable<DailySVDigitalChannel> collection);
    void BulkCopy(string destinationTableName, IEnumerable<DailySVAnalogChannel> collection);
    void BulkCopy(string destinationTableName, IEnumerable<DailySerialChannel> collection);
    /// <summary>
    /// DailyCalculatedChannel is written only through this bulk copy. This interface has no Has,
    /// Add or Delete member for it.
    /// </summary>
    void BulkCopy(string destinationTableName, IEnumerable<DailyCalculatedChannel> collection);
    void BulkCopy(string destinationTableName, IEnumerable<DailySVDiagnostic> collection);
    void BulkCopy(string destinationTableName, IEnumerable<DataPointsSVRemoteComm> collection);
    void BulkCopy(string destinationTableName, IEnumerable<DataPointsSVDiagnostic> collection);
    /// <summary>
    /// EventItem rows can arrive both here in bulk and through the single-item and AddAll members
    /// further down.
    /// </summary>
    void BulkCopy(string destinationTableName, IEnumerable<EventItem> collection);

    /// <summary>
    /// The import's form: the rows of one kind go to the typed overload above for their table.
    /// </summary>
    void BulkCopy<T>(LoggerTable table, List<T> collection)
    {
        // The table name is the enum member's name as given by ToString, so renaming a LoggerTable
        // member changes the destination table name.
        var tableName = table.ToString();
        // Because the static type is List<T>, a case matches only when T is exactly that row type,
        // since List is invariant. The matched list is then passed where IEnumerable is expected.
        // A null list matches no type pattern and falls to the default.
        switch (collection)
        {
            case List<DataPointsSVAnemometer> rows: BulkCopy(tableName, rows); break;
            case List<DataPointsSVGeneric> rows: BulkCopy(tableName, rows); break;
            case List<DataPointsSVSimple> rows: BulkCopy(tableName, rows); break;
            case List<DataPointsSVTotalizer> rows: BulkCopy(tableName, rows); break;
            case List<DataPointsSVVane> rows: BulkCopy(tableName, rows); break;
            case List<DailySVLogger> rows: BulkCopy(tableName, rows); break;
            case List<DailySVDigitalChannel> rows: BulkCopy(tableName, rows); break;
            case List<DailySVAnalogChannel> rows: BulkCopy(tableName, rows); break;
            case List<DailySerialChannel> rows: BulkCopy(tableName, rows); break;
            case List<DailyCalculatedChannel> rows: BulkCopy(tableName, rows); break;
            case List<DailySVDiagnostic> rows: BulkCopy(tableName, rows); break;
            case List<DataPointsSVRemoteComm> rows: BulkCopy(tableName, rows); break;
            case List<DataPointsSVDiagnostic> rows: BulkCopy(tableName, rows); break;
            case List<EventItem> rows: BulkCopy(tableName, rows); break;
            // Any row type without a typed overload, including a null list, ends here and is
            // reported by T's name. A new row type therefore needs both an overload above and a
            // case in this switch.
            default: throw new System.NotSupportedException("No bulk copy for rows of type " + typeof(T).Name);
        }
    }

    bool IsValid { get; }

    bool HasSiteProperty { get; }
    void Add(SiteProperty item);

    void Add(Note item);
    void Delete(Note item);

    void Add(SerialNumberHistory item);
    void Delete(SerialNumberHistory item);

    /// <summary>
    /// Each Has property is read-only here and sits beside its entity's Add, AddAll and Delete; the
    /// interface leaves how it is computed to the implementer.
    /// </summary>
    bool HasPackage { get; }
    void Add(Package package);
    void AddAll(IEnumerable<Package> items);
    void Delete(Package item);

    bool HasFile { get; }
    void Add(File item);
    void AddAll(IEnumerable<File> items);
    void Delete(File item);

    bool HasSensorHistory { get; }
    void Add(SensorHistory item);
    void AddAll(IEnumerable<SensorHistory> items);
    void Delete(SensorHistory item);

    bool HasEventItem { get; }
    void Add(EventItem item);
    void AddAll(IEnumerable<EventItem> items);
    void Delete(EventItem item);

    bool HasDataPointsVane { get; }
    void Add(DataPointsSVVane item);
    void AddAll(IEnumerable<DataPointsSVVane> items);
    void Delete(DataPointsSVVane item);

    bool HasDataPointsTotalizer { get; }
    void Add(DataPointsSVTotalizer item);
    void AddAll(IEnumerable<DataPointsSVTotalizer> items);
    void Delete(DataPointsSVTotalizer item);

    bool HasDataPointsSimple { get; }
    void Add(DataPointsSVSimple item);
    void AddAll(IEnumerable<DataPointsSVSimple> items);
    void Delete(DataPointsSVSimple item);

    bool HasDataPointsRemoteComm { get; }
    void Add(DataPointsSVRemoteComm item);
    void AddAll(IEnumerable<DataPointsSVRemoteComm> items);
    void Delete(DataPointsSVRemoteComm item);

    bool HasDataPointsGeneric { get; }
    void Add(DataPointsSVGeneric item);
    void AddAll(IEnumerable<DataPointsSVGeneric> items);
    void Delete(DataPointsSVGeneric item);

    bool HasDataPointsDiagnostic { get; }
    void Add(DataPointsSVDiagnostic item);
    void AddAll(IEnumerable<DataPointsSVDiagnostic> items);
    void Delete(DataPointsSVDiagnostic item);

    bool HasDataPointsAnemometer { get; }
    void Add(DataPointsSVAnemometer item);
    void AddAll(IEnumerable<DataPointsSVAnemometer> items);
    void Delete(DataPointsSVAnemometer item);

    bool HasDailyLogger { get; }
    void Add(DailySVLogger item);
    void AddAll(IEnumerable<DailySVLogger> items);
    void Delete(DailySVLogger item);

    bool HasDailyDigitalChannel { get; }
    void Add(DailySVDigitalChannel item);
    void AddAll(IEnumerable<DailySVDigitalChannel> items);
    void Delete(DailySVDigitalChannel item);

    bool HasDailyDiagnostic { get; }
    void Add(DailySVDiagnostic item);
    void AddAll(IEnumerable<DailySVDiagnostic> items);
    void Delete(DailySVDiagnostic item);

    bool HasDailyAnalogChannel { get; }
    void Add(DailySVAnalogChannel item);
    void AddAll(IEnumerable<DailySVAnalogChannel> items);
    void Delete(DailySVAnalogChannel item);

    bool HasDailySerialChannel { get; }
    void Add(DailySerialChannel item);
    void AddAll(IEnumerable<DailySerialChannel> items);
    void Delete(DailySerialChannel item);

    bool HasLastConnection { get; }
    void Add(LastConnection item);
    void Delete(LastConnection item);

    bool HasAutoActionSetting { get; }
    void Add(AutoActionSetting item);
    void Delete(AutoActionSetting item);

    void Add(Report item);
    /// <summary>
    /// Report is the one entity whose removal is named DeleteReport rather than being another
    /// Delete overload.
    /// </summary>
    void DeleteReport(Report item);

    void Add(SeriesDefinition item);
    void Delete(SeriesDefinition item);

    /// <summary>
    /// UpgradeDatabase reports its outcome as a bool. GetDatabaseVersion returns a decimal, while
    /// the creation methods in IDataStoreStorage take the version as an int.
    /// </summary>
    bool UpgradeDatabase();
    decimal GetDatabaseVersion();
}
