using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Belmeto.Logger.Communication;
using Belmeto.Logger.Communication.Connecting;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using static Belmeto.SymProCommon.Enums;
using DataStoreStorage = Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe.DataStoreStorage;
using SiteInfo = Belmeto.Logger.Communication.SymphoniePro.Monitor.SiteInfo;

namespace Belmeto.LoggerApp.SymPro.Managers
{
    /// <summary>
    /// Keeps the sites of this user session: the site database files of the site folder, and the
    /// sites of the devices connected now, each with its ConnectedDevicesManager.
    /// </summary>
    public class SymPROSiteManager : ISymPROSiteManager
    {
        /// <summary>
        /// Package file lock values by logger serial number, kept so a later session can release a
        /// lock that was not released.
        /// </summary>
        private static readonly Dictionary<uint, uint> lockData = new Dictionary<uint, uint>();
        private readonly IConnectorsGateway connectorsGateway;
        private readonly DataStoreStorage storage = new DataStoreStorage();
        private readonly IUserSettingsWrapper userSettingsWrapper = new UserSettingsWrapper();

        public event EventHandler ImportStarted;
        public event EventHandler ImportStopped;

        /// <summary>
        /// The monitor is the one made with the log folder, through which direct links are opened;
        /// tunnel links are reached through the gateway.
        /// </summary>
        public SymPROSiteManager(Monitor monitor, IList<ISymPROSite> sites, IConnectorsGateway connectorsGateway)
        {
            AllSites = sites;
            this.connectorsGateway = connectorsGateway;
            // Import and automation reach the sites through the business layer's context.
            new BusinessLayer(this);
        }

        public IList<ISymPROSite> AllSites { get; }

        public ISymPROSite CurrentSite { get; set; }

        #region Lock data

        internal static uint GetLockData(uint? serialNumber)
        {
            lock (lockData)
            {
                return lockData.TryGetValue(serialNumber.GetValueOrDefault(), out var lockValue) ? lockValue : 0;
            }
        }

        internal static void SetLockData(uint? serialNumber, uint lockValue)
        {
            lock (lockData)
            {
                lockData[serialNumber.GetValueOrDefault()] = lockValue;
            }
        }

        internal static void RemoveLockData(uint? serialNumber)
        {
            lock (lockData)
            {
                lockData.Remove(serialNumber.GetValueOrDefault());
            }
        }

        #endregion

        #region Finding sites

        public ISymPROSite GetSiteByPath(string path)
        {
            var site = FindSiteByPath(path);
            var store = site == null && storage.Exists(path) ? OpenStore(path) : null;
            if (store != null)
            {
                // A file of another version is handed out without joining the list, so it is read
                // again once upgraded.
                site = NewSite(store.Descriptor.Identification.SiteNumber, store);
                if (DataStoreUtilities.IsLatestVersion(store))
                {
                    AllSites.Add(site);
                }
            }
            return site;
        }

        /// <summary>
        /// The site whose connected logger has the serial number, else the site database that has
        /// recorded it.
        /// </summary>
        public ISymPROSite GetSiteBySerialNumber(uint serialNum)
        {
            return AllSites.FirstOrDefault(s => s.IsConnected && s.ConnectedDevices.ActiveConnections.Any(c => c.SiteInfo.Info.EquipmentInfo.LoggerInfo.SerialNumber == serialNum))
                ?? AllSites.FirstOrDefault(s => HasSerialNumber(s, serialNum));
        }

        /// <summary>
        /// The site databases of the site number.
        /// </summary>
        public IEnumerable<ISymPROSite> GetSitesBySiteNumber(uint siteNumber)
        {
            return AllSites.Where(s => s.DataStore != null && s.CommonDescriptor.Identification.SiteNumber == siteNumber).ToList();
        }

        /// <summary>
        /// Every site has its connected devices, connected or not: they hold the device data cached
        /// for its site number.
        /// </summary>
        private static ISymPROSite NewSite(uint siteNumber, IDataStore store)
        {
            var site = new SymPROSite(siteNumber) { DataStore = store };
            site.SetConnectedDevices(new ConnectedDevicesManager(siteNumber));
            return site;
        }

        private ISymPROSite FindSiteByPath(string path)
        {
            return AllSites.FirstOrDefault(s => s.DataStore != null && string.Equals(Path.GetFullPath(s.DataStore.Path), Path.GetFullPath(path), StringComparison.OrdinalIgnoreCase));
        }

        private ISymPROSite FindSiteByConnection(uint connectionId, ConnectionProtocol connectionTransport)
        {
            return AllSites.FirstOrDefault(s => s.ConnectedDevices != null && s.ConnectedDevices.ActiveConnections.Any(c => c._ConnectionId == connectionId && c.Protocol == connectionTransport));
        }

        private static bool HasSerialNumber(ISymPROSite site, uint serialNumber)
        {
            return site.DataStore != null && site.DataStore.GetSerialNumberHistories().Any(h => h.SerialNumber == serialNumber);
        }

        #endregion

        #region Site list

        public async Task RefreshSiteListDBOnlyAsync(string databaseSearch, string databaseExtension)
        {
            var newFiles = FindSiteFiles(databaseSearch, databaseExtension).Where(f => FindSiteByPath(f) == null).ToList();
            var stores = await Task.Run(() => newFiles.Select(OpenLatestVersion).Where(s => s != null).ToList());
            foreach (var store in stores)
            {
                AllSites.Add(NewSite(store.Descriptor.Identification.SiteNumber, store));
            }
        }

        /// <summary>
        /// A hard refresh reads again every site database that no device is connected to.
        /// </summary>
        public async Task<IList<ISymPROSite>> RefreshSiteListAsync(bool hardRefresh, string databaseSearch, string databaseExtension)
        {
            if (hardRefresh)
            {
                foreach (var site in AllSites.Where(s => s.DataStore != null && !s.IsConnected).ToList())
                {
                    AllSites.Remove(site);
                    site.Dispose();
                }
            }
            await RefreshSiteListDBOnlyAsync(databaseSearch, databaseExtension);
            return AllSites;
        }

        /// <summary>
        /// Reads the site's database again and, when connected, its devices.
        /// </summary>
        public async Task<ISymPROSite> RefreshSiteAsync(ISymPROSite site)
        {
            if (site.DataStore != null)
            {
                var path = site.DataStore.Path;
                site.DataStore.Dispose();
                site.DataStore = await Task.Run(() => storage.Open(path));
            }
            await site.UpdateInfoAsync();
            return site;
        }

        /// <summary>
        /// Joins a site database to the list; a site of a connected device that had none gets it.
        /// </summary>
        public async Task<ISymPROSite> AddDataStoreAsync(string path)
        {
            var site = FindSiteByPath(path);
            if (site == null)
            {
                var store = await Task.Run(() => storage.Open(path));
                site = AllSites.FirstOrDefault(s => s.DataStore == null && s.CommonDescriptor.Identification.SiteNumber == store.Descriptor.Identification.SiteNumber);
                if (site != null)
                {
                    site.DataStore = store;
                }
                else
                {
                    site = NewSite(store.Descriptor.Identification.SiteNumber, store);
                    AllSites.Add(site);
                }
            }
            return site;
        }

        /// <summary>
        /// Deletes the site database file; a site of a connected device stays listed without it.
        /// </summary>
        public Task RemoveDataStoreAsync(string path)
        {
            var site = FindSiteByPath(path);
            if (site != null)
            {
                if (!site.IsConnected)
                {
                    AllSites.Remove(site);
                }
                storage.Delete(site.DataStore);
                site.DataStore = null;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The files of the site folder that the search finds and that carry the database extension.
        /// </summary>
        private List<string> FindSiteFiles(string databaseSearch, string databaseExtension)
        {
            return Directory.GetFiles(userSettingsWrapper.SiteFilePath, "*" + databaseSearch)
                .Where(f => string.Equals(Path.GetExtension(f).TrimStart('.'), databaseExtension.TrimStart('.'), StringComparison.OrdinalIgnoreCase))
                .ToList();
        }

        /// <summary>
        /// Opens a site database of the current version; other versions give null.
        /// </summary>
        private IDataStore OpenLatestVersion(string path)
        {
            var store = OpenStore(path);
            if (store != null && !DataStoreUtilities.IsLatestVersion(store))
            {
                store.Dispose();
                store = null;
            }
            return store;
        }

        /// <summary>
        /// A file that is no site database gives null.
        /// </summary>
        private IDataStore OpenStore(string path)
        {
            try
            {
                return storage.Open(path);
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion

        #region Database versions

        /// <summary>
        /// Item1 lists the site databases older than the current version, which an upgrade brings
        /// up to it; Item2 those newer than it, which this version cannot read.
        /// </summary>
        public async Task<Tuple<List<string>, List<string>>> CheckDatabaseVersionsAsync(string databaseSearch, string databaseExtension)
        {
            var result = Tuple.Create(new List<string>(), new List<string>());
            foreach (var file in FindSiteFiles(databaseSearch, databaseExtension))
            {
                var versions = await CheckDatabaseVersionAsync(file);
                result.Item1.AddRange(versions.Item1);
                result.Item2.AddRange(versions.Item2);
            }
            return result;
        }

        public Task<Tuple<List<string>, List<string>>> CheckDatabaseVersionAsync(string file)
        {
            return Task.Run(() =>
            {
                var result = Tuple.Create(new List<string>(), new List<string>());
                // A file that is no site database is neither older nor newer.
                using (var store = OpenStore(file))
                {
                    if (DataStoreUtilities.IsOlderVersion(store))
                    {
                        result.Item1.Add(file);
                    }
                    else if (DataStoreUtilities.IsNewerVersion(store))
                    {
                        result.Item2.Add(file);
                    }
                }
                return result;
            });
        }

        public Task UpgradeDatabaseAsync(string oldFile)
        {
            return Task.Run(() =>
            {
                using (var store = storage.Open(oldFile))
                {
                    DataStoreUtilities.UpgradeDatabase(store);
                }
            });
        }

        #endregion

        #region Connections

        public Task<ISymPROSite> OnNewDeviceConnectionAsync(uint connectionId, ConnectionProtocol connectionTransport, string rawFileSearch, string databaseExtension)
        {
            return OnNewDeviceConnectionAsync(connectionId, connectionTransport, rawFileSearch, databaseExtension, null);
        }

        /// <summary>
        /// Opens the connection when the connector has not, finds the site of its logger (the one
        /// already connected to it through another link, else the site database of its site number
        /// that has recorded it, else a new site without database), adds the link to the site's
        /// connected devices, and starts the site's automation when its database enables it.
        /// </summary>
        public async Task<ISymPROSite> OnNewDeviceConnectionAsync(uint connectionId, ConnectionProtocol connectionTransport, string rawFileSearch, string databaseExtension, SiteInfo connectorSiteInfo)
        {
            var siteInfo = connectorSiteInfo ?? await Task.Run(() => OpenDevice(connectionId, connectionTransport));
            var equipment = siteInfo.Info.EquipmentInfo;

            var site = AllSites.FirstOrDefault(s => s.IsConnected && s.ConnectedDevices.ActiveConnections.Any(c =>
                           c.SiteInfo.Info.EquipmentInfo.LoggerInfo.SerialNumber == equipment.LoggerInfo.SerialNumber &&
                           c.SiteInfo.Info.EquipmentInfo.iPackInfo.SerialNumber == equipment.iPackInfo.SerialNumber))
                       ?? GetSitesBySiteNumber(equipment.SiteNumber).FirstOrDefault(s => HasSerialNumber(s, equipment.LoggerInfo.SerialNumber));
            if (site == null)
            {
                site = NewSite(equipment.SiteNumber, null);
                AllSites.Add(site);
            }

            await site.ConnectedDevices.AddConnectionTypeAsync(siteInfo);
            site.RefreshLastKnownEquipmentInfo(siteInfo);

            if (site.HasDataStore() && site.DataStore.GetAutoActionSetting().AutoActionEnabled)
            {
                site.ConnectedDevices.StartAutomation(site, databaseExtension, rawFileSearch);
            }

            return site;
        }

        /// <summary>
        /// A direct link opens through the monitor's device library; a tunnel link is listed by the
        /// tunnels of the gateway.
        /// </summary>
        private SiteInfo OpenDevice(uint connectionId, ConnectionProtocol connectionTransport)
        {
            if (connectionTransport == ConnectionProtocol.Tunnel)
            {
                return new MonitorWithTunnel(connectorsGateway, string.Empty).GetSiteInfoList()
                    .First(s => s.Info.Protocol == connectionTransport && s.Info.ConnectionId == connectionId);
            }
            return Monitor.OpenDevice(connectionId, connectionTransport);
        }

        public async Task<bool> OnDeviceUpdatedAsync(uint connectionId, ConnectionProtocol connectionTransport, bool isTurningOnModem)
        {
            var site = FindSiteByConnection(connectionId, connectionTransport);
            if (site == null)
            {
                return false;
            }
            await site.UpdateInfoAsync(isTurningOnModem);
            return true;
        }

        /// <summary>
        /// Removes the link from its site; a site without database leaves the list with its last
        /// link.
        /// </summary>
        public async Task<ISymPROSite> OnDeviceDisconnectionAsync(uint connectionId, ConnectionProtocol connectionTransport)
        {
            var site = FindSiteByConnection(connectionId, connectionTransport);
            if (site != null && await site.ConnectedDevices.RemoveConnectionTypeAsync(connectionTransport) == 0 && site.DataStore == null)
            {
                AllSites.Remove(site);
            }
            return site;
        }

        public Task NewOutgoingTCPDeviceConnectionAsync(string destination)
        {
            return Task.Run(() => Monitor.OpenOutgoingTCPConnection(destination));
        }

        public void UpdateSiteInfo(SiteInfo info)
        {
            var site = FindSiteByConnection(info.Info.ConnectionId, info.Info.Protocol);
            if (site != null)
            {
                site.ConnectedDevices.ActiveConnections.First(c => c._ConnectionId == info.Info.ConnectionId && c.Protocol == info.Info.Protocol).SiteInfo = info;
                site.RefreshLastKnownEquipmentInfo(info);
            }
        }

        public void UpdateCachedEquipmentInfo(ISymPROSite site, ConnectedEquipmentInfo equipInfo)
        {
            site.ConnectedDevices.CachedData.SetCachedItem(CachedDeviceData.ItemType.EquipmentInfo, equipInfo);
        }

        #endregion

        public virtual void OnImportStarted()
        {
            ImportStarted?.Invoke(this, EventArgs.Empty);
        }

        public virtual void OnImportStopped()
        {
            ImportStopped?.Invoke(this, EventArgs.Empty);
        }
    }
}
