using System;
using System.Threading.Tasks;
using Belmeto.Logger.Communication;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Structures;
using System.Collections.Generic;

namespace Belmeto.LoggerApp.SymPro.Interfaces
{
    /// <summary>
    /// This is the public interface to work w/ the iPack found on the SymphoniePRO line of dataloggers.
    /// </summary>
    public interface IiPackManager : IDisposable
    {
     
        /// <summary>
        /// The descriptor holds the network settings that the query and update methods read and
        /// fill.
        /// </summary>
        IPackDescriptor Descriptor { get; set; }

        /// <summary>
        /// The signal strength comes back as a single byte, so any scaling is left to the caller.
        /// </summary>
        Task<byte> QueryIPackModemSignalStrengthAsync();

        Task<IPackDescriptor> QueryIPackNetworkGSMSettingsAsync();
        Task<IPackDescriptor> QueryIPackNetworkEthernetSettingsAsync();
        Task<ConnectedEquipmentInfo> QueryEquipInfoAsync();
        Task<DeviceMfgInfo> QueryDeviceMfgInfoAsync();

        Task<string> QueryModemIdAsync();

        /// <summary>
        /// The modem type enum is fully qualified here because another ModemTypes may be in scope.
        /// </summary>
        Task<Belmeto.Logger.Communication.SymphoniePro.Constants.Enums.ModemTypes> QuerySymCheckIdAsync();
        Task<RealTimeGpsData> QueryIPackGpsDataAsync();

        /// <summary>
        ///     Gets an updated packet of the modem status.
        /// </summary>
        /// <returns></returns>
        Task QueryIPackModemStatusAsync();

        Task QueryIPackStatusAsync();

        /// <summary>
        /// Queries for active modem carrier
        /// </summary>
        Task QueryIPackActiveCellularCarrierAsync();
        /// <summary>
        /// The band read here is the same type that SetIPackCellularBandAsync sends, so a queried
        /// band can be written back unchanged.
        /// </summary>
        Task<IPackModemBand> QueryIPackCellularBandAsync();
        /// <summary>
        /// IPackOperator is fully qualified to keep it apart from any other type with the same
        /// name.
        /// </summary>
        Task<IList<Belmeto.Logger.Communication.IPackOperator>> QueryIPackAvailableCellularCarriersAsync();
        Task QueryCarrierValuesAsync();
  
        /// <summary>
        ///     Sets the password and apn using the network settings page. If those are
        ///     not populated, it will get it from iGatherEquipmentInfo.MODEM_ID, call an
        ///     async'ish method to get them from the web service and then update the iPack.
        ///     Lastly it appends the current GPRS, ethernet and satellite settings preserving
        ///     them.
        /// </summary>
        Task UpdateIPackGSMNetworkSettingsAsync();

        /// <summary>
        /// This overload writes the given descriptor instead of building one from the network
        /// settings page.
        /// </summary>
        Task UpdateIPackGSMNetworkSettingsAsync(IPackDescriptor descriptor);

        Task UpdateIPackEthernetNetworkSettingsAsync();

        /// <summary>
        /// Writes the given Ethernet settings instead of the ones held in Descriptor.
        /// </summary>
        Task UpdateIPackEthernetNetworkSettingsAsync(IPackDescriptor descriptor);

        Task SetIPackCellularBandAsync(IPackModemBand band);

        /// <summary>
        /// Attempts to set the iPack's active carrier.
        /// </summary>
        /// <param name="iPackOperator">The operator to set as active.</param>
        Task SetIPackCarrierAsync(Belmeto.Logger.Communication.IPackOperator iPackOperator);

        Task<IPackEthernetStatus> QueryIPackEthernetStatusAsync();

        /// <summary>
        /// The descriptor read here can be changed and sent back through
        /// SetIPackModbusDescriptorAsync.
        /// </summary>
        Task<ModbusDescriptor> QueryIPackModbusDescriptorAsync();

        Task SetIPackModbusDescriptorAsync(ModbusDescriptor descriptor);

        Task EnableModbusAsync();

        Task DisableModbusAsync();
        /// <summary>
        /// With forceSendCmd set, the power-on command is sent even if the iPack is believed to be
        /// on already.
        /// </summary>
        Task TurnOnIPackAsync(bool forceSendCmd = false);

        Task RebootIPackAsync();

        Task SetIPackModeAsync(IPackMode iPackMode);

        /// <summary>
        /// Passes newly gathered equipment info to the manager.
        /// </summary>
        Task UpdateInfoAsync(ConnectedEquipmentInfo info);

        /// <summary>
        /// Declared again even though IDisposable already requires it.
        /// </summary>
        void Dispose();

        /// <summary>
        ///     Rebinds the class to a new GppiCom class.
        /// </summary>
        void SetGppiCom(IGppiSV gppi);
    }
}
