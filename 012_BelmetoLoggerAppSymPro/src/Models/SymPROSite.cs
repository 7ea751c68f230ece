using System;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Models.Timeline;
using Belmeto.SymProCommon.Objects;
using static Belmeto.SymProCommon.Enums;
using SiteInfo = Belmeto.Logger.Communication.SymphoniePro.Monitor.SiteInfo;

namespace Belmeto.LoggerApp.SymPro.Models
{
    /// <summary>
    /// A site: its site database file (when it has one) and the devices connected to it. A site
    /// made for a connection alone has no data store and keeps its own descriptor.
    /// </summary>
    public class SymPROSite : ObservableObject, ISymPROSite
    {
        private readonly CommonDescriptor commonDescriptor = new CommonDescriptor();
        private IConnectedDevicesManager connectedDevices;

        public event EventHandler ImportStarted;
        public event EventHandler ImportStopped;
        public event EventHandler LastKnownEquipmentInfoRefreshed;
        public event DelegateCachedConnectionChanged CachedConnectionChanged;
        public event EventHandler CommonDescriptorUpdatedEvent;
        public event EventHandler FirstConnectionEstablished;

        /// <summary>
        /// A site numbered siteNumber, until it is given a data store. The view model locator's
        /// container registers this class, which takes one public constructor.
        /// </summary>
        public SymPROSite(uint siteNumber)
        {
            commonDescriptor.Identification.SiteNumber = siteNumber;
        }

        public IDataStore DataStore { get; set; }

        public IConnectedDevicesManager ConnectedDevices
        {
            get { return connectedDevices; }
            set { SetConnectedDevices(value); }
        }

        public void SetConnectedDevices(IConnectedDevicesManager connectedDevices)
        {
            if (this.connectedDevices != null)
            {
                this.connectedDevices.CachedConnectionChanged -= OnCachedConnectionChanged;
                this.connectedDevices.FirstConnectionEstablished -= OnFirstConnectionEstablished;
            }
            this.connectedDevices = connectedDevices;
            if (connectedDevices != null)
            {
                connectedDevices.CachedConnectionChanged += OnCachedConnectionChanged;
                connectedDevices.FirstConnectionEstablished += OnFirstConnectionEstablished;
            }
        }

        /// <summary>
        /// The data store's descriptor when the site has one, else the site's own.
        /// </summary>
        public CommonDescriptor CommonDescriptor
        {
            get { return DataStore != null ? DataStore.Descriptor : commonDescriptor; }
        }

        public IConnectionLog ConnectionLog { get; set; } = new ConnectionLog();

        public bool IsConnected
        {
            get { return ConnectedDevices != null && ConnectedDevices.ActiveConnections.Count > 0; }
        }

        public bool IsConnectedOrCached
        {
            get { return IsConnected || (ConnectedDevices != null && ConnectedDevices.Logger.IsConnectedOrCached); }
        }

        public string DataSummary
        {
            get { return this.GetDataSummary(); }
        }

        public TimelineData TimelineData { get; set; }

        public void LoadTimelineData()
        {
            if (this.HasDataStore())
            {
                TimelineData = new TimelineData(DataStore);
            }
        }

        public void RefreshLastKnownEquipmentInfo()
        {
            var primary = ConnectedDevices?.ActiveConnections.FirstOrDefault(c => c.Protocol == ConnectedDevices.PrimaryConnectionType);
            RefreshLastKnownEquipmentInfo(primary?.SiteInfo);
        }

        /// <summary>
        /// Records the equipment of the connection as the site's last connection, then tells the
        /// listeners, which read CommonDescriptor.LastKnownEquipment.
        /// </summary>
        public void RefreshLastKnownEquipmentInfo(SiteInfo siteInfo)
        {
            var info = siteInfo?.Info?.EquipmentInfo;
            if (info != null && this.HasDataStore())
            {
                var now = DateTime.UtcNow;
                if ((LoggerModel)info.LoggerInfo.Model != LoggerModel.None)
                {
                    DataStore.UpdateLastConnection(now, (int)info.LoggerInfo.FirmwareVersion, (int)info.LoggerInfo.SerialNumber,
                        info.LoggerInfo.Model, info.MainBatteryVoltageInTenths, null);
                }
                if (info.iPackPresent)
                {
                    DataStore.UpdateLastConnectioniPack(now, (int)info.iPackInfo.FirmwareVersion, (int)info.iPackInfo.SerialNumber, info.iPackInfo.Model);
                }
            }
            LastKnownEquipmentInfoRefreshed?.Invoke(this, EventArgs.Empty);
        }

        public ConnectionDescriptor NextExpectedConnection
        {
            get { return this.GetNextExpectedConnection(); }
        }

        /// <summary>
        /// The next expected connection, from the schedule the descriptor holds now.
        /// </summary>
        public Task<ConnectionDescriptor> GetConnectionDescriptorAsync()
        {
            return Task.Run(() => this.GetNextExpectedConnection());
        }

        public void RaiseCommonDescriptorUpdatedEvent()
        {
            CommonDescriptorUpdatedEvent?.Invoke(this, EventArgs.Empty);
        }

        public async Task UpdateInfoAsync(bool isTurningModemOn = false)
        {
            if (ConnectedDevices != null)
            {
                await ConnectedDevices.UpdateInfoAsync(isTurningModemOn);
            }
            RaiseCommonDescriptorUpdatedEvent();
        }

        /// <summary>
        /// Reads the channel configuration and the wiring panel from the connected logger.
        /// </summary>
        public async Task<SensorConfigurationDTO> LoadChannelConfigurationAsync(SensorConfigurationFactory sensorConfigurationFactory)
        {
            var logger = ConnectedDevices.Logger;
            var rates = await logger.QueryChannelRatesCollectionAsync(this, CommonDescriptor.Identification.Units != SvUnits.Imperial, sensorConfigurationFactory);
            return new SensorConfigurationDTO
            {
                ChannelRates = rates,
                ExcPulseDurationMs = rates.ExcPulseDurationMs,
                WiringPanelType = logger.FirmwareSupportsWiringPanelType() ? await logger.QueryWiringPanelAsync(this) : WiringPanelTypeExtended.Unknown
            };
        }

        public async Task<SensorConfigurationDTO> UpdateChannelConfigurationAsync(SensorConfigurationDTO vmo)
        {
            await ConnectedDevices.Logger.SetChannelRatesCollectionAsync(vmo.ChannelRates);
            vmo.ChannelsChanged = false;
            return vmo;
        }

        public void RaiseSitePropertiesChanged()
        {
            RaisePropertyChanged(string.Empty);
        }

        public bool HasIPack()
        {
            return ConnectedDevices.HasIPack();
        }

        public virtual void OnImportStarted()
        {
            ImportStarted?.Invoke(this, EventArgs.Empty);
        }

        public virtual void OnImportStopped()
        {
            ImportStopped?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            ConnectedDevices?.Dispose();
            DataStore?.Dispose();
        }

        private void OnCachedConnectionChanged(bool loggerConnected, bool cachedAvailable)
        {
            CachedConnectionChanged?.Invoke(loggerConnected, cachedAvailable);
        }

        private void OnFirstConnectionEstablished(object sender, EventArgs e)
        {
            FirstConnectionEstablished?.Invoke(this, e);
        }
    }
}
