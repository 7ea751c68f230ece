using System;
using System.Data.SqlServerCe;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.SymProCommon.Objects;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    /// <summary>
    /// Creates, opens, finds and deletes site databases: one file per site, holding the tables of
    /// SymphonieContext, the site property row (with the database version), and the last-connection
    /// and automation rows the store reads and updates.
    /// </summary>
    public class DataStoreStorage : IDataStoreStorage
    {
        /// <summary>
        /// Opening reads the site property row at once, so a file that is not a site database ends
        /// in the store's DataAccessException.
        /// </summary>
        public IDataStore Open(string path, string fileMode = "", bool enableLogging = false, bool enableObjectTracking = true)
        {
            var context = new SymproContext(path);
            try
            {
                var store = new SqlCeDataStore(context);
                store.LoggingEnabled = enableLogging;
                return store;
            }
            catch
            {
                context.Dispose();
                throw;
            }
        }

        public bool Create(string path, CommonDescriptor commonDescriptor, int latestDatabaseVersion)
        {
            if (Exists(path))
            {
                return false;
            }

            var siteProperty = new SiteProperty();
            siteProperty.DBVersion = latestDatabaseVersion;
            // The blank key (16 zero bytes): no key configured, which the download and import read.
            siteProperty.EncryptionKey = new byte[16];
            if (commonDescriptor != null)
            {
                siteProperty.SiteNumber = (int)commonDescriptor.Identification.SiteNumber;
                siteProperty.SiteDescription = commonDescriptor.Identification.SiteDescription;
                siteProperty.Project = commonDescriptor.Identification.ProjectDescription;
                siteProperty.Units = commonDescriptor.Identification.Units == SvUnits.Imperial;
                siteProperty.CommissionDate = commonDescriptor.Identification.CommissionDate;
                siteProperty.Location = commonDescriptor.Location.Description;
                siteProperty.LockLocationInfo = commonDescriptor.Location.LockLocationInfo;
                siteProperty.Latitude = commonDescriptor.Location.Latitude;
                siteProperty.Longitude = commonDescriptor.Location.Longitude;
                siteProperty.Elevation = commonDescriptor.Location.Elevation;
                siteProperty.Timezone = (decimal)commonDescriptor.Location.TimeZoneOffset;
                siteProperty.TowerType = commonDescriptor.TowerType;
            }

            using (var connection = new SqlCeConnection(SqlCeDataStore.GetDbConnectionString(path)))
            using (var context = new SymphonieContext(connection))
            {
                context.CreateDatabase();

                // The store's own SQL names a few columns under other names than the mapping
                // (package Major/Minor for Revision/ComponentType, a file's TimeStamp for its first
                // data point) and a Device_Index table that DeletePackageData clears; they are made
                // here as columns computed from the mapped ones, and an empty table.
                connection.Open();
                foreach (var sql in new[]
                {
                    "ALTER TABLE [Product_Package] ADD COLUMN [Major] SMALLINT GENERATED ALWAYS AS ([Revision]) VIRTUAL",
                    "ALTER TABLE [Product_Package] ADD COLUMN [Minor] TINYINT GENERATED ALWAYS AS ([ComponentType]) VIRTUAL",
                    "ALTER TABLE [Product_File] ADD COLUMN [TimeStamp] DATETIME GENERATED ALWAYS AS ([FirstDatapoint]) VIRTUAL",
                    "CREATE TABLE IF NOT EXISTS [Device_Index] ([DeviceIndexID] INTEGER PRIMARY KEY)"
                })
                {
                    using (var command = new SqlCeCommand(sql, connection))
                    {
                        command.ExecuteNonQuery();
                    }
                }
                connection.Close();

                context.SiteProperties.InsertOnSubmit(siteProperty);
                context.LastConnections.InsertOnSubmit(new LastConnection { SiteNumber = siteProperty.SiteNumber });
                context.AutoActionSettings.InsertOnSubmit(new AutoActionSetting { SiteNumber = siteProperty.SiteNumber });
                context.SubmitChanges();
            }

            return true;
        }

        public bool Create(string path, int currentDatabaseVersion)
        {
            return Create(path, null, currentDatabaseVersion);
        }

        public bool Exists(string path)
        {
            return !string.IsNullOrEmpty(path) && System.IO.File.Exists(path);
        }

        public void Delete(IDataStore store)
        {
            var path = store.Path;
            store.Dispose();
            Delete(path);
        }

        public void Delete(string path)
        {
            if (Exists(path))
            {
                System.IO.File.Delete(path);
            }
        }
    }
}
