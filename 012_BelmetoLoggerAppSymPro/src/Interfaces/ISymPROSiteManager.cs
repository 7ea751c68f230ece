/*
 * Declares the contract for a session-wide registry of logger sites: lookups by path, serial
 * number or site number, a settable current site, and updates from monitor SiteInfo and
 * connected-equipment data. Site lists are rebuilt from database files matched by a search pattern
 * and extension, and device connection, update and disconnection events are reported through it.
 * Data stores can be added or removed by path, and database versions checked or upgraded. The
 * SiteInfo alias fixes that name to the type nested in Monitor.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Belmeto.Logger.Communication;
using static Belmeto.Logger.Communication.SymphoniePro.Monitor;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Interfaces;
using SiteInfo = Belmeto.Logger.Communication.SymphoniePro.Monitor.SiteInfo;

namespace Belmeto.LoggerApp.SymPro.Interfaces
{
    /// <summary>
    /// Site data manager
    ///   Maintains a list of known sites that have been used during user session.
    /// I didn't call it SiteCache because relying on cache during
    /// normal operation will cause it to fail.
    /// </summary>
    public interface ISymPROSiteManager : IImportFileTracking
    {
        ISymPROSite GetSiteByPath(string path);
        ISymPROSite GetSiteBySerialNumber(uint serialNum);
        /// <summary>
        /// Returns a sequence rather than a single site, so callers must be ready for more than one
        /// site with the same site number.
        /// </summary>
        IEnumerable<ISymPROSite> GetSitesBySiteNumber(uint siteNumber);
       
        IList<ISymPROSite> AllSites { get; }
        ISymPROSite CurrentSite { get; set; }

        void UpdateSiteInfo(SiteInfo info);
        void UpdateCachedEquipmentInfo(ISymPROSite site, ConnectedEquipmentInfo equipInfo);

        Task<ISymPROSite> RefreshSiteAsync(ISymPROSite site);
        /// <summary>
        /// Unlike RefreshSiteListAsync, this returns no site list and takes no hardRefresh flag.
        /// </summary>
        Task RefreshSiteListDBOnlyAsync(string databaseSearch, string databaseExtension);

        Task<IList<ISymPROSite>> RefreshSiteListAsync(bool hardRefresh, string databaseSearch, string databaseExtension);

        Task UpgradeDatabaseAsync(string oldFile);

   

        Task<Tuple<List<string>, List<string>>> CheckDatabaseVersionsAsync(string databaseSearch, string databaseExtension);
        Task<Tuple<List<string>, List<string>>> CheckDatabaseVersionAsync(string file);
        Task<ISymPROSite> OnNewDeviceConnectionAsync(uint connectionId, ConnectionProtocol connectionTransport, string rawFileSearch, string databaseExtension);
        /// <summary>
        /// Same as the overload above, with a SiteInfo supplied by the caller.
        /// </summary>
        Task<ISymPROSite> OnNewDeviceConnectionAsync(uint connectionId, ConnectionProtocol connectionTransport, string rawFileSearch, string databaseExtension, SiteInfo connectorSiteInfo);
        Task<ISymPROSite> AddDataStoreAsync(string path);
        /// <summary>
        /// Returns a bool rather than a site, unlike the connection and disconnection handlers
        /// around it.
        /// </summary>
        Task<bool> OnDeviceUpdatedAsync(uint connectionId, ConnectionProtocol connectionTransport, bool isTurningOnModem);
        Task<ISymPROSite> OnDeviceDisconnectionAsync(uint connectionId, ConnectionProtocol connectionTransport);
        Task RemoveDataStoreAsync(string path);
        Task NewOutgoingTCPDeviceConnectionAsync(string destination);

    }
}
