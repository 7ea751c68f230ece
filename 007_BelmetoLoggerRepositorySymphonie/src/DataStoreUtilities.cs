/*
 * Classes a store's reported database version as current, newer or older against the spec the
 * store itself declares current, and passes upgrade requests straight to the store.
 */
namespace Belmeto.Logger.Repository.SymphoniePro {
    public class DataStoreUtilities {
        public static int CURRENT_DATABASE_SPEC = 25;

        public static bool IsLatestVersion(IDataStore store) {
            if (store == null) {
                return false;
            }
            return store.GetDatabaseVersion() == store.CurrentDatabaseSpec;
        }

        public static bool IsNewerVersion(IDataStore store) {
            if (store == null) {
                return false;
            }
            var dbVersion = store.GetDatabaseVersion();
            // A reported version of zero or below counts as neither newer nor older, while
            // IsLatestVersion still compares it directly.
            return dbVersion > decimal.Zero && dbVersion > store.CurrentDatabaseSpec;
        }

        public static bool IsOlderVersion(IDataStore store) {
            if (store == null) {
                return false;
            }
            var dbVersion = store.GetDatabaseVersion();
            return dbVersion > decimal.Zero && dbVersion < store.CurrentDatabaseSpec;
        }

        public static bool UpgradeDatabase(IDataStore store) {
            return store.UpgradeDatabase();
        }
    }
}
