using Belmeto.SymProCommon.Objects;

namespace Belmeto.Logger.Repository.SymphoniePro;

/// <summary>
/// DataStoreStorage contains methods for creating, opening, deleting, validating the existance of a store with a set of options.
/// </summary>
public interface IDataStoreStorage
{
    /// <summary>
    /// Opens the specific store.
    /// </summary>
    /// <param name="path">The directory containing the datastore.</param>
    /// <param name="fileMode">Choose either "Shared" or "Exclusive" file mode for sqlce connections.</param>
    /// <param name="enableLogging">If the log callback is enabled, then all sql transactions are logged.</param>
    /// <param name="enableObjectTracking">Each object in the UI will be loaded the first time it is requested, and stored thereafter. Keep in mind that noTracking does not support updates and deletes.</param>
    /// <returns>An IDataStore object.</returns>
    IDataStore Open(string path, string fileMode = "", bool enableLogging = false, bool enableObjectTracking = true);

    /// <summary>
    /// Creates a new store.
    /// </summary>
    /// <param name="path">The directory that will house the datastore.</param>
    /// <param name="commonDescriptor">The descriptor object which will be used to initialize the SiteProperty.</param>
    /// <param name="latestDatabaseVersion">The version number to be set for the newly created store.  This will almost always be set with the value of IDataStore.DatabaseVersion.</param>
    bool Create(string path, CommonDescriptor commonDescriptor, int latestDatabaseVersion);
    /// <summary>
    /// Overload with no descriptor, so the site settings are not set up from one as they are in the
    /// overload above.
    /// </summary>
    bool Create(string path, int currentDatabaseVersion);

    /// <summary>
    /// Confirms the existance of the specific store.
    /// </summary>
    /// <param name="path">The directory where the store resides.</param>
    bool Exists(string path);

    /// <summary>
    /// Deletes the store.
    /// </summary>
    void Delete(IDataStore store);

    /// <summary>
    /// Deletes the store.
    /// </summary>
    void Delete(string path);
}
