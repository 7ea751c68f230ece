/*
 * Defines the full data store contract: the foundation, query and update interfaces plus disposal,
 * a log event and switch, a store descriptor, connection string, database spec number and a lock
 * object.
 */
using Belmeto.LoggerApp.Fleet.Repository.SymPro.Types;
using System;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro
{
    public interface IDataStore : IDisposable, IDataStoreFoundation, IDataStoreQuery, IDataStoreUpdate
    {
        event EventHandler<LogEventArgs> LogEvent;

        bool Log { get; set; }

        Belmeto.SymProCommon.Structures.DataStoreDescriptor Descriptor { get; }

        string ConnectionString { get; }

        int CurrentDatabaseSpec { get; }

        object DbContextLock { get; }

        AutoActionSetting GetAutoActionSetting();

        SiteProperty GetSiteProperty();
    }
}
