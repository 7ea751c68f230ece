/*
 * Declares the contract for a device connection that pairs a logger manager with an iPack manager.
 * It tracks the active connections by protocol, the primary one, and whether it is remote or
 * reachable by tunnel. It also exposes cached device data, firmware updates with progress and
 * status events, automation start, and a claim and release pair for shared use of the connection.
 */
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.Logger.Communication;
using static Belmeto.Logger.Communication.SymphoniePro.Monitor;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ConnectionStatus = Belmeto.SymProCommon.Enums.ConnectionStatus;
using SiteInfo = Belmeto.Logger.Communication.SymphoniePro.Monitor.SiteInfo;

namespace Belmeto.LoggerApp.SymPro.Interfaces
{
    public interface IConnectedDevicesManager : IDisposable, IImportFileTracking
    {
        ILoggerManager Logger { get; }
        IiPackManager IPack { get; set; }
        ConnectionStatus ConnectionStatus { get; set; }
        ConnectionProtocol PrimaryConnectionType { get; }
        List<DeviceConnection> ActiveConnections { get; }
        string DeviceName { get; }
        ConnectionProtocol ConnectionTransport { get; }
        uint ConnectionId { get; }
        uint DeviceHandle { get; }
        bool IsUpdatingFirmware { get; }
        CachedDeviceData CachedData { get; }
        bool ErrorUpdatingFirmware { get; }
        string ErrorUpdatingFirmwareMessage { get; }
        bool PrimaryConnectionIsRemote { get; }
        bool IsAvailableViaTunnel { get; }
        bool IsTunnelConnectionValid { get; }
        string InUseBy { get; set; }


        /// <summary>
        /// The two overloads differ only in whether the caller supplies ConnectedEquipmentInfo, and
        /// both default isTurningModemOn to false.
        /// </summary>
        Task UpdateInfoAsync(bool isTurningModemOn = false);
        Task UpdateInfoAsync(ConnectedEquipmentInfo info, bool isTurningModemOn = false);

        Task TurnOnIPackAsync(bool forceSendCmd = false);
        AutomationManager Automation { get; set; }
        void StartAutomation(ISymPROSite site, string databaseExtension, string rawFileSearch);

        Task QueryIPackStatusAsync();

        event DelegateConnectedDevicesUpdated ConnectedDevicesUpdated;
        event DelegateIPackConnectionChanged IPackConnectionChanged;
        event DelegateFirmwareProgress FirmwareProgress;
        event DelegateFirmwareStatusUpdate FirmwareStatusUpdate;
        event DelegateIsUpdatingFWChanged IsUpdatingFirmwareChanged;

        /// <summary>
        /// Firmware is given either as a file path or as a FirmwareFile; isIPack defaults to false,
        /// and the result is a bool.
        /// </summary>
        Task<bool> UpdateFirmwareAsync(string filePath, bool isAutomated, bool isIPack = false);
        Task<bool> UpdateFirmwareAsync(FirmwareFile firmwareFile, bool isAutomated, bool isIPack = false);

        event DelegateCachedConnectionChanged CachedConnectionChanged;
        
        Task AddConnectionTypeAsync(SiteInfo siteInfo);
        Task<int> RemoveConnectionTypeAsync(ConnectionProtocol protocol);
        event EventHandler FirstConnectionEstablished;
        /// <summary>
        /// ClaimConnectionUseAsync reports its outcome as a bool, while ReleaseConnectionUse is
        /// synchronous; the settable InUseBy string sits beside them.
        /// </summary>
        Task<bool> ClaimConnectionUseAsync();
        void ReleaseConnectionUse();
    }
}
