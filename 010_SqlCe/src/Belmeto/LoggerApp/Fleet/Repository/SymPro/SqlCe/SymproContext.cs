using System;
using System.Data.SqlServerCe;
using System.Linq;
using Belmeto.Logger.Repository.SymphoniePro;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    /// <summary>
    /// The ISymproContext over one site database file: a SymphonieContext on its own connection,
    /// one repository per table, and the database version kept in the site property row.
    /// </summary>
    internal class SymproContext : ISymproContext
    {
        private readonly SymphonieContext m_Context;
        private readonly object m_DbContextLock = new object();

        public SymproContext(string path)
        {
            Path = path;
            ConnectionString = SqlCeDataStore.GetDbConnectionString(path);
            m_Context = new SymphonieContext(new SqlCeConnection(ConnectionString));

            DataPointsSVAnemometers = new Repository<DataPointsSVAnemometer>(m_Context);
            DataPointsSVDiagnostics = new Repository<DataPointsSVDiagnostic>(m_Context);
            DataPointsSVGenerics = new Repository<DataPointsSVGeneric>(m_Context);
            DataPointsSVTotalizers = new Repository<DataPointsSVTotalizer>(m_Context);
            DataPointsSVSimples = new Repository<DataPointsSVSimple>(m_Context);
            DataPointsSVVanes = new Repository<DataPointsSVVane>(m_Context);
            DailySVLoggers = new Repository<DailySVLogger>(m_Context);
            DailySVAnalogChannels = new Repository<DailySVAnalogChannel>(m_Context);
            DailySerialChannels = new Repository<DailySerialChannel>(m_Context);
            DailySVDigitalChannels = new Repository<DailySVDigitalChannel>(m_Context);
            DailySVDiagnostics = new Repository<DailySVDiagnostic>(m_Context);
            DailyCalculatedChannels = new Repository<DailyCalculatedChannel>(m_Context);
            EventItems = new Repository<EventItem>(m_Context);
            Packages = new Repository<Package>(m_Context);
            Reports = new Repository<Report>(m_Context);
            SeriesDefinitions = new Repository<SeriesDefinition>(m_Context);
            SensorHistories = new Repository<SensorHistory>(m_Context);
            SiteProperties = new Repository<SiteProperty>(m_Context);
            LastConnections = new Repository<LastConnection>(m_Context);
            AutoActionSettings = new Repository<AutoActionSetting>(m_Context);
            Notes = new Repository<Note>(m_Context);
            Files = new Repository<File>(m_Context);
            SerialNumberHistories = new Repository<SerialNumberHistory>(m_Context);
            DataPointsSVRemoteComms = new Repository<DataPointsSVRemoteComm>(m_Context);
        }

        public object DbContextLock
        {
            get { return m_DbContextLock; }
        }

        public string Path { get; private set; }

        public string ConnectionString { get; private set; }

        public string DataSourceFilePath
        {
            get { return Path; }
        }

        public bool Exists()
        {
            return System.IO.File.Exists(Path);
        }

        public bool IsValid()
        {
            if (!Exists())
            {
                return false;
            }

            try
            {
                SiteProperties.FindAll();
                return true;
            }
            catch (DataAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// The version written in the site property row; 0 when there is none.
        /// </summary>
        public decimal GetDBVersion()
        {
            var siteProperty = SiteProperties.FindAll().FirstOrDefault();
            return siteProperty == null ? decimal.Zero : siteProperty.DBVersion;
        }

        public bool IsLatestVersion()
        {
            return GetDBVersion() == DataStoreUtilities.CURRENT_DATABASE_SPEC;
        }

        /// <summary>
        /// The tables of every spec are made from the current mapping, so an older store only needs
        /// its version raised; a store without a site property row cannot be upgraded.
        /// </summary>
        public bool UpgradeDB()
        {
            var siteProperty = SiteProperties.FindAll().FirstOrDefault();
            if (siteProperty == null)
            {
                return false;
            }

            if (siteProperty.DBVersion < DataStoreUtilities.CURRENT_DATABASE_SPEC)
            {
                siteProperty.DBVersion = DataStoreUtilities.CURRENT_DATABASE_SPEC;
                Save();
            }

            return IsLatestVersion();
        }

        public IRepository<DataPointsSVAnemometer> DataPointsSVAnemometers { get; private set; }
        public IRepository<DataPointsSVDiagnostic> DataPointsSVDiagnostics { get; private set; }
        public IRepository<DataPointsSVGeneric> DataPointsSVGenerics { get; private set; }
        public IRepository<DataPointsSVTotalizer> DataPointsSVTotalizers { get; private set; }
        public IRepository<DataPointsSVSimple> DataPointsSVSimples { get; private set; }
        public IRepository<DataPointsSVVane> DataPointsSVVanes { get; private set; }
        public IRepository<DailySVLogger> DailySVLoggers { get; private set; }
        public IRepository<DailySVAnalogChannel> DailySVAnalogChannels { get; private set; }
        public IRepository<DailySerialChannel> DailySerialChannels { get; private set; }
        public IRepository<DailySVDigitalChannel> DailySVDigitalChannels { get; private set; }
        public IRepository<DailySVDiagnostic> DailySVDiagnostics { get; private set; }
        public IRepository<DailyCalculatedChannel> DailyCalculatedChannels { get; private set; }
        public IRepository<EventItem> EventItems { get; private set; }
        public IRepository<Package> Packages { get; private set; }
        public IRepository<Report> Reports { get; private set; }
        public IRepository<SeriesDefinition> SeriesDefinitions { get; private set; }
        public IRepository<SensorHistory> SensorHistories { get; private set; }
        public IRepository<SiteProperty> SiteProperties { get; private set; }
        public IRepository<LastConnection> LastConnections { get; private set; }
        public IRepository<AutoActionSetting> AutoActionSettings { get; private set; }
        public IRepository<Note> Notes { get; private set; }
        public IRepository<File> Files { get; private set; }
        public IRepository<SerialNumberHistory> SerialNumberHistories { get; private set; }
        public IRepository<DataPointsSVRemoteComm> DataPointsSVRemoteComms { get; private set; }

        public void Save()
        {
            m_Context.SubmitChanges();
        }

        public void Delete()
        {
            Dispose();
            if (Exists())
            {
                System.IO.File.Delete(Path);
            }
        }

        public void Dispose()
        {
            var connection = m_Context.Connection;
            m_Context.Dispose();
            connection.Dispose();
        }
    }
}
