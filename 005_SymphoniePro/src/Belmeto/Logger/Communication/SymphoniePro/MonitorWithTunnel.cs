using Belmeto.Logger.Communication.Connecting;
using Belmeto.Logger.Communication.SymphoniePro.Connecting;
using Belmeto.Logger.Communication.SymphoniePro.Tunnel;
using static Belmeto.SymProCommon.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using static Belmeto.Logger.Communication.SymphoniePro.Monitor;

namespace Belmeto.Logger.Communication.SymphoniePro
{
    /// <summary>
    /// This class monitors the communication layer and all attached sites. Now includes tunnel sites.
    /// Needs only be called once.
    /// </summary>
    public class MonitorWithTunnel : IMonitor
    {

        /// <summary>
        /// Event called when we want to check if the Listener is active
        /// </summary>
        private EventHandler<ListenerCheckCompletedArgs> _ListenerCheckCompleted;

        /// <summary>
        /// Per instance, unlike the static path in Monitor; it is also handed to the shared Monitor
        /// instance, which keeps only the path from the first call.
        /// </summary>
        private string _logFilePath;
        internal IConnectorsGateway connectorsGateway;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connectorsGateway">Tunnel's gateway</param>
        /// <param name="logFilePath">Path whether the log file is stored</param>
        public MonitorWithTunnel(IConnectorsGateway connectorsGateway, string logFilePath)
        {
            _logFilePath = logFilePath;
            this.connectorsGateway = connectorsGateway;
        }

        #region Event to listen if the listener is running. It will raise and event called "ListenerCheckCompleted"
        /// <summary>
        /// Event chat will be called when somekin of data arrive or some error happend.
        /// </summary>
        public event EventHandler<ListenerCheckCompletedArgs> ListenerCheckCompleted
        {
            add => this._ListenerCheckCompleted += value;
            remove => this._ListenerCheckCompleted -= value;
        }

        /// <summary>
        /// Start a task where we loop until a timeout exceeded or the listener is running
        /// </summary>
        public virtual void StartListenerActiveCheck()
        {
            // Hands off to the shared Monitor; its completion is forwarded once to this object's event.
            var monitor = Monitor.GetInstance(_logFilePath);
            EventHandler<ListenerCheckCompletedArgs> handler = null;
            handler = (sender, e) =>
            {
                monitor.ListenerCheckCompleted -= handler;
                RaiseListenerCheckCompleted(e.Success);
            };
            monitor.ListenerCheckCompleted += handler;
            monitor.StartListenerActiveCheck();
        }

        /// <summary>
        /// Event aceptor
        /// </summary>
        /// <param name="result"></param>
        internal void RaiseListenerCheckCompleted(bool result)
        {
            // raise if anyone is listening
            this._ListenerCheckCompleted?.Invoke(this, new ListenerCheckCompletedArgs() { Success = result });
        }
        #endregion //Event to listen if the listener is running. It will raise and event called "ListenerCheckCompleted

        /// <summary>
        /// Returns the list of sites.
        /// </summary>
        /// <returns>list of sites on SiteInfoList</returns>
        public List<Monitor.SiteInfo> GetSiteInfoList()
        {
            // Local devices come first and tunnel sites are appended after them.
            var result = new List<Monitor.SiteInfo>();

            // The device list comes from the native enumeration in Monitor, with the same rule of
            // skipping a site that throws SymComException.
            foreach (var site in Monitor.ReadDeviceList())
            {
                try
                {
                    ISymCom sym = new SymCom(site.DeviceName, _logFilePath);
                    ISiteConnector li = Monitor.CreateSiteConnector(sym, site);
                    result.Add(new Monitor.SiteInfo { SymCom = sym, Info = li });
                }
                // ReSharper disable once EmptyGeneralCatchClause
                catch (SymComException)
                {
                }
            }

            //Add tunnel sites now
            result.AddRange(GetTunnelSiteInfos(connectorsGateway));

            return result;
        }

        /// <summary>
        /// Get list of SiteInfo from tunnel sites.
        /// </summary>
        /// <returns>List of tunnel sites</returns>
        internal List<Monitor.SiteInfo> GetTunnelSiteInfos(IConnectorsGateway gateway)
        {
            // After any exception the list is rebuilt from scratch in one second attempt; if that
            // attempt fails too, the exception reaches the caller.
            var result = new List<Monitor.SiteInfo>();
            try
            {
                FillTunnelSiteInfos(gateway, result);
            }
            catch (Exception)
            {
                result = new List<Monitor.SiteInfo>();
                FillTunnelSiteInfos(gateway, result);
            }
            
            return result;
        }

        /// <summary>
        /// Only collections of type TunnelSiteConnectorsCollection add sites; other collection
        /// types are skipped.
        /// </summary>
        internal static void FillTunnelSiteInfos(IConnectorsGateway gateway, List<Monitor.SiteInfo> sites)
        {
            foreach (var connectionCollection in gateway.SiteConnectorCollections)
            {
                //Populate tunnel sites
                var tunnelConnectorCollection = connectionCollection as TunnelSiteConnectorsCollection;
                if (tunnelConnectorCollection != null)
                {
                    foreach (var tunnelSite in tunnelConnectorCollection.SiteConnectors)
                    {
                        // Each tunnel site gets its own SymComTunnel made from the site name and
                        // the collection's tunnel client.
                        var commTunnel = new SymComTunnel(tunnelSite.Name, tunnelConnectorCollection.tunnelClient);
                        sites.Add(new Monitor.SiteInfo { SymCom = commTunnel, Info = tunnelSite });
                    }
                }
            }
        }

        /// <summary>
        /// /Creates a device name through the DevName method of the SYCharacter object.
        /// </summary>
        /// <param name="connectionTransport">the connection transport</param>
        /// <param name="connectionId">the connection id or memory address</param>
        /// <returns>the name of the device to be used with nrgcom methods</returns>
        public string MakeDevName(ConnectionProtocol connectionTransport, uint connectionId)
        {
            return Monitor.GetInstance(_logFilePath).MakeDevName(connectionTransport, connectionId);
        }
    }
}
