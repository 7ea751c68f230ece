using Belmeto.Logger.Communication;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;
using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Logger;
using static Belmeto.SymProCommon.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Belmeto.Logger.Communication.SymphoniePro.Constants;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.SymProCommon.Interfaces;
using EventItemDetail = Belmeto.LoggerApp.SymPro.Models.EventItemDetail;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;
using Constants = Belmeto.SymProCommon.Constants;

namespace Belmeto.LoggerApp.SymPro.Managers
{
    public partial class LoggerManager : BaseDeviceManager, ILoggerManager, IDisposable
    {
        /// <summary>
        /// Get time service configuration from logger
        /// </summary>
        /// <returns></returns>
        public virtual async Task<TimeServiceConfiguration> QueryTimeServiceConfigAsync()
        {
            // The fuller copy (LoggerManager.DeviceSettings.cs) keeps it under the item the cached device data
            // checks and updates the descriptor too.
            return await GetTimeServiceConfiguration().ConfigureAwait(false);
        }

        /// <summary>
        /// Query channels configuration from logger
        /// </summary>
        /// <returns></returns>
        public async Task QueryChannelConfigurationDataAsync()
        {
            await Task.Run(() => LoadChannelConfiguration()).ConfigureAwait(false);
        }

        public virtual async Task<ChannelRatesCollection> QueryChannelRatesCollectionAsync(ISymPROSite site, bool isMetric, SensorConfigurationFactory  sensorConfigurationFactory)
        {
            var result = await QConfigDataAndGenerateChannelRatesCollection(site,isMetric,sensorConfigurationFactory ).ConfigureAwait(false);
            return result;
        }

        internal bool CheckTimeSeries(ChannelRatesCollection channelRatesCollection)
        {
            // Index 0 is read before any check, so an empty collection throws here rather than
            // returning false. The first channel's data point period is the master that every
            // other channel is forced to match.
            var masterDataPointPeriodSec = channelRatesCollection[0].DataPointPeriodSec;

                // The collection is changed only when at least one channel differs from the
                // master, so a uniform collection is left untouched and the method returns false.
                if (channelRatesCollection.Any(x => x.DataPointPeriodSec != masterDataPointPeriodSec))
                {
                    var updatedChannelsArray = new List<string>(); 
                    foreach (var ch in channelRatesCollection)
                    {
                        if (ch.DataPointPeriodSec != masterDataPointPeriodSec)
                        {
                            updatedChannelsArray.Add(ch.ChannelDisplay);
                            // Each differing channel is overwritten in place with the master
                            // period and its display name is kept for the log message. Example:
                            // with periods 1, 10 and 10, the two channels at 10 are both set to 1.
                            ch.DataPointPeriodSec = masterDataPointPeriodSec;
                        }
                    }

                    string updatedChannels;
                    // This builds a readable list such as "A, B and C" for three or more names, or
                    // "A and B" for two.
                    if (updatedChannelsArray.Count > 1)
                    {
                        updatedChannels = string.Join(", ", updatedChannelsArray.Take(updatedChannelsArray.Count - 1)) + " and " + updatedChannelsArray.Last();
                    }
                    else
                    {
                        // This branch can only run with exactly one name, because the outer check
                        // guarantees at least one mismatching channel.
                        updatedChannels = updatedChannelsArray[0];
                    }

                    // The plural "s" is added only when more than one channel was changed. Logging
                    // is skipped when ahf is null, but the periods are still changed.
                    _logger?.LogInfoMessage($"Channel{(updatedChannelsArray.Count > 1 ? "s" : string.Empty)} {updatedChannels} updated to run at {masterDataPointPeriodSec} second interval.");
                    return true;
                }

            return false;
        }

        private async Task<ChannelRatesCollection> QConfigDataAndGenerateChannelRatesCollection(ISymPROSite site, bool isMetric, SensorConfigurationFactory sensorConfigurationFactory)
        {
            // Channel configuration is reloaded into the cache first, because the collection and
            // the serial and calculated channel builders below read their descriptors and rates
            // from that cache.
            await QueryChannelConfigurationDataAsync().ConfigureAwait(false);

            // The analog, digital, RS-485 and diagnostic channels of the logger; the RS-485 and
            // diagnostic ones leave, so the serial channels start at position 26.
            var channelRatesCollection = new ChannelRatesCollection(site,
                (Belmeto.Logger.Communication.ChannelRates)CachedData.GetCachedItem(CachedDeviceData.ItemType.ChannelRates),
                (ChannelConfig)CachedData.GetCachedItem(CachedDeviceData.ItemType.ChannelConfig),
                (ChannelDescriptors)CachedData.GetCachedItem(CachedDeviceData.ItemType.ChannelDescriptors), isMetric);
            RemoveCtsGadsAndDm20(channelRatesCollection);

            AddSerialChannels(site, sensorConfigurationFactory, channelRatesCollection);

            // Calculated channels are added after the serial channels and are given the collection
            // built so far, so they can resolve dependencies on channels already present.
            AddCalculatedChannels(site, channelRatesCollection);

            // Data point periods are made uniform last, so that channels added by every earlier
            // step are included.
            AdjustGadOrPulse(channelRatesCollection);

            // The returned bool is ignored here; the collection is changed in place either way.
            CheckTimeSeries(channelRatesCollection);

            return channelRatesCollection;
        }

        private  static void RemoveCtsGadsAndDm20(ChannelRatesCollection channelRatesCollection)
        {
            // This loop removes seven entries, always at index 26. Each removal shifts the later
            // items down, so the entries at positions 26 to 32 are removed. The collection must
            // hold at least 33 entries, or RemoveAt throws.
            for (int i = 1; i <= 7; i++)
            {
                channelRatesCollection.RemoveAt(26);
            }
        }

        /// <summary>
        /// Add serial channels from cached serial descriptors and rates
        /// </summary>
        private void AddSerialChannels(ISymPROSite site, SensorConfigurationFactory sensorConfigurationFactory, ChannelRatesCollection channelRatesCollection)
        {
            // These casts assume LoadChannelConfiguration has already filled the cache. If the
            // firmware lacks Modbus RTU support, these items are not refreshed by that call.
            var serialDescriptors = (SerialDescriptor[])CachedData.GetCachedItem(CachedDeviceData.ItemType.SerialChannelDescriptors);
            var serialRates = (ChannelRate[])CachedData.GetCachedItem(CachedDeviceData.ItemType.SerialChannelRates);

            foreach (var channel in SerialChannels.GenerateChannels(site, sensorConfigurationFactory, serialDescriptors, serialRates))
            {
                channelRatesCollection.Add(channel);
            }
        }

        /// <summary>
        /// Add calculated channels from cached calculated descriptors and rates
        /// </summary>
        private void AddCalculatedChannels(ISymPROSite site, ChannelRatesCollection channelRatesCollection)
        {
            // As with the serial items, these cached arrays are only refreshed when the firmware
            // supports calculated channels.
            var calculatedDescriptors = (CalculatedDescriptor[])CachedData.GetCachedItem(CachedDeviceData.ItemType.CalculatedChannelDescriptors);
            var calculatedRates = (ChannelRate[])CachedData.GetCachedItem(CachedDeviceData.ItemType.CalculatedChannelRates);

            foreach (var channel in CalculatedChannels.GenerateChannels(site, calculatedDescriptors, calculatedRates, channelRatesCollection))
            {
                channelRatesCollection.Add(channel);
            }
        }

        private void AdjustGadOrPulse(ChannelRatesCollection channelRatesCollection)
        {
            foreach (var channelRates in channelRatesCollection)
            {
                // Only channels 8 and 9 are examined, and only when they are configured as
                // counter/coil and Coil is false. In that case FastFilter is cleared and Saved()
                // is called, so the change is not reported as a pending edit.
                if (channelRates.Channel == 8 || channelRates.Channel == 9)
                {
                    if (channelRates.ChannelType == SVChannelType.Digital)
                    {
                        if (!channelRates.Coil)
                        {
                            channelRates.FastFilter = false;
                            channelRates.Saved();
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Query wiring pannel on logger
        /// </summary>
        /// <returns></returns>
        public async Task QueryLoggerWiringPanelTypeAsync()
        {
            await Task.Run(() => LoadWiringPanelType()).ConfigureAwait(false);
        }

        /// <summary>
        /// Get wiring pannel from logger
        /// </summary>
        /// <param name="site">Site</param>
        /// <returns></returns>
        public virtual async Task<WiringPanelTypeExtended> QueryWiringPanelAsync(ISymPROSite site)
        {
            await QueryLoggerWiringPanelTypeAsync().ConfigureAwait(false);
            // The wiring panel type is a value type, so this unboxing cast throws if the cache
            // holds no entry.
            var panelType = (WiringPanelTypeExtended) CachedData.GetCachedItem(CachedDeviceData.ItemType.WiringPanelType);
            return panelType;
        }

        /// <summary>
        /// Cached connected equipment info
        /// </summary>
        /// <returns></returns>
        public virtual ConnectedEquipmentInfo QueryEquipInfo()
        {
            CachedDeviceData.ItemType cachedType = CachedDeviceData.ItemType.EquipmentInfo;

                ConnectedEquipmentInfo equipInfo = new ConnectedEquipmentInfo();

                // QueryEquipInfo runs synchronously on the calling thread, unlike the Task.Run
                // based queries.
                if (IsConnected)
                {
                    CachedData.SetCachedItem(cachedType,  Gppi.GetEquipInfo());
                }


                // If the cache is empty, a default ConnectedEquipmentInfo is used, so the
                // descriptor is always updated with a non-null object.
                if (CachedData.GetCachedItem(cachedType) != null)
                {
                    equipInfo = (ConnectedEquipmentInfo)CachedData.GetCachedItem(cachedType);
                }

                Descriptor.UpdateWithConnectedEquipmentInfo(equipInfo);

                return equipInfo;
        }

        /// <summary>
        ///  Query Logger hardware information
        /// </summary>
        /// <returns></returns>
        public virtual async Task QueryHWInfoAsync()
        {
            // The hardware (manufacturing) info, kept as the cached device data's DeviceMfgInfo.
            await CheckForDeviceMfgInfoAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Query current device time
        /// </summary>
        /// <returns></returns>
        public virtual async Task<DateTime> QueryTimeAsync()
        {
            // The fuller copy (LoggerManager.EventsAndStatus.cs) keeps it as the cached device data's
            // LoggerDateTime.
            return await QueryLoggerCurrentDateAndTime().ConfigureAwait(false);
        }

        /// <summary>
        /// Get firmware update status
        /// </summary>
        /// <returns></returns>
        public virtual async Task<FirmwareUpdateStatus> QueryFirmwareUpdateStatusAsync()
        {
            // The cached device data holds no firmware update status or iPack status: both are
            // read from a connected logger each time.
            return await Task.Run(() => IsConnected ? ReadFirmwareUpdateStatus() : null).ConfigureAwait(false);
        }

        public virtual async Task<IPackStatus> QueryIPackStatusAsync()
        {
            return await Task.Run(() => IsConnected ? ReadIPackStatus() : null).ConfigureAwait(false);
        }

        /// <summary>
        /// Get ADC constants from logger
        /// </summary>
        /// <returns></returns>
        public async Task QueryADCConstantsAsync()
        {
            // The fuller copy (LoggerManager.DescriptorChecks.cs) keeps the constants in the cache and the
            // descriptor, where live data scaling reads them.
            await CheckForAdcConstantsAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// indicate to this logger app is running and to please give control
        /// if this logger app is already running
        /// </summary>
        /// <returns></returns>
        public async Task SetUserMessageAsync(UserMessageType type, string message)
        {
            await SendMessageToLoggerAsync(type, message).ConfigureAwait(false);
        }

        /// <summary>
        /// set logger pin
        /// </summary>
        /// <param name="pin"></param>
        /// <returns></returns>
        public virtual async Task SetPINAsync(uint pin)
        {
            await Task.Run(() => Gppi.SetPIN(pin)).ConfigureAwait(false);
        }

        /// <summary>
        /// disable logger pin
        /// </summary>
        /// <returns></returns>
        public virtual async Task DisablePINAsync()
        {
            await Task.Run(() => ClearPin()).ConfigureAwait(false);
        }

        /// <summary>
        /// set encryption key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public virtual async Task SetEncryptionKeyAsync(byte[] key)
        {
            // The fuller copy (LoggerManager.DeviceSettings.cs) reloads the common cached data afterwards.
            await SetEncryptionKey(key).ConfigureAwait(false);
        }

        /// <summary>
        /// disable encryption
        /// </summary>
        /// <returns></returns>
        public virtual async Task DisableEncryptionAsync()
        {
            await Task.Run(() => ClearEncryptionKey()).ConfigureAwait(false);
        }

        /// <summary>
        /// start the file upload process
        /// </summary>
        /// <returns></returns>
        public virtual async Task FwStartUploadAsync()
        {
            await Task.Run(() => StartTowerUpload()).ConfigureAwait(false);
        }

        /// <summary>
        /// set site descriptors 
        /// </summary>
        /// <param name="descriptors"></param>
        /// <returns></returns>
        public virtual async Task SetSiteDescriptorsAsync(SiteDescriptors descriptors)
        {
            // The fuller copy (LoggerManager.DescriptorChecks.cs) reloads the logger data and updates the
            // descriptor afterwards.
            await CheckForSiteDescriptorsAsync(descriptors).ConfigureAwait(false);
        }

        /// <summary>
        /// Sets the call and sample schedules.
        /// </summary>
        /// <param name="loggerDescriptor">The <see cref="LoggerDescriptor"/> containing the schedule information.</param>
        public async Task SetCallScheduleAsync(LoggerDescriptor loggerDescriptor)
        {
            CallSchedule callSchedule = loggerDescriptor.ToCallSchedule();
            // The schedule is written before the equipment info cache is cleared and schedules
            // reloaded, so the reload reads back what the logger now holds.
            Gppi.SetCallSchedule(callSchedule);

            Gppi.SymComClearEquipmentInfoCache();

            // Now load the new schedules, since they may be needed somewhere
            await CachedData.LoadDataFromLoggerAsync(this, string.Empty, CachedDeviceData.LoadType.Schedules);
        }

        /// <summary>
        /// set smtp descriptor paramters
        /// </summary>
        /// <param name="descriptors"></param>
        /// <returns></returns>
        public virtual async Task SetSmtpDescriptorsAsync(LoggerDescriptor descriptors)
        {
            await Task.Run(() => Gppi.SetSmtpDescriptor(descriptors.ToSmtpDescriptor())).ConfigureAwait(false);
        }

        /// <summary>
        /// set rcp descriptor parameters
        /// </summary>
        /// <param name="descriptors"></param>
        /// <returns></returns>
        public virtual async Task SetRcpDescriptorsAsync(LoggerDescriptor descriptors)
        {
            await Task.Run(() => Gppi.SetRcpDescriptor(descriptors.ToRcpDescriptor())).ConfigureAwait(false);
        }

        /// <summary>
        /// set time service descriptor parameters
        /// </summary>
        /// <param name="descriptors"></param>
        /// <returns></returns>
        public virtual  async Task SetTimeServiceConfigAsync(LoggerDescriptor descriptors)
        {
            await Task.Run(() =>  Gppi.SetTimeServiceConfiguration(descriptors.ToTimeServiceConfiguration())).ConfigureAwait(false);
        }

        public async Task SetChannelRatesCollectionAsync(ChannelRatesCollection pendingRates)
        {
            await Task.Run(() =>
            {
                // Writes run in a fixed order: channel config, base rates, recording descriptors,
                // then serial data and calculated data. Each block depends on the firmware
                // capability checks below.
                if (pendingRates.IsChConfigDirty())
                {
                    Gppi.SetChannelConfig(pendingRates.GetCollectionChannelConfig());
                }

                if (pendingRates.IsChRatesDirty())
                {
                    Gppi.SetChannelRates(pendingRates.GetCollectionAnalogRates(), true);
                }

                // On firmware without Modbus RTU support, the descriptors are written even when
                // the pending collection has no additional recording data.
                if (pendingRates.IsChSensorConfigDirty() || !FirmwareSupportsModbusRtu())
                {
                    Gppi.SetChannelDescriptors(pendingRates.GetCollectionSensorDescriptors());
                }

                if (FirmwareSupportsModbusRtu())
                {
                    if (pendingRates.IsSerialChannelsDirty())
                    {
                        Gppi.SetSerialChannelDescriptors(pendingRates.GetCollectionSerialDescriptors());
                    }

                    // On firmware that has Modbus RTU but lacks calculated channels, serial rates
                    // are written even when no serial rate data is pending.
                    if (pendingRates.IsSerialRegDirty() || !FirmwareSupportsCalculatedChannels())
                    {
                        Gppi.SetSerialChannelRates(pendingRates.GetCollectionSerialRates(), true);
                    }
                }

                if (FirmwareSupportsCalculatedChannels())
                {
                    if (pendingRates.IsControlRegDirty())
                    {
                        Gppi.SetCalculatedChannelDescriptors(pendingRates.GetCollectionCalculatedDescriptors());
                    }

                    // When calculated channels are supported, their rates are always written,
                    // whether or not any calculated data is pending.
                    Gppi.SetCalculatedChannelRates(pendingRates.GetCollectionPowerRates(), true);
                }
            }).ConfigureAwait(false);

        }

#if OTHER_VERSION_CALCULATED_DEPENDENCIES
        // Left out of the build (see the project file): the thinner SetChannelRatesCollectionAsync
        // that called this was replaced by the fuller one above, and it needs a model of
        // calculated-channel dependencies that exists nowhere here (ValidateConfiguration,
        // CalculatedChannels.UpdatePackageTimeFromAllDependencies..., DiscardData,
        // ChannelRatesCollectionToIgpStatic).
        internal async Task SetChannelRatesCollectionInternalAsync(ChannelRatesCollection rates)
        {
            // Validation runs before anything is changed or sent, so an invalid configuration is
            // rejected without touching the logger.
            rates.ValidateConfiguration();

            // These three calls run in this order: package times are taken from dependencies, then
            // implicit constraints are pushed to dependents, then dependencies are updated for
            // time channels. Each step relies on the results of the one before it.
            CalculatedChannels.UpdatePackageTimeFromAllDependencies               (rates);
            CalculatedChannels.ApplyImplicitPackageTimeConstraintsToAllDependents (rates, out _);
            CalculatedChannels.UpdateAllDependenciesPerTimeChannels               (rates, out _, out _);

            // Data already in the collection is discarded, because package times may have changed
            // in the steps above.
            rates.DiscardData(packageTimePotentiallyChanged: true);

            var igpChannelRates = ChannelRatesCollectionToIgpStatic.ToIgp(rates, this.Gppi);
            await Task.Run(() => Gppi.SetChannelRates(igpChannelRates)).ConfigureAwait(false);
        }
#endif

        /// <summary>
        /// set wiring panel type 
        /// </summary>
        /// <param name="panelType"></param>
        /// <returns></returns>
        public virtual async Task SetWiringPanelTypeAsync(WiringPanelTypeExtended panelType)
        {

            await Task.Run(() =>
            {
                // Firmware without wiring panel support is always written as Swept, and the cache
                // stores that same value, so later reads match what the logger was actually sent.
                var validType = FirmwareSupportsWiringPanelType() 
                                          ? panelType 
                                          : WiringPanelTypeExtended.Swept;
                Gppi.SetWiringPanelType(validType);
                CachedData.SetCachedItem(CachedDeviceData.ItemType.WiringPanelType, validType);
            }).ConfigureAwait(false);

        }

        /// <summary>
        /// Set current device time
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public virtual async Task SetTimeAsync(DateTime time)
        {
            // The fuller copy (LoggerManager.DescriptorChecks.cs) reloads the common cached data afterwards.
            await SynchroniseTimeAsync(time).ConfigureAwait(false);
        }

        /// <summary>
        /// Refresh logger device information including time
        /// </summary>
        /// <returns></returns>
        public async Task UpdateLoggerDeviceInfoAsync()
        {
            await CachedData.LoadDataFromLoggerAsync(this, string.Empty, CachedDeviceData.LoadType.Common).ConfigureAwait(false);
        }

        /// <summary>
        /// Refresh logger security informatin
        /// </summary>
        public async Task UpdateLoggerSecurityInfoAsync()
        {
            await UpdateSecurityStatusAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// unlock logger to read/send commands
        /// </summary>
        /// <param name="pin"></param>
        /// <returns></returns>
        public virtual ConnectedEquipmentInfo Unlock(uint pin)
        {
            ConnectedEquipmentInfo equipInfo = QueryEquipInfo();
            // Unlock is attempted only when not already authenticated. Otherwise the freshly
            // queried equipment info is returned without any unlock call.
            if (!Descriptor.Authenticated)
            {
                /* Unlock */
                uint result = Gppi.Unlock(pin);
                /* Refresh logger equipment */
                Gppi.SymComClearEquipmentInfoCache();
                equipInfo = QueryEquipInfo();
                OnUpdateLoggerInfo();
                /* Set logger PIN for security */
                if (result == 0)
                {
                    // The PIN is kept only after a successful unlock; on failure it is cleared
                    // with null.
                    SetLastSuccessfulPIN(pin);
                    Descriptor.Authenticated = true;
                    OnUpdateLoggerInfo();
                    _logger.LogActionMessage(Descriptor.Identification.SiteNumber, Constants.PortalApp.UnlockDeviceSucceededMessage);
                }
                else
                {
                    SetLastSuccessfulPIN(null);
                    // A failed unlock still counts as authenticated when the logger does not
                    // require a PIN.
                    Descriptor.Authenticated = !equipInfo.PinRequired;
                    // A lockout message is shown when LockoutDays is above zero; otherwise the
                    // message includes the number of attempts remaining.
                    _logger.LogActionMessage(Descriptor.Identification.SiteNumber,
                        equipInfo.LockoutDays > 0
                            ? Constants.PortalApp.UnlockDeviceLockedMessage
                            : string.Format(Constants.PortalApp.UnlockDeviceAttemptFailedMessage, equipInfo.AttemptsRemaining)
                    );
                }               
            }
            return equipInfo;
        }

        /// <summary>
        ///  cancel all subtasks.
        /// </summary>
        public virtual async Task CancelAllCommandsAsync()
        {
            await Task.Run(() => CancelCommands()).ConfigureAwait(false);
        }

        /// <summary>
        /// disconnect logger
        /// </summary>
        /// <returns></returns>
        public virtual async Task DisconnectAsync()
        {
            await Task.Run(() => DisconnectDevice()).ConfigureAwait(false);
        }

        /// <summary>
        /// Turn on iPack
        /// </summary>
        /// <param name="forceSendCmd"></param>
        /// <returns></returns>
        public virtual async Task TurnOnIPackAsync(bool forceSendCmd = false)
        {
            await Task.Run(() => Gppi.TurnIPackOn(forceSendCmd)).ConfigureAwait(false);
        }

        /// <summary>
        /// Turn off iPack
        /// </summary>
        /// <returns></returns>
        public async Task TurnOffIPackAsync()
        {
            await Task.Run(() => TurnIPackOffForced()).ConfigureAwait(false);
        }

        /// <summary>
        /// Cancal all operations
        /// </summary>
        public virtual void Cancel()
        {
            Gppi.Cancel();
        }

        /// <summary>
        /// Delete all measurement data on logger
        /// </summary>
        public void DeleteMeasurementData()
        {
            Gppi.DeleteMeasurementData();
        }
        #region Helper Methods

        private ConnectionStatistics ReadConnectionStatistics()
        {
            return Gppi.GetConnectionStatistics();
        }

        private SecurityStatus ReadSecurityStatus()
        {
            return Gppi.GetSecurityStatus();
        }

        private ExtendedEquipmentInfo ReadExtendedEquipmentInfo()
        {
            return Gppi.GetExtendedEquipmentInfo();
        }

        private List<EventItemDetail> ReadRecentEvents()
        {
            List<EventItemDetail> logEntries = new List<EventItemDetail>();

            // Events are read only when authenticated; otherwise an empty list is returned. Any
            // failure while reading also yields the entries collected so far, without an error.
            if (Descriptor.Authenticated)
            {

                try
                {
                    foreach (RecentEvent ev in Gppi.GetRecentEvents())
                    {

                        var item = new EventItem
                        {
                            EventClass = (EventClass)ev.Class,
                            TimeStamp = ev.TimeStamp,
                            EventCode = ev.EventID
                        };
                        // Only texts that contain "Error: <EventId> (0x" are parsed, and the hex
                        // digits up to the next ")" become the error code.
                        if (ev.Text.Contains("Error: " + ev.EventID + " (0x"))
                        {
                            try
                            {
                                string error = String.Empty;
                                string searchString = "Error: " + ev.EventID + " (0x";
                                int location = (ev.Text.IndexOf(searchString, StringComparison.Ordinal) + searchString.Length);
                                string rest = ev.Text.Substring(location);
                                for (int i = 0; i < rest.Length; i++)
                                {
                                    char nextChar = rest[i];
                                    if (nextChar == Char.Parse(")"))
                                    {
                                        break;
                                    }
                                    error += nextChar;
                                }

                                // For example, "(0x1A2B)" gives ErrorCode 0x1A2B and Parameters[0]
                                // 0x1A2B0000, with the code shifted into the upper 16 bits. Text
                                // that is not valid hex, or that overflows 16 bits, is ignored and
                                // leaves both values unset.
                                item.ErrorCode = Convert.ToUInt16(error, 16);
                                item.Parameters[0] = Convert.ToUInt32(Convert.ToUInt16(error, 16) << 16);
                            }
                            catch { }

                        }

                        EventItemDetail detail = new EventItemDetail(item) { Param1 = item.Parameters[0] };
                        logEntries.Add(detail);
                    }
                }
                catch (Exception)
                {
                }

            }

            return logEntries;
        }

        private void MarkAllPackagesAllStreams()
        {
            Gppi.MarkAllPackagesAllStreams();
        }

        private CallSchedule ReadCallSchedule()
        {
            return Gppi.GetCallSchedule();
        }

        private SmtpDescriptor ReadSmtpDescriptor()
        {
            return Gppi.GetSmtpDescriptor();
        }

        private RcpDescriptor ReadRcpDescriptor()
        {
            return Gppi.GetRcpDescriptor();
        }

        private TimeServiceConfiguration ReadTimeServiceConfiguration()
        {
            return Gppi.GetTimeServiceConfiguration();
        }

        private void LoadChannelConfiguration()
        {
            CachedData.SetCachedItem(CachedDeviceData.ItemType.ChannelConfig, Gppi.GetChannelConfig());
            CachedData.SetCachedItem(CachedDeviceData.ItemType.ChannelRates, Gppi.GetChannelRates());
            CachedData.SetCachedItem(CachedDeviceData.ItemType.ChannelDescriptors, Gppi.GetChannelDescriptors());


            // Serial and calculated items are fetched only when the firmware supports them. When
            // it does not, any earlier cached values stay in place.
            if (this.FirmwareSupportsModbusRtu())
            {
                CachedData.SetCachedItem(CachedDeviceData.ItemType.SerialChannelRates, Gppi.GetSerialChannelRates());
                CachedData.SetCachedItem(CachedDeviceData.ItemType.SerialChannelDescriptors, Gppi.GetSerialChannelDescriptors());
            }

            if (this.FirmwareSupportsCalculatedChannels())
            {
                CachedData.SetCachedItem(CachedDeviceData.ItemType.CalculatedChannelRates,        Gppi.GetCalculatedChannelRates());
                CachedData.SetCachedItem(CachedDeviceData.ItemType.CalculatedChannelDescriptors,  Gppi.GetCalculatedChannelDescriptors());
            }
        }

        /// <summary>
        /// Load wiring panel type
        /// </summary>
        private void LoadWiringPanelType()
        {
            // When the firmware cannot report a panel type, Swept is assumed.
            var wiringPanelType = FirmwareSupportsWiringPanelType() ?
                Gppi.GetWiringPanelType() : WiringPanelTypeExtended.Swept;
            CachedData.SetCachedItem(CachedDeviceData.ItemType.WiringPanelType, wiringPanelType);
        }

        private WiringPanelTypeExtended ReadCachedWiringPanelType()
        {
            return (WiringPanelTypeExtended)CachedData.GetCachedItem(CachedDeviceData.ItemType.WiringPanelType);
        }

        private FirmwareUpdateStatus ReadFirmwareUpdateStatus()
        {
            return Gppi.GetFirmwareUpdateStatus(true);
        }

        private IPackStatus ReadIPackStatus()
        {
            return Gppi.GetiPackStatus();
        }

        private AnalogToDigitalConverterConstants ReadAdcConstants()
        {
            return Gppi.GetAdcConstants();
        }

        /// <summary>
        /// Clear pin
        /// </summary>
        private void ClearPin()
        {
            // Setting the PIN to 0 is how the PIN is disabled.
            Gppi.SetPIN(0);
        }

        /// <summary>
        /// Clear encryption key
        /// </summary>
        private void ClearEncryptionKey()
        {
            // A 16-byte key, all zeros by default, is written to clear the encryption key.
            byte[] key = new byte[16];
            Gppi.SetEncryptionKey(key);
        }

        private void StartTowerUpload()
        {
            Gppi.FwStartTowerUpload(0);
        }

        /// <summary>
        /// Cancel all commands to module
        /// </summary>
        private void CancelCommands()
        {
            Gppi.CancelAllCommands();
        }

        /// <summary>
        /// Reset
        /// </summary>
        private void ResetDevice()
        {
            Gppi.Reset(RouteFlag.LOGGER);
        }

        /// <summary>
        /// Disconect
        /// </summary>
        private void DisconnectDevice()
        {
            if (IsConnected)
            {
                Gppi.SymComDisconnect();
            }
        }

        private IPackStatus FetchIPackStatus()
        {
            return Gppi.GetiPackStatus();
        }

        /// <summary>
        /// Turn on iPack
        /// </summary>
        private void TurnIPackOnForced()
        {
            Gppi.TurnIPackOn(true);
        }

        /// <summary>
        /// Turn off iPack
        /// </summary>
        private void TurnIPackOffForced()
        {
            Gppi.TurnIPackOff(true);
        }
        #endregion
    }
}
