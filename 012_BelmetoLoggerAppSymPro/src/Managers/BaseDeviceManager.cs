/*
 * Tracks the connection to one site's logger through an IGppiSV handle and a settable
 * ConnectionStatus, and derives connected, cached and protocol flags from them. Subclasses supply
 * UpdateInfoAsync. SetGppiCom and Dispose change the handle and raise CachedConnectionChanged with
 * the new connected and cached flags. Setting ConnectionStatus raises no event.
 */
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.Logger.Communication;
using Belmeto.Logger.Communication.SymphoniePro;
using static Belmeto.SymProCommon.Enums;
using System;
using System.Threading.Tasks;
using ConnectionStatus = Belmeto.SymProCommon.Enums.ConnectionStatus;

namespace Belmeto.LoggerApp.SymPro.Managers
{
    public abstract class BaseDeviceManager : IDisposable
    {
        #region Member Variables

        protected IGppiSV Gppi;

        #endregion

        #region Delegates

        public event DelegateCachedConnectionChanged CachedConnectionChanged;

        #endregion

        #region Protected Members

        protected BaseDeviceManager()
        {
            SiteNumber = 0;
        }

        protected BaseDeviceManager(IGppiSV gppi, uint siteNumber)
        {
            SiteNumber = siteNumber;
            Gppi = gppi;

            OnConnectionChanged();
        }

        private void OnConnectionChanged()
        {
            CachedConnectionChanged?.Invoke(IsConnected, IsCached);
        }

        #endregion

        #region Public Properties

        public uint SiteNumber { get; set; }

        /// <summary>
        /// Only Modbus TCP checks ConnectionStatus; any other protocol counts as connected whenever
        /// a handle is set, even if the status is Disconnected.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (Gppi == null)
                {
                    return false;
                }

                // If we're using a modbus tcp protocol and we're not connected, flag the connection as disconnected
                if (Gppi.ConnectionType == ConnectionProtocol.ModbusTcp
                    && ConnectionStatus != ConnectionStatus.Active)
                {
                    return false;
                }

                return true;
            }
        }

        public ConnectionStatus ConnectionStatus { get; set; }

        /// <summary>
        /// Unlike IsConnected, this checks ConnectionStatus for every protocol, so a non-Modbus
        /// handle with status Disconnected gives IsConnected true but protocol None.
        /// </summary>
        public ConnectionProtocol ConnectionProtocol
        {
            get
            {
                if (Gppi == null)
                {
                    return ConnectionProtocol.None; // modem is lowest value
                }

                // Any state other than Active reports None rather than the configured
                // protocol.
                if (ConnectionStatus != ConnectionStatus.Active)
                {
                    return ConnectionProtocol.None; // modem is lowest value
                }

                return Gppi.ConnectionType;
            }
        }

        /// <summary>
        /// For example, a Modbus TCP handle with status Disconnected and available cached data
        /// gives IsConnected false, so IsCached is true.
        /// </summary>
        public bool IsCached => CachedData.Available && !IsConnected;

        public bool IsConnectedOrCached => IsConnected || IsCached;

        /// <summary>
        /// Looked up by SiteNumber on every read, so changing SiteNumber switches which cache is
        /// used.
        /// </summary>
        public CachedDeviceData CachedData => App.CachedData(SiteNumber);

        #endregion

        #region Public Methods

        /// <summary>
        /// Calls after the first find Gppi null and do nothing, so the event fires at most once per
        /// handle.
        /// </summary>
        public void Dispose()
        {
            if (Gppi != null)
            {
                Gppi.Terminate();
                Gppi = null;
                ConnectionStatus = ConnectionStatus.Disconnected;

                OnConnectionChanged();
            }
        }

        public void SetGppiCom(IGppiSV gppi)
        {
            Gppi = gppi;

            OnConnectionChanged();
        }

        #endregion

        #region Abstract Methods

        public abstract Task UpdateInfoAsync(ConnectedEquipmentInfo info);

        #endregion
    }
}
