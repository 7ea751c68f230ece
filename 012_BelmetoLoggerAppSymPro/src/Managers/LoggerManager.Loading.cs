/*
 * The partial LoggerManager class reads configuration and status from the connected logger through
 * Gppi, mostly on thread-pool tasks. Several loaders follow one pattern: when connected, query the
 * device and overwrite a CachedData entry, then read that entry back and, if it is non-null, push
 * it into Descriptor, so cached values still serve when offline. Other loaders only trigger a Gppi
 * retrieval and return nothing to the caller. The channel-rate methods re-query configuration,
 * compare it with a site descriptor, and write any pending rates before re-reading them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Belmeto.Logger.Communication;
using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Logger;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;

namespace Belmeto.LoggerApp.SymPro.Managers
{
    public partial class LoggerManager : BaseDeviceManager, ILoggerManager, IDisposable
    {
        #region Methods

        public async Task LoadEquipmentInfo()
        {
            // QueryEquipInfo runs synchronously on the caller's thread and finishes before the
            // hardware query starts.
            QueryEquipInfo();
            await QueryHWInfoAsync();
        }

        public async Task LoadFactoryCalibration()
        {
            await Task.Run(() =>
            {
                Gppi.GetChannelRates();
                Gppi.GetSerialChannelRates();
                Gppi.GetCalculatedChannelRates();
            }).ConfigureAwait(false);
        }

        public async Task<LoggerPackageStatusInfo> LoadPackages(ISymPROSite descriptor, string command)
        {
            PackageDataSummary packageSummary = null;
            DateTime? interfaceRunningDate = null;
            var cachedType = CachedDeviceData.ItemType.PackageStatus;
            // The device is queried only when connected and authenticated. Otherwise the method
            // falls back to whatever summary was cached earlier.
            if (IsConnected && Descriptor.Authenticated)
            {
                await Task.Run(() =>
                {
                    Stopwatch sw = new Stopwatch();
                    sw.Start();
                    packageSummary = Gppi.GetPackageStatusSummary();
                    sw.Stop();
                    BelmetoLogger.LogMessage($"PackageSummary Load Time: {sw.ElapsedMilliseconds.ToString()}ms");
                });
                CachedData.SetCachedItem(cachedType, packageSummary);
            }

            // Reading back from the cache lets the online and offline paths share one update step.
            // If nothing was ever cached, Descriptor is left unchanged and its existing
            // PackageStatusInfo is returned.
            packageSummary = CachedData.GetCachedItem(cachedType) as PackageDataSummary;
            if (packageSummary != null)
            {
                // interfaceRunningDate is still null at this point, so null is what gets passed.
                Descriptor.SetPackageStatusInfo(packageSummary, interfaceRunningDate);
            }

            return Descriptor.PackageStatusInfo;
        }

        public async Task<IPackStatus> GetPackStatusAsync()
        {
            try
            {
                return await Task.Run(() => QueryPackStatus());
            }
            catch (Exception)
            {
                // await rethrows any exception from the worker task, including one from
                // QueryPackStatus, and it is swallowed here in favour of the empty status.
                return IPackStatus.Empty;
            }
        }

        public async Task LoadSignalStatus()
        {
            await Task.Run(() => Gppi.GetSignalLocatorStatus());
        }

        public async Task LoadSiteFile(ISymPROSite descriptor)
        {
            // Descriptor.EquipInfo must already be set. Ignition status is loaded only when the
            // logger reports support; the SMTP and RCP descriptors are then loaded one after the
            // other.
            if (Descriptor.EquipInfo.GIgnitionAvailable)
            {
                BelmetoLogger.LogMessage("Logger supports Ignition Status. Loading Ignition Status");
                await LoadIgnitionStatus().ConfigureAwait(false);
            }
            else
            {
                BelmetoLogger.LogMessage("Logger does not support Ignition Status. Skipping.");
            }

            await LoadSmtpDescriptors();
            await LoadRcpDescriptors();
        }

        public async Task<SmtpDescriptor> LoadSmtpDescriptors()
        {
            var cachedType = CachedDeviceData.ItemType.SmtpDescriptors;
            if (IsConnected)
            {
                // The cache entry is overwritten with whatever Gppi returns, null included.
                CachedData.SetCachedItem(cachedType, await Task.Run(()=>Gppi.GetSmtpDescriptor()));
            }

            // This is a direct cast, so a cached entry of another type under this key throws,
            // while null passes through.
            var smtpDescriptor = (SmtpDescriptor)CachedData.GetCachedItem(cachedType);
            if (smtpDescriptor != null)
            {
                Descriptor.UpdateWithSmtpDescriptors(smtpDescriptor);
            }

            return smtpDescriptor;
        }

        private async Task<RcpDescriptor> LoadRcpDescriptors()
        {
            var cachedType = CachedDeviceData.ItemType.RcpDescriptors;
            if (IsConnected)
            {
                CachedData.SetCachedItem(cachedType, await Task.Run(() => Gppi.GetRcpDescriptor()));
            }

            var rcpDescriptor = (RcpDescriptor)CachedData.GetCachedItem(cachedType);
            if (rcpDescriptor != null)
            {
                Descriptor.UpdateWithRcpDescriptors(rcpDescriptor);
            }

            return rcpDescriptor;
        }

        public async Task LoadStoredCard()
        {
            CardStatus cardStatus = new CardStatus();
            if (IsConnected)
            {
                var startTime = DateTime.Now;
                // The first read happens synchronously on the caller's thread.
                cardStatus = Gppi.GetCardStatus();
                while (cardStatus != null && cardStatus.IsProcessingActive)
                {
                    // The check runs before the delay. With reads about 1 s apart, the last read
                    // can come roughly 10 to 11 s after the start. Polling also stops early as
                    // soon as the card is reported absent.
                    if( DateTime.Now.Subtract(startTime).TotalMilliseconds >=10000 || !cardStatus.IsPresent)
                    { break;}

                    await Task.Delay(1000);
                    if (!IsConnected)
                    {
                        // If the connection drops mid-poll, the method returns without touching
                        // the cache.
                        return;
                    }

                    cardStatus = Gppi.GetCardStatus();
                }
            }

            // When disconnected, a freshly constructed CardStatus is cached. If Gppi returned
            // null, null is cached.
            CachedData.SetCachedItem(CachedDeviceData.ItemType.CardInfo, cardStatus);
        }

        public async Task WriteNewSite(LoggerDescriptor descriptor)
        {
            await Task.Run(async () =>
            {
                Gppi.SetSmtpDescriptor(descriptor.ToSmtpDescriptor());
                // The equipment-info cache is cleared after the SMTP write, so later loads re-read
                // from the device. Schedules are then reloaded through CachedData.
                Gppi.SymComClearEquipmentInfoCache();
                await CachedData.LoadDataFromLoggerAsync(this, string.Empty,
                    CachedDeviceData.LoadType.Schedules);
            });
        }
        #endregion


        public async Task<ChannelRatesCollection> GetCurrentChannelRatesCollectionFromDevice(
            ISymPROSite descriptor, bool enableExtendedLogging,
            SensorConfigurationFactory sensorConfigurationFactory)
        {
            if (IsConnected)
            {
                await QueryChannelConfigurationDataAsync();
            }

            var pendingRates = await GetCurrentChannelRatesCollectionAsync(descriptor, enableExtendedLogging, sensorConfigurationFactory);
            // When the site descriptor yields pending rates, they are written and the collection
            // is recomputed, so the value returned reflects the rates just sent.
            if (HasPendingChannelRates(pendingRates))
            {
                await SetChannelRatesCollectionAsync(pendingRates);
                pendingRates = await GetCurrentChannelRatesCollectionAsync(descriptor, enableExtendedLogging, sensorConfigurationFactory);
            }

            return pendingRates;
        }

        private async Task<ChannelRatesCollection> GetCurrentChannelRatesCollectionAsync(
            ISymPROSite descriptor, bool enableExtendedLogging,
            SensorConfigurationFactory sensorConfigurationFactory)
        {
            return await Task.Run(() => descriptor.GetCurrentChannelRatesCollection(enableExtendedLogging, sensorConfigurationFactory));
        }

        public async Task<ChannelRatesCollection> GetCurrentChannelRatesCollectionFromDevice(
            ISymPROSite descriptor, bool enableExtendedLogging)
        {
            if (IsConnected)
            {
                await QueryChannelConfigurationDataAsync();
                // This compares the manager's own Descriptor, just refreshed from the device,
                // against the passed descriptor. null is returned when disconnected or when the
                // two are already equivalent.
                var currentRates = Descriptor.GetCurrentChannelRatesCollection(false);
                if (!descriptor.HasEquivalentChannelRates(currentRates, out var pendingRates))
                {
                    await SetChannelRatesCollectionAsync(pendingRates);
                    return descriptor.GetCurrentChannelRatesCollection(enableExtendedLogging);
                }
            }

            return null;
        }

        #region Commands

        public async Task UpdateLoggerFirmwareAsync()
        {
            await Task.Run(() => Gppi.UpdateFirmware());
        }

        public void LoadTime()
        {
            // This runs synchronously and blocks the caller for the whole Gppi round trip.
            CachedData.SetCachedItem(CachedDeviceData.ItemType.TimeService, Gppi.GetTimeServiceConfiguration());
        }

        public async Task LoadPowerSupplyVoltage()
        {
            await Task.Run(() =>
            {
                Gppi.RetrievePowerSupplyVoltageInfo();
            }).ConfigureAwait(false);
        }
        public async Task LoadBasicNetworkSettings()
        {

            await Task.Run(() =>
            {
                Gppi.RetrieveNetworkInterfaceInfo();
            }).ConfigureAwait(false);

        }

        public async Task LoadLngNetworkSettings()
        {

            await Task.Run(() =>
            {
                Gppi.RetrieveLngNetworkSettings();
            }).ConfigureAwait(false);

        }



        public async Task LoadFwMetaData()
        {
            // ContinueWith without options runs the polling whether the metadata load succeeded or
            // failed. Unwrap makes the outer await wait for the inner polling task rather than
            // just its creation.
            await ComCmdHelperMethods.LoadFirmwareMetaDataAsync(SerialNumber).ContinueWith((antecedent) =>
                Task.Run(() =>
                {
                    var count = 0;
                    var waitTime = 500;
                    GeneratedFirmwareMetaDataInformation = Gppi.GetFirmwareMetaDataFromFile();
                    // Trace: one initial read, then up to 11 retries (count 0 through 10) with 500
                    // ms sleeps each, about 5.5 s at most. The loop exits with count at 11 when
                    // the file path never appears.
                    while ((GeneratedFirmwareMetaDataInformation == null || string.IsNullOrEmpty(GeneratedFirmwareMetaDataInformation.FilePath)) && count <= 10)
                    {
                        // Thread.Sleep blocks the pool thread, which is acceptable here only
                        // because the loop runs inside Task.Run.
                        Thread.Sleep(waitTime);
                        GeneratedFirmwareMetaDataInformation = Gppi.GetFirmwareMetaDataFromFile();
                        count++;
                    }

                    if (count >= 10)
                    {
                        Debug.Write("LoadFWMetaData Timed out!");
                    }
                })).Unwrap();
        }
        private async Task<ChannelRatesCollection> GetChannelRatesCollectionAsync()
        {
            // Each step starts only after the previous one completes, whatever its outcome. The
            // final continuation builds the collection from the rates Gppi now holds.
            return await Task.Run(() => Gppi.GetChannelRates(true))
                .ContinueWith((prevStep) => Task.Run(() => Gppi.GetSerialChannelRates(true))).Unwrap()
                .ContinueWith((prevStep) => Task.Run(() => Gppi.GetCalculatedChannelRates(true))).Unwrap()
                .ContinueWith((prevStep) => ChannelRatesCollection.FromLoggerInterface(Gppi));
        }


        private async Task LoadIgnitionStatus()
        {
            await Task.Run(() => Gppi.GetIgnitionStatus()).ConfigureAwait(false);
        }
        
        public async Task SetNetworkSettings(NetworkInterface networkInterface)
        {
            await Task.Run(() => Gppi.SetNetworkInterfaceInfo(networkInterface));
            // The short pause comes before re-reading, so the retrieved interface info follows the
            // settings just written.
            await Task.Delay(500);
            await Task.Run(() => Gppi.RetrieveNetworkInterfaceInfo());
        }
        #endregion
    }

}
