/*
 * Manages one iPack device through the Gppi connection held by the base class. Each public async
 * method runs a synchronous Gppi call on the thread pool through Task.Run. Most queries merge
 * their result into the shared IPackDescriptor, which serves as the cached view of the device. The
 * Update and Set methods send descriptor data or single values back through Gppi. Some queries
 * catch specific exceptions and store empty or unknown values instead, while others let Gppi
 * errors reach the caller. QueryCarrierValuesAsync branches on Descriptor.Model, so it depends on
 * an earlier call, such as UpdateInfoAsync, having set the model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Belmeto.Logger.Communication;
using Belmeto.Logger.Communication.SymphoniePro;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Interfaces;
using Belmeto.SymProCommon.Structures;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;
using Belmeto.PortalStrings;
using RealTimeGpsData = Belmeto.Logger.Communication.RealTimeGpsData;

namespace Belmeto.LoggerApp.SymPro.Managers
{
    public class IPackManager : BaseDeviceManager, IiPackManager, IDisposable
    {
        /// <summary>
        /// Only the command-retry event handlers below write to this logger.
        /// </summary>
        private readonly IMessageLogger _logger = new MessageLogger(MessageLogMode.Default);

        /// <summary>
        /// Records whether the last TurnOnIPackAsync probe read the GSM settings without error.
        /// Only that method reads it.
        /// </summary>
        private bool _iPack;
        /// <summary>
        /// Backing field for Descriptor. Every query that caches a result writes into whichever
        /// instance this field holds at that moment.
        /// </summary>
        private IPackDescriptor _iPackDescriptor;

        /// <summary>
        /// Creates an empty descriptor without passing a Gppi connection or site number to the base
        /// constructor.
        /// </summary>
        public IPackManager()
        {
            Descriptor = new IPackDescriptor();
        }

        public IPackManager(IGppiSV gppi, uint siteNumber)
            : base(gppi, siteNumber)
        {
            Descriptor = new IPackDescriptor();
        }

        /// <summary>
        /// The setter replaces the whole cached view. Later queries then write into the new
        /// instance, and the old one stops receiving updates.
        /// </summary>
        public IPackDescriptor Descriptor
        {
            get
            {
                return _iPackDescriptor;
            }
            set
            {
                _iPackDescriptor = value;
            }
        }

        /// <summary>
        /// Returns the same Descriptor instance after the PPP info has been merged into it. Gppi
        /// exceptions are not caught here, and TurnOnIPackAsync relies on that to detect an iPack
        /// that is switched off.
        /// </summary>
        public virtual async Task<IPackDescriptor> QueryIPackNetworkGSMSettingsAsync()
        {
            await Task.Run(QueryIPackNetworkGSMSettings);

            return Descriptor;
        }

        /// <summary>
        /// The helper both caches the strength on Descriptor and returns it.
        /// </summary>
        public virtual async Task<byte> QueryIPackModemSignalStrengthAsync()
        {
            return await Task.Run(QueryIPackModemSignalStrength);
        }

        public virtual async Task<IPackDescriptor> QueryIPackNetworkEthernetSettingsAsync()
        {
            await Task.Run(QueryIPackNetworkEthernetSettings);

            return Descriptor;
        }

        /// <summary>
        /// The background call only fetches the data. The descriptor is updated after the await,
        /// and then the same object is returned to the caller.
        /// </summary>
        public virtual async Task<ConnectedEquipmentInfo> QueryEquipInfoAsync()
        {
            var equipInfo = await Task.Run(QueryEquipInfo);

            Descriptor.UpdateWithEquipInfo(equipInfo);

            return equipInfo;
        }

        public virtual async Task<DeviceMfgInfo> QueryDeviceMfgInfoAsync()
        {
            var deviceMfgInfo = await Task.Run(QueryDeviceMfgInfo);

            Descriptor.UpdateWithDeviceMfgInfo(deviceMfgInfo);

            return deviceMfgInfo;
        }

        /// <summary>
        /// The firmware version is stored as a display name from StringsManager, not as the raw
        /// value. All three writes run inside the pool task.
        /// </summary>
        public override async Task UpdateInfoAsync(ConnectedEquipmentInfo info)
        {
            await Task.Run(() =>
                {
                    Descriptor.FirmwareVersion = StringsManager.GetFirmwareName(info.iPackInfo.FirmwareVersion);
                    Descriptor.SerialNumber = info.iPackInfo.SerialNumber;
                    Descriptor.UpdateModel(info.iPackInfo.Model);
                });
        }

        /// <summary>
        /// A modem command timeout becomes an empty string, and that empty id is still stored,
        /// overwriting any earlier ModemId. Other exceptions propagate without changing the
        /// descriptor.
        /// </summary>
        public virtual async Task<string> QueryModemIdAsync()
        {
            string modemId;

            try
            {
                modemId = await Task.Run(QueryModemId);
            }
            catch (ModemCommandTimeoutException)
            {
                modemId = string.Empty;
            }

            Descriptor.ModemId = modemId;

            return modemId;
        }

        public virtual async Task<ModemTypes> QuerySymCheckIdAsync()
        {
            var symCheckId = await Task.Run(QuerySymCheckId);

            Descriptor.ModemType = symCheckId;

            return symCheckId;
        }

        public virtual async Task<RealTimeGpsData> QueryIPackGpsDataAsync()
        {
            return await Task.Run(QueryIPackGPSData);
        }

        /// <summary>
        /// Any exception is turned into IPackModemStatus.Empty. An Empty result is never added, so
        /// the descriptor keeps its previous modem status, and this method does not report
        /// failures.
        /// </summary>
        public virtual async Task QueryIPackModemStatusAsync()
        {
            await Task.Run(
                async () =>
                    {
                        IPackModemStatus modemStatus;

                        try
                        {
                            modemStatus = await Task.Run(QueryIPackModemStatus);
                        }
                        catch (Exception)
                        {
                            modemStatus = IPackModemStatus.Empty;
                        }

                        if (!modemStatus.Equals(IPackModemStatus.Empty))
                        {
                            Descriptor.AddModemStatus(modemStatus);
                        }
                    });
        }

        /// <summary>
        /// Subscribes the retry logging handlers only while one action runs. The finally block
        /// removes them even if the action throws, so repeated calls never leave duplicate
        /// subscriptions that would log each retry more than once.
        /// </summary>
        private async Task ExecuteWithCommandRetry(Action method)
        {
            Gppi.CommandRetrySucceeded += OnSVPRO_CommandRetrySucceeded;
            Gppi.CommandRetryFailed += OnSVPRO_CommandRetryFailed;

            try
            {
                await Task.Run(method);
            }
            finally
            {
                Gppi.CommandRetrySucceeded -= OnSVPRO_CommandRetrySucceeded;
                Gppi.CommandRetryFailed -= OnSVPRO_CommandRetryFailed;
            }
        }

        /// <summary>
        /// Logs the command and route of a retry that failed, at info level.
        /// </summary>
        private void OnSVPRO_CommandRetryFailed(object sender, CommandRetryEventArgs e)
        {
            var message = string.Format("OnSVPRO_CommandRetryFailed: flit = {0}, route = {1}",
                                        e.FlitCommand, e.RouteFlag);

            _logger.LogInfoMessage(message);
        }

        /// <summary>
        /// Logs a retry that succeeded, including how many attempts it took.
        /// </summary>
        private void OnSVPRO_CommandRetrySucceeded(object sender, CommandRetryEventArgs e)
        {
            var message = string.Format("OnSVPRO_CommandRetrySucceeded: flit = {0}, route = {1}, NumberOfAttempts = {2}",
                                        e.FlitCommand, e.RouteFlag, e.NumberOfAttempts);

            _logger.LogInfoMessage(message);
        }

        /// <summary>
        /// Uses the same pattern as the modem-status query: a failure or an Empty status leaves the
        /// cached iPack status unchanged.
        /// </summary>
        public virtual async Task QueryIPackStatusAsync()
        {
            await Task.Run(async () =>
                {
                    IPackStatus status;

                    try
                    {
                        status = await Task.Run(QueryIPackStatus);
                    }
                    catch (Exception)
                    {
                        status = IPackStatus.Empty;
                    }

                    if (!status.Equals(IPackStatus.Empty))
                    {
                        Descriptor.AddIPackStatus(status);
                    }
                });
        }

        /// <summary>
        /// Only a SymComException is caught here. Other exception types escape the inner task and
        /// fault the returned task.
        /// </summary>
        public virtual async Task QueryIPackActiveCellularCarrierAsync()
        {
            await Task.Run(async () =>
                {
                    string activeCarrier;

                    try
                    {
                        activeCarrier = await Task.Run(QueryIPackActiveCellularCarrier);
                    }
                    catch (SymComException comException)
                    {
                        // Error 10116 stores the localized "IPack.Cellular.Carrier.None" text. Any
                        // other SymComException code yields an empty string, so the existing
                        // Carrier stays as it was.
                        activeCarrier = comException.Error.Equals(10116u)
                                            ? App.GetUIString("IPack.Cellular.Carrier.None", false)
                                            : string.Empty;
                    }

                    if (!string.IsNullOrEmpty(activeCarrier))
                    {
                        Descriptor.Carrier = activeCarrier;
                    }
                });
        }

        /// <summary>
        /// An UnknownModemException falls back to Unknown. The band is still translated through its
        /// resource key and stored as display text, so the descriptor never keeps a stale band
        /// after this call.
        /// </summary>
        public virtual async Task<IPackModemBand> QueryIPackCellularBandAsync()
        {
            var band = IPackModemBand.Unknown;

            try
            {
                band = await Task.Run(QueryIPackCellularBand);
            }
            catch (UnknownModemException)
            {
                band = IPackModemBand.Unknown;
            }

            Descriptor.CellularBand = App.GetUIString(band.GetResourceKeyID(), false);

            return band;
        }

        public virtual async Task<IList<IPackOperator>> QueryIPackAvailableCellularCarriersAsync()
        {
            return await Task.Run(QueryIPackAvailableCellularCarriers);
        }

        /// <summary>
        /// These steps run one after another, not in parallel. Modem status is always queried. Band
        /// and then active carrier are queried only when Descriptor.Model is neither I2 nor I3. For
        /// example, with Model I3 only the modem status is refreshed.
        /// </summary>
        public virtual async Task QueryCarrierValuesAsync()
        {
            await QueryIPackModemStatusAsync();

            if (Descriptor.Model != IPackModel.I2 && Descriptor.Model != IPackModel.I3)
            {
                await QueryIPackCellularBandAsync();
                await QueryIPackActiveCellularCarrierAsync();
            }
        }

        /// <summary>
        /// Descriptor is updated only when the query succeeds. On any exception the method returns
        /// IPackEthernetStatus.Empty and leaves the cached value untouched.
        /// </summary>
        public virtual async Task<IPackEthernetStatus> QueryIPackEthernetStatusAsync()
        {
            IPackEthernetStatus status;

            try
            {
                status = await Task.Run(QueryIPackEthernetStatus);

                Descriptor.AddIPackEthernetStatus(status);
            }
            catch (Exception)
            {
                status = IPackEthernetStatus.Empty;
            }

            return status;
        }

        /// <summary>
        /// Reading the GSM settings acts as a probe. If it succeeds, the iPack is taken to be on,
        /// and the turn-on command is sent only when forceSendCmd is true.
        /// </summary>
        public virtual async Task TurnOnIPackAsync(bool forceSendCmd = false)
        {
            try
            {
                await QueryIPackNetworkGSMSettingsAsync();

                _iPack = true;
            }
            catch (GppiException e)
            {
                // Error 32009, either on the GppiException itself or on its inner exception, is
                // treated as "iPack off". For example, e.Error == 32009 sets _iPack to false, and
                // the turn-on command is then sent.
                if (e.Error == 32009 ||
                    e.InnerException != null &&
                    ((SymComException)e.InnerException).Error == 32009u)
                {
                    _iPack = false;
                }
                else
                {
                    // Any other Gppi error propagates, so no turn-on command is sent.
                    throw;
                }
            }

            if (!_iPack || forceSendCmd)
            {
                await Task.Run(SendTurnIPackOnCmd);
            }
        }

        public async Task RebootIPackAsync()
        {
            await Task.Run(() => RebootIPack());
        }

        /// <summary>
        /// Subscribes the same retry logging handlers as ExecuteWithCommandRetry, but inline, for
        /// the duration of the mode change only.
        /// </summary>
        public async Task SetIPackModeAsync(IPackMode iPackMode)
        {
            Gppi.CommandRetrySucceeded += OnSVPRO_CommandRetrySucceeded;
            Gppi.CommandRetryFailed += OnSVPRO_CommandRetryFailed;

            try
            {
                await Task.Run(() => Gppi.SetIPackMode(iPackMode));
            }
            finally
            {
                Gppi.CommandRetrySucceeded -= OnSVPRO_CommandRetrySucceeded;
                Gppi.CommandRetryFailed -= OnSVPRO_CommandRetryFailed;
            }
        }

        /// <summary>
        /// Sends the current cached descriptor. Call a GSM query first if the other fields must
        /// reflect the device.
        /// </summary>
        public virtual async Task UpdateIPackGSMNetworkSettingsAsync()
        {
            await UpdateIPackGSMNetworkSettingsAsync(Descriptor);
        }

        /// <summary>
        /// Only the PPP view of the given descriptor is sent, through ToSVPppInfo. The cached
        /// Descriptor is not modified.
        /// </summary>
        public virtual async Task UpdateIPackGSMNetworkSettingsAsync(IPackDescriptor descriptor)
        {
            await Task.Run(() => Gppi.SetPppInfo(descriptor.ToSVPppInfo()));
        }

        public virtual async Task UpdateIPackEthernetNetworkSettingsAsync()
        {
            await UpdateIPackEthernetNetworkSettingsAsync(Descriptor);
        }

        /// <summary>
        /// Converts the descriptor with ToEthernetInfo and writes it. Neither this call nor its
        /// outcome changes Descriptor.
        /// </summary>
        public virtual async Task UpdateIPackEthernetNetworkSettingsAsync(IPackDescriptor descriptor)
        {
            await Task.Run(() => Gppi.IPackSetEthernetInfo(descriptor.ToEthernetInfo()));
        }

        public virtual async Task SetIPackCellularBandAsync(IPackModemBand band)
        {
            await Task.Run(() => Gppi.SetIPackBand(band));
        }

        public virtual async Task SetIPackCarrierAsync(IPackOperator iPackOperator)
        {
            await Task.Run(() => Gppi.SetIPackOperator(iPackOperator));
        }

        /// <summary>
        /// This and the following private helpers run synchronously on a pool thread through the
        /// async wrappers. Some of them write to Descriptor from that thread.
        /// </summary>
        private void QueryIPackNetworkGSMSettings()
        {
            var pppInfo = Gppi.GetPppInfo();

            Descriptor.AddPPPInfo(pppInfo);
        }

        /// <summary>
        /// The antenna strength comes from the GPack-named Gppi call and is cached as
        /// SignalStrength.
        /// </summary>
        private byte QueryIPackModemSignalStrength()
        {
            var signalStrength = Gppi.GPackGetModemAntennaStrength();

            Descriptor.SignalStrength = signalStrength;

            return signalStrength;
        }

        private void QueryIPackNetworkEthernetSettings()
        {
            var ethernetInfo = Gppi.IPackGetEthernetInfo();

            Descriptor.AddSVEthernetInfo(ethernetInfo);
        }

        /// <summary>
        /// Returns the raw equipment info. QueryEquipInfoAsync merges it into Descriptor after the
        /// await.
        /// </summary>
        private ConnectedEquipmentInfo QueryEquipInfo()
        {
            return Gppi.GetEquipInfo();
        }

        private DeviceMfgInfo QueryDeviceMfgInfo()
        {
            return Gppi.GetIPackDeviceMfgInfo();
        }

        /// <summary>
        /// Timeouts thrown here are caught by QueryModemIdAsync.
        /// </summary>
        private string QueryModemId()
        {
            return Gppi.GPackGetModemId();
        }

        private ModemTypes QuerySymCheckId()
        {
            return Gppi.GPackSymCheckId();
        }

        private RealTimeGpsData QueryIPackGPSData()
        {
            return Gppi.GetIPackGpsData();
        }

        private IPackModemStatus QueryIPackModemStatus()
        {
            return Gppi.GetIPackModemStatus();
        }

        private IPackStatus QueryIPackStatus()
        {
            return Gppi.GetiPackStatus();
        }

        private string QueryIPackActiveCellularCarrier()
        {
            return Gppi.GetIPackActiveOperator();
        }

        private IPackModemBand QueryIPackCellularBand()
        {
            return Gppi.GetIPackBand();
        }

        /// <summary>
        /// The returned list is passed directly to QueryIPackAvailableCellularCarriersAsync and is
        /// not cached on Descriptor.
        /// </summary>
        private List<IPackOperator> QueryIPackAvailableCellularCarriers()
        {
            return Gppi.GetIPackOperators();
        }

        private IPackEthernetStatus QueryIPackEthernetStatus()
        {
            return Gppi.GetIPackEthernetStatus();
        }

        /// <summary>
        /// Called by TurnOnIPackAsync only when the probe failed with 32009 or when the caller
        /// forces the command.
        /// </summary>
        private void SendTurnIPackOnCmd()
        {
            Gppi.TurnIPackOn(false);
        }

        private void RebootIPack()
        {
            Gppi.RebootiPack();
        }

        /// <summary>
        /// The Modbus methods pass values to and from Gppi without reading or writing Descriptor.
        /// </summary>
        public virtual async Task<ModbusDescriptor> QueryIPackModbusDescriptorAsync()
        {
            return await Task.Run(QueryIPackModbusDescriptor);
        }

        public virtual async Task SetIPackModbusDescriptorAsync(ModbusDescriptor descriptor)
        {
            await Task.Run(() => Gppi.SetModbusDescriptor(descriptor));
        }

        private ModbusDescriptor QueryIPackModbusDescriptor()
        {
            return Gppi.GetModbusDescriptor();
        }

        /// <summary>
        /// Enabling and disabling Modbus are separate Gppi commands, independent of the descriptor
        /// passed to SetIPackModbusDescriptorAsync.
        /// </summary>
        public virtual async Task EnableModbusAsync()
        {
            await Task.Run(() => Gppi.EnableModbus());
        }

        public virtual async Task DisableModbusAsync()
        {
            await Task.Run(() => Gppi.DisableModbus());
        }
    }
}
