using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Newtonsoft.Json;

using Belmeto.Logger.Communication;
using Belmeto.Logger.Communication.SymphoniePro;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Logger;
using Belmeto.Package.Import.SymPro;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using EventItemDetail = Belmeto.LoggerApp.SymPro.Models.EventItemDetail;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;

namespace Belmeto.LoggerApp.SymPro.Managers
{
    public partial class LoggerManager : BaseDeviceManager, ILoggerManager, IDisposable
    {
        #region Public Methods
        /// <summary>
        /// Get recent events from the logger.
        /// </summary>
        /// <returns>The list of events.</returns>
        public async Task<List<EventItemDetail>> GetLoggerEvents()
        {
            var events = await Task.Run(() => ReadRecentEvents());
            // The fetched list replaces the descriptor's recent events before it is returned.
            Descriptor.RecentEvents = events;
            return events;
        }
        #endregion

        #region Private Implementation

        private async Task UpdateSiteDescriptorAsync()
        {
            // The security status is refreshed before the site descriptor is read, so the
            // descriptor carries both from the same update.
            await UpdateSecurityStatusAsync();

            var key = CachedDeviceData.ItemType.SiteDescriptors;
            await Task.Run(() =>
            {
                var item = Gppi.GetSiteDescriptor();
                CachedData.SetCachedItem(key, item);
            });

#pragma warning disable CS0618 // Type or member is obsolete
            // The descriptor is read back from the cache instead of using the local item, so the
            // cache stays the single source the descriptor is built from.
            Descriptor.UpdateWithSiteDescriptors((SiteDescriptor)CachedData.GetCachedItem(key));
#pragma warning restore CS0618 // Type or member is obsolete
        }

        private async Task UpdateSecurityStatusAsync()
        {
            var securityStatus = await QuerySecurityStatusAsync();

            Descriptor.UpdateWithSecurityStatus(securityStatus);
        }

        /// <summary>
        /// Read the header of the oldest sent package on the logger and return its timestamp.
        /// </summary>
        /// <returns>The timestamp of the package header; or null if no header could be read.</returns>
        private async Task<DateTime?> AddWaitingForImportPackageToLocalDatabase(ISymPROSite site, string exportFilePath)
        {
            DateTime? packageModified = null;

            // download package with header only
            var packInfo = Gppi.GetPackageDataSummary();
            var mostRecentSentPackageNumber = packInfo.OldestSentPackageNumber;

            // uint.MaxValue is the value here that marks no sent package; in that case nothing is
            // downloaded and the method returns null.
            if (mostRecentSentPackageNumber != uint.MaxValue)
            {
                uint[] keyWords = null;
                // Without a site that has a data store, keyWords stays null and the header is
                // requested with no key words.
                if (site != null && site.HasDataStore())
                {
                    keyWords =
                        Conversion.KeyBytesToKeyWords(App.BinaryToBytes(site.DataStore.GetSiteProperty().EncryptionKey));
                }

                var headerResult = await DownloadPackageFileAsync(null, Descriptor.Identification.SiteNumber, (int)mostRecentSentPackageNumber, DownloadPackageFileMode.HeaderOnlyDontSave, exportFilePath, keyWords, null);

                // A header is parsed only when the download reports success and returned a
                // non-empty byte array; otherwise the result stays null.
                if (headerResult.Item1 && headerResult.Item3 != null && headerResult.Item3.Length > 0)
                {
                    var packageHeader = new FileHeader(headerResult.Item3);
                    packageModified = packageHeader.TimeStamp;
                }
            }

            return packageModified;
        }

        private async Task SendMessageToLoggerAsync(UserMessageType userMessageType, string description = null)
        {
            // When disconnected the message is dropped silently and no error is raised.
            if (!IsConnected)
            {
                return;
            }

            await Task.Run(() => { Gppi.SendUserMessage(userMessageType, description); });
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Check the logger make sure we are in pass mode.
        /// </summary>
        /// <param name="forceBypassMode">Set the bypass handling even when the modem is not in pass mode.</param>
        /// <returns></returns>
#if OTHER_VERSION_BYPASS_MODE
        // Left out of the build (see the project file): nothing calls it, and the bypass-mode
        // commands it needs (Set429Mode, UpdateByPassClockInfo, GetRemIpackStatus) exist nowhere.
        private async Task CheckAndSetBypassModeIfNeeded(bool forceBypassMode)
        {
            var isByPassModeOn = false;

            try
            {
                var packStatus = await Task.Run(() => Gppi.GetRemIpackStatus());

                // Any run state other than pass counts as bypass being on, which skips the setup
                // below unless forceBypassMode is set.
                if (packStatus.RunState != IPackModemRunState.RUN_STATE_PASS)
                {
                    isByPassModeOn = true;
                }
            }
            catch (SymComException e)
            {
                // The match ignores case on both sides. An unreachable iPack leaves isByPassModeOn
                // false, so the 429 mode and bypass clock info are still set below; any other
                // communication error propagates.
                if (e.Message.ToLowerInvariant().Contains("ERROR_SM_ERR_IPACKUNABLETOREACH".ToLowerInvariant()))
                {
                    isByPassModeOn = false;
                }
                else
                {
                    throw;
                }
            }

            // The mode is set before the clock info is refreshed.
            if (!isByPassModeOn || forceBypassMode)
            {
                Set429Mode();
                await Task.Run(() => { UpdateByPassClockInfo(); });
            }
        }
#endif

        private async Task<DateTime> QueryLoggerCurrentDateAndTime()
        {
            var key = CachedDeviceData.ItemType.LoggerDateTime;

            if (IsConnected)
            {
                CachedData.SetCachedItem(key, Gppi.GetTime());
            }

            // When disconnected this returns the last cached logger time; the cast throws if the
            // cache holds no value for this key.
            return (DateTime)CachedData.GetCachedItem(key);
        }

        public async Task<LoggerCardStatusInfo> QueryLoggerCardStatusAsync()
        {
            CardStatus cardStatus = null;
            var key = CachedDeviceData.ItemType.CardStatus;

            // Card status and the time service configuration are read from the logger only when
            // connected and authenticated; otherwise the cached card status is used.
            if (IsConnected && Descriptor.Authenticated)
            {
                CachedData.SetCachedItem(CachedDeviceData.ItemType.TimeServiceConfiguration,
                    await Task.Run(() => Gppi.GetTimeServiceConfiguration()));

                await Task.Run(() =>
                {
                    cardStatus = Gppi.GetCardStatus();
                    CachedData.SetCachedItem(key, cardStatus);
                });
            }

            // This reads back the value just stored, or the earlier cached one when the query was
            // skipped.
            cardStatus = (CardStatus)CachedData.GetCachedItem(key);

            // A null card status leaves the descriptor's existing card status info unchanged.
            if (cardStatus != null)
            {
                Descriptor.SetCardStatusInfo(cardStatus);
            }

            return Descriptor.CardStatusInfo;
        }

        /// <summary>
        /// Queries info about the network site.<br></br>
        /// Post-condition: network result obj contains up-to-date info<br></br>
        /// </summary>
        /// <returns>On success, info returned in obj</returns>
        public async Task<SecurityStatus> GetLoggerSecurityStatusAsync()
        {
            var key = CachedDeviceData.ItemType.SecurityStatus;

            if (IsConnected)
            {
                var securityStatus = await Task.Run(() => ReadSecurityStatus());
                CachedData.SetCachedItem(key, securityStatus);
            }

            // When disconnected this returns whatever security status was cached last, which may
            // be null.
            return (SecurityStatus)CachedData.GetCachedItem(key);
        }

        private async Task PopulateChannelRatesCollection(ChannelRatesCollection collection)
        {
            await Task.Run(() =>
            {
                // Each group is fetched from the logger only when the collection reports it
                // changed, to avoid needless reads.
                if (collection.IsChConfigDirty())
                {
                    CachedData.SetCachedItem(CachedDeviceData.ItemType.ChannelConfig,
                        Gppi.GetChannelConfig());
                }

                if (collection.IsChRatesDirty())
                {
                    CachedData.SetCachedItem(CachedDeviceData.ItemType.ChannelRates,
                        Gppi.GetChannelRates());
                }

                // Without Modbus RTU support the channel descriptors are always refetched,
                // whatever the collection reports.
                if (collection.IsChSensorConfigDirty() || !FirmwareSupportsModbusRtu())
                {
                    CachedData.SetCachedItem(CachedDeviceData.ItemType.ChannelDescriptors,
                        Gppi.GetChannelDescriptors());
                }

                if (FirmwareSupportsModbusRtu())
                {
                    if (collection.IsSerialChannelsDirty())
                    {
                        CachedData.SetCachedItem(CachedDeviceData.ItemType.SerialChannelDescriptors,
                            Gppi.GetSerialChannelDescriptors());
                    }

                    if (collection.IsSerialRegDirty())
                    {
                        CachedData.SetCachedItem(CachedDeviceData.ItemType.SerialChannelRates,
                            Gppi.GetSerialChannelRates());
                    }
                }

                // We can only process channel calculations from the logger when the firmware version is after the fw version where the
                // calculated channel functionality was added.
                if (FirmwareSupportsCalculatedChannels())
                {
                    if (collection.IsControlRegDirty())
                    {
                        CachedData.SetCachedItem(CachedDeviceData.ItemType.CalculatedChannelDescriptors, Gppi.GetCalculatedChannelDescriptors());
                    }

                    // Calculated channel rates are refetched on every call when the firmware
                    // supports calculated channels, with no change check.
                    CachedData.SetCachedItem(CachedDeviceData.ItemType.CalculatedChannelRates, Gppi.GetCalculatedChannelRates());
                }
            });
        }
        #endregion
    }
}
