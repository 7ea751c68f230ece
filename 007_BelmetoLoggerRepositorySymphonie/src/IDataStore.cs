using System;
using System.Data.SqlClient;
using System.Linq;
using Belmeto.Logger.Repository.SymphoniePro.Types;

namespace Belmeto.Logger.Repository.SymphoniePro
{
    /// <summary>
    /// Combines the foundation, query and update contracts; implementations own a disposable
    /// connection and must be disposed.
    /// </summary>
    public interface IDataStore : IDataStoreFoundation, IDataStoreQuery, IDataStoreUpdate, IDisposable
    {
        /// <summary>
        /// Event fired to allow the current Repository to be operated upon by code.
        /// This applies anytime a package is added.  BeforeAdd and AfterAdd.  This occurs from within 
        /// AddPackage and CommitTransaction.
        /// </summary>
        event EventHandler<LogEventArgs> LogEvent;

        /// <summary>
        /// Governs logging done by the store; LogEvent is fired whenever a package is added.
        /// </summary>
        bool LoggingEnabled { get; set; }

        /// <summary>
        /// This struct contains a number of properties of the repository that is being used by the
        /// IDataStore Implementation.  Including the ConnectionString.
        /// </summary>
        Belmeto.SymProCommon.Structures.DataStoreDescriptor Descriptor { get; }

        /// <summary>
        /// This is a connection string that is appropriate for the type of database repository being used.
        /// For example if the DataStore is a Sql Express Database then the connection string would be 
        /// "Data Source=.\\SQLEXPRESS;Initial Catalog=SymphoniePro;Integrated Security=True;Asynchronous Processing=True"
        /// NOTE: IF YOU PASS A CONNECTION STRING IN, IT WILL NORMALLY POINT TO AN INSTALLED DATABASE.
        /// </summary>
        string ConnectionString { get; }

        /// <summary>
        /// Get the spec of the current database, for use in later queries.
        /// </summary>
        int CurrentDatabaseSpec { get; }

        /// <summary>
        /// Object to lock on around work with the shared database context, so that several threads
        /// do not use it at once.
        /// </summary>
        object DbContextLock { get; }

        AutoActionSetting GetAutoActionSetting();

        /// <summary>
        /// Returns the site and communication settings for the store in use.
        /// </summary>
        SiteProperty GetSiteProperty();
    }
}
