/*
 * Declares how data stores are opened, created, checked for and deleted by path; Open returns an
 * IDataStore, and Delete accepts either that store or a path.
 */
namespace Belmeto.LoggerApp.Fleet.Repository.SymPro
{
    using Belmeto.LoggerApp.Fleet.Repository.SymPro;
    using Belmeto.SymProCommon.Objects;
    public interface IDataStoreStorage
    {
        IDataStore Open(string path, string fileMode = "", bool enableLogging = false, bool enableObjectTracking = true);
        bool Create(string path, CommonDescriptor commonDescriptor, int latestDatabaseVersion);
        bool Create(string path, int currentDatabaseVersion);
        bool Exists(string path);
        void Delete(IDataStore store);
        void Delete(string path);
    }
}
