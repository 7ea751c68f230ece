/*
 * Compares the database version a store reports with the spec version that the same store
 * declares, and passes upgrade requests on to the store.
 */
namespace Belmeto.LoggerApp.Fleet.Repository.SymPro
{
    public class DataStoreUtilities
    {
        public static int CURRENT_DATABASE_SPEC = 17;



        public static bool IsLatestVersion(IDataStore store)
        {
            if (store == null)
            {
                return false;
            }
            // This is exact equality after the spec is cast to decimal: against spec 17, version
            // 17 is latest and 17.5 is not.
            return store.GetDBVersion() == (decimal)store.CurrentDatabaseSpec;
        }

        public static bool IsNewerVersion(IDataStore store)
        {
            if (store == null)
            {
                return false;
            }
            decimal dbVersion = store.GetDBVersion();
            // Versions of zero or below count as neither newer nor older. With spec 17, version 18
            // is newer, 16 is older and 0 is neither.
            return dbVersion > 0m && dbVersion > (decimal)store.CurrentDatabaseSpec;
        }

        public static bool IsOlderVersion(IDataStore store)
        {
            if (store == null)
            {
                return false;
            }
            decimal dbVersion = store.GetDBVersion();
            return dbVersion > 0m && dbVersion < (decimal)store.CurrentDatabaseSpec;
        }

        public static bool UpgradeDB(IDataStore store)
        {
            // Unlike the version tests, this has no null check, so a null store throws
            // NullReferenceException here.
            return store.UpgradeDB();
        }
    }
}
