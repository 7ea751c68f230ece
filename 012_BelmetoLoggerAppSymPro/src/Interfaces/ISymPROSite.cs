/*
 * Declares the contract for one logger site: its data store, connected devices manager, common
 * descriptor, connection log, timeline data and next expected connection. It loads and updates
 * channel configuration as SensorConfigurationDTO objects. It also lets outside code raise its
 * descriptor-updated and site-properties-changed notifications.
 */
using static Belmeto.Logger.Communication.SymphoniePro.Monitor;
using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Timeline;
using Belmeto.SymProCommon.Interfaces;
using Belmeto.SymProCommon.Objects;
using System;
using System.Threading.Tasks;

namespace Belmeto.LoggerApp.SymPro.Interfaces
{
    public interface ISymPROSite : IDisposable, IImportFileTracking
    {
        IDataStore DataStore { get; set; }
        /// <summary>
        /// The connected devices manager can be set either through this property or through
        /// SetConnectedDevices.
        /// </summary>
        IConnectedDevicesManager ConnectedDevices { get; set; }
        void SetConnectedDevices(IConnectedDevicesManager connectedDevices);
        CommonDescriptor CommonDescriptor { get; }
        IConnectionLog ConnectionLog { get; set; }
        bool IsConnected { get; }
        bool IsConnectedOrCached { get; }
        string DataSummary { get; }
        TimelineData TimelineData { get; set; }
        void LoadTimelineData();
        event EventHandler LastKnownEquipmentInfoRefreshed;
        event DelegateCachedConnectionChanged CachedConnectionChanged;
        void RefreshLastKnownEquipmentInfo();
        /// <summary>
        /// This overload takes a SiteInfo from the statically imported Monitor type.
        /// </summary>
        void RefreshLastKnownEquipmentInfo(SiteInfo siteInfo);
        ConnectionDescriptor NextExpectedConnection { get; }
        Task<ConnectionDescriptor> GetConnectionDescriptorAsync();
        event EventHandler CommonDescriptorUpdatedEvent;
        void RaiseCommonDescriptorUpdatedEvent();
        Task UpdateInfoAsync(bool isTurningModemOn = false);

        /// <summary>
        /// Loading needs a SensorConfigurationFactory; updating takes a DTO and returns a DTO.
        /// </summary>
        Task<SensorConfigurationDTO> LoadChannelConfigurationAsync(SensorConfigurationFactory sensorConfigurationFactory);
        Task<SensorConfigurationDTO> UpdateChannelConfigurationAsync(SensorConfigurationDTO vmo);
        event EventHandler FirstConnectionEstablished;
        void RaiseSitePropertiesChanged();
        bool HasIPack();
    }
}
