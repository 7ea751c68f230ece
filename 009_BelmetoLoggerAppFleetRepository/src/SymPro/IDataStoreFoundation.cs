/*
 * Declares the storage operations for each record type of a site: bulk copy into a named table,
 * single and batch insert, delete, and a Has flag per type. Each operation name is overloaded on
 * the record type, so one name such as Add serves every type and the argument's static type picks
 * the overload. A validity flag, a path, and schema version and upgrade calls complete the
 * contract.
 */
using Belmeto.LoggerApp.Fleet.Repository.SymPro.Types;
using System.Collections.Generic;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro
{
    public interface IDataStoreFoundation
    {
        string Path { get; set; }

        /// <summary>
        /// Each overload pairs a table name chosen by the caller with a typed sequence. A sequence
        /// typed only as DataPoint or object binds to none of these.
        /// </summary>
        void BulkCopy(string destinationTableName, IEnumerable<DataPointsSVAnemometer> collection);
        void BulkCopy(string destinationTableName, IEnumerable<DataPointsSVGeneric> collection);
        void BulkCopy(string destinationTableName, IEnumerable<DataPointsSVSimple> collection);
        void BulkCopy(string destinationTableName, IEnumerable<DataPointsSVTotalizer> collection);
        void BulkCopy(string destinationTableName, IEnumerable<DataPointsSVVane> collection);
        void BulkCopy(string destinationTableName, IEnumerable<DailySVLogger> collection);
        void BulkCopy(string destinationTableName, IEnumerable<DailySVDigitalChannel> collection);
        void BulkCopy(string destinationTableName, IEnumerable<DailySVAnalogChannel> collection);
        void BulkCopy(string destinationTableName, IEnumerable<DailySVDiagnostic> collection);
        void BulkCopy(string destinationTableName, IEnumerable<DataPointsSVRemoteComm> collection);
        void BulkCopy(string destinationTableName, IEnumerable<DataPointsSVDiagnostic> collection);
        void BulkCopy(string destinationTableName, IEnumerable<EventItem> collection);

        bool IsValid { get; }

        /// <summary>
        /// SiteProperty can be added, but this contract has no Delete or AddAll for it.
        /// </summary>
        bool HasSiteProperty { get; }
        void Add(SiteProperty item);

        /// <summary>
        /// Note has Add and Delete but no Has flag or AddAll.
        /// </summary>
        void Add(Note item);
        void Delete(Note item);

        /// <summary>
        /// From here most types follow the same four members: a Has flag, Add, AddAll and Delete.
        /// Because Add and Delete are overloaded on many reference types, a call with a bare null
        /// literal is ambiguous and does not compile.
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

        /// <summary>
        /// LastConnection and AutoActionSetting keep Has, Add and Delete but have no AddAll.
        /// </summary>
        bool HasLastConnection { get; }
        void Add(LastConnection item);
        void Delete(LastConnection item);

        bool HasAutoActionSetting { get; }
        void Add(AutoActionSetting item);
        void Delete(AutoActionSetting item);

        /// <summary>
        /// A Report is removed through DeleteReport rather than a Delete overload. Neither reports
        /// nor series definitions have a Has flag.
        /// </summary>
        void Add(Report item);
        void DeleteReport(Report item);

        void Add(SeriesDefinition item);
        void Delete(SeriesDefinition item);

        /// <summary>
        /// Reports its outcome as a bool, so callers must check the return value.
        /// </summary>
        bool UpgradeDB();

        /// <summary>
        /// Returned as decimal, the same type as SiteProperty.DBVersion, so the two compare
        /// directly.
        /// </summary>
        decimal GetDBVersion();
    }
}
