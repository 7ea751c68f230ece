using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using GalaSoft.MvvmLight.Messaging;

using Belmeto.Common;
using Belmeto.Logger.Communication;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Logger;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Interfaces;


using ChannelRates = Belmeto.LoggerApp.SymPro.Models.ChannelRates;

namespace Belmeto.LoggerApp.SymPro.Managers
{
    public partial class LoggerManager : BaseDeviceManager, ILoggerManager, IDisposable
    {
        #region Logger Connection and Disconnection Methods

        /// <summary>
        /// Returns the logger's datalogs.
        /// </summary>
        /// <returns>Tuple where Item1 = bool (IsNotModified), Item2 = file path, Item3 = bytes</returns>
        public async Task<Tuple<bool, string, byte[]>> GetLoggerDatalogsAsync(IMessageLogger messageLogger, uint sessionId = 0, int deviceId = 0, DownloadPackageFileMode mode = DownloadPackageFileMode.None, uint[] tickets = null, IRawFileReader rawFileReader = null, string fileItemDescription = null)
        {
            // First check to see if we have it cached...
            string loggerSN = Descriptor.SerialNumber;
            // A cached package for this serial number, device and mode short-circuits the
            // download; Item1 is true only on this path, meaning the bytes were not fetched again.
            DownloadPackageFileItem cachedItem = DownloadPackageFileHistory.GetBytes(loggerSN, deviceId, mode);
            if (cachedItem != null)
            {
                return Tuple.Create(true, cachedItem.FilePath, cachedItem.Bytes);
            }

            // Or, do we need to download it?
            // Then update any calling process via FileDownloadProgress event
            if (mode != DownloadPackageFileMode.None)
            {
                // The progress handler is attached only for a real download mode and detached
                // after the call. There is no try/finally here, so if GetLoggerDatalogs throws the
                // handler stays subscribed and a later call adds it a second time.
                Gppi.FileDownloadProgress += RaiseFileDownloadProgress;
            }

            // Because GetLoggerDatalogsAsync may call DownloadDatalogPackageInternal (a non-asyn/await method), we need to use Task.Run
            Tuple<bool, string, byte[]> result = await Task.Run(() =>
            {
                return Gppi.GetLoggerDatalogs(messageLogger, sessionId, deviceId, mode, tickets, rawFileReader, fileItemDescription);
            });

            // Reset the FileDownloadProgress to nothing...
            if (mode != DownloadPackageFileMode.None)
            {
                Gppi.FileDownloadProgress -= RaiseFileDownloadProgress;
            }

            return result;
        }

        #endregion

        #region Getting/Setting Device Info/Data

        /// <summary>
        /// Gets the call/sample schedules...
        /// </summary>
        public async Task<CallSchedule> GetCallScheduleFromDeviceAsync()
        {
            // When connected, the schedule is re-queried and stored in the cache first; when
            // disconnected, whatever was cached before is returned, which may be null.
            if (IsConnected)
            {
                const CachedDeviceData.ItemType itemType = CachedDeviceData.ItemType.CallSchedule;
                CachedDeviceData cachedData = CachedData;
                CachedDeviceData.ItemType cachedItemType = itemType;
                var item = await Task.Run<CallSchedule>(QueryCallScheduleFromDevice);
                cachedData.SetCachedItem(cachedItemType, item); 
            }

            // Try to get the item from the cached data...
            var callSchedule = (CallSchedule)CachedData.GetCachedItem(CachedDeviceData.ItemType.CallSchedule);
            // The descriptor is updated only when a schedule exists, so a null result leaves the
            // previous descriptor values in place.
            if (callSchedule != null)
            {
                Descriptor.UpdateWithCallSchedule(callSchedule);
            }
            return callSchedule;
        }


        /// <summary>
        /// Gets new equipment info.
        /// </summary>
        public async Task GetConnectedEquipmentAsync()
        {
            if (IsConnected)
            {
                await Task.Run(() =>
                {
                    // The status bar messages are sent from the worker thread inside Task.Run; any
                    // receiver that touches the UI has to marshal to the dispatcher itself.
                    Messenger.Default.Send(new StatusBarRefreshMessage(SR.Get(SRID.StatusBar_QueryingLogger)));
                    // Calibration and channel descriptions are loaded before the connected
                    // equipment item is read from the cache, and the descriptor is updated with
                    // whatever that item holds.
                    CachedData.LoadData(this, string.Empty, CachedDeviceData.LoadType.Calibration | CachedDeviceData.LoadType.ChannelDescriptions);
                    var connectedEquipmentInfo =
                        (ConnectedEquipmentInfo)
                        CachedData.GetCachedItem(CachedDeviceData.ItemType.ConnectedEquipment);
                    Descriptor.UpdateWithConnectedEquipmentInfo(connectedEquipmentInfo);
                    Messenger.Default.Send(new StatusBarRefreshMessage(SR.Get(SRID.StatusBar_QueryingLoggerDone)));
                });
            }
        }

        /// <summary>
        /// Updates the descriptor with the given equipment info and queries the extended equipment info.
        /// </summary>
        public async Task UpdateConnectedEquipmentAsync(ConnectedEquipmentInfo connectedEquipmentInfo)
        {
            Descriptor.UpdateWithConnectedEquipmentInfo(connectedEquipmentInfo);
            await QueryExtEquipmentInfoAsync();
        }

        /// <summary>
        /// Queries the card status, package status and ADC constants of the logger.
        /// </summary>
        public async Task QueryLoggerStatusAsync(string packageFilter)
        {
            await Task.Run(async () =>
            {
                Task<LoggerCardStatusInfo> cardStatusTask = QueryLoggerCardStatusAsync();
                Task<LoggerPackageStatusInfo> packageStatusTask = QueryLoggerPackageStatusAsync(packageFilter, null);
                Task adcConstantsTask = QueryADCConstantsAsync();
                // The three queries run concurrently; WhenAll waits for all of them and rethrows
                // if any one fails, and their results are not returned from here.
                await Task.WhenAll(cardStatusTask, packageStatusTask, adcConstantsTask);
            });
        }

        public async Task SetTimeServiceConfiguration(LoggerDescriptor loggerDescriptor)
        {
            await Task.Run(async () =>
            {
                TimeServiceConfiguration ntpConfig = loggerDescriptor.ToTimeServiceConfiguration();
                // As with the call schedule, the equipment info cache is cleared after the write
                // and schedules are reloaded from the logger.
                Gppi.SetTimeServiceConfiguration(ntpConfig);

                Gppi.SymComClearEquipmentInfoCache();

                // Load the schedules, since they may be needed somewhere
                await CachedData.LoadDataFromLoggerAsync(this, string.Empty, CachedDeviceData.LoadType.Schedules);
            });
        }
        #endregion

        #region Getting/Setting Device Info/Data
        /// <summary>
        /// Downloads all file packages not found in an sv folder...
        /// </summary>
        /// <returns></returns>
        public async Task<DownloadUnsentResult> DownloadUnsentFilePackagesAsync(IMessageLogger messageLogger, ISymPROSite site, string belmetoDataFolder, DownloadPackageFileMode mode, DateTime? startDate = null)
        {
            DownloadUnsentResult result = new DownloadUnsentResult();
            // The handler is detached in the finally block so an exception during status query or
            // download does not leave it subscribed.
            Gppi.FileDownloadProgress += RaiseFileDownloadProgress;
            try
            {
                var status = await QueryLoggerPackageStatusAsync(null, null);
                // This count starts at the total number of packages on the logger, not only the
                // ones skipped; it is never reduced as items are downloaded.
                result.TotalItemsPresentButAlreadyDownloaded = status.Length;

                foreach (var stat in status)
                {
                    if (mode == DownloadPackageFileMode.Download4X)
                    {
                        // First look for any SvHeader files added that are not found in the download history and download
                        // those first.  Note that only 4X devices upload PackageType SvHeader files to the logger.
                        if (stat.PackageType == Fx4PackageType.SvHeader)
                        {
                            // Only SvHeader packages not already in the history are fetched in
                            // Download4X mode; every other package type is ignored in this mode.
                            if (!DownloadPackageFileHistory.IsInList(Descriptor.SerialNumber, stat.DeviceId, mode))
                            {
                                int packageSizeToServer;
                                uint ticket;

                                // Download the data...
                                var buffer = await Task.Run(() =>
                                {
                                    return Gppi.DownloadPackageFile(messageLogger, stat.PackageFileID, out packageSizeToServer, out ticket, null, mode);
                                });

                                DownloadPackageFileItem item = new DownloadPackageFileItem
                                {
                                    DeviceId = stat.DeviceId,
                                    FilePackageId = stat.PackageFileID,
                                    Bytes = buffer,
                                    ContentsFileName = string.Concat(stat.DeviceId, "-SVCompressed.zip"),
                                    Mode = mode,
                                    ReceiveDateTime = DateTime.Now
                                };
                                // The item is added to the history right after download, so a
                                // later package with the same device and mode in this loop is
                                // skipped by IsInList.
                                DownloadPackageFileHistory.Add(Descriptor.SerialNumber, item);
                                result.TotalItemsDownloaded += 1;
                            }
                        }
                    }
                    else
                    {
                        // Now look for any HistData files that are not found in the download history and start
                        // belmeto.fsu2 for those...  HistData files are files uploaded by the logger, and are the only
                        // file types that can be handled by belmeto.fsu2.
                        if (stat.PackageType == Fx4PackageType.HistData || stat.PackageType == Fx4PackageType.FactoryReset)
                        {
                            if (!DownloadPackageFileHistory.IsInList(Descriptor.SerialNumber, stat.DeviceId, mode))
                            {
                                // When mode == DownloadPackageFileMode.DownloadNoLogger, it downloads the "Data and Media partition
                                // package data" file(s).  When mode == DownloadPackageFileMode.DownloadNoPackageHistory, it downloads
                                // the data to the logger.
                                int packageSizeToServer;
                                uint ticket;
                                var buffer = await Task.Run(() =>
                                {
                                    return Gppi.DownloadPackageFile(messageLogger, stat.PackageFileID, out packageSizeToServer, out ticket, null, mode);
                                });

                                DownloadPackageFileItem item = new DownloadPackageFileItem
                                {
                                    DeviceId = stat.DeviceId,
                                    FilePackageId = stat.PackageFileID,
                                    Bytes = buffer,
                                    ContentsFileName = string.Concat(stat.DeviceId, "-Compressed.zip"),
                                    Mode = mode,
                                    ReceiveDateTime = DateTime.Now
                                };
                                DownloadPackageFileHistory.Add(Descriptor.SerialNumber, item);
                                result.TotalItemsDownloaded += 1;
                            }
                        }
                    }
                }

                // History is saved and file groups reloaded only for modes other than Download4X
                // and DownloadNoLogger, so packages fetched in those two modes are added to the
                // in-memory history but not written to DownloadHistory.config here.
                if (mode != DownloadPackageFileMode.Download4X && mode != DownloadPackageFileMode.DownloadNoLogger)
                {
                    // If we actually downloaded more than 0 files, then we need to save the download history...
                    if (result.TotalItemsDownloaded > 0)
                    {
                        // The history is written only when at least one package was downloaded, so
                        // an empty run leaves DownloadHistory.config untouched.
                        string fullPath = Path.Combine(belmetoDataFolder, "DownloadHistory.config");
                        DownloadPackageFileHistory.Save(fullPath);

                        // Next load the new logger datalog file groups...
                        await BackgroundDataFileLoader.LoadFilesInBackground(belmetoDataFolder, new List<string> { fullPath }, false);
                        await site.LoggerFilesInfo.LoadFilesAndInitialize();
                    }
                }
            }
            finally
            {
                Gppi.FileDownloadProgress -= RaiseFileDownloadProgress;
            }

            return result;
        }

        /// <summary>
        /// Loads all channel rates asynchronously.
        /// </summary>
        public Task<ChannelRatesCollection> LoadAllChannelRatesAsync(ISymPROSite site, bool isCachedData, SensorConfigurationFactory sensorConfigurationFactory)
        {
            return Task.Run(() =>
            {
                ChannelConfig channelConfig =
                    (ChannelConfig)CachedData.GetCachedItem(CachedDeviceData.ItemType.ChannelConfig);
                Belmeto.Logger.Communication.ChannelRates channelRatesFromLogger =
                    (Belmeto.Logger.Communication.ChannelRates) CachedData.GetCachedItem(CachedDeviceData.ItemType.ChannelRates);
                ChannelDescriptors channelDescriptors =
                    (ChannelDescriptors) CachedData.GetCachedItem(CachedDeviceData.ItemType.ChannelDescriptors);

                ChannelRatesCollection channelRates = new ChannelRatesCollection(
                    site,
                    channelRatesFromLogger,
                    channelConfig,
                    channelDescriptors,
                    isCachedData);

                // Read our calibrations information from the logger.
                GetCalibration(channelRates);

                AddStatusChannels(channelRates);

                // Modbus and calculated channels are appended only when the firmware supports
                // them, after the status channels, so channel order in the collection follows
                // these steps.
                if (FirmwareSupportsModbusRtu())
                {
                    AddVirtualModbusChannels(site, sensorConfigurationFactory, channelRates);
                }

                if (FirmwareSupportsCalculatedChannels())
                {
                    AddCalculatedChannels(site, channelRates);
                }

                foreach (ChannelRates channel in channelRates)
                {
                    // Every channel takes the manager's current cached and connected state, so a
                    // collection built from cached data while disconnected reports itself as such.
                    channel.IsCached = IsCached;
                    channel.IsConnected = IsConnected;

                    // Create the new live data (don't save the previous one since were connecting again).  
                    LiveData = site.ConnectedDevices.Logger.LiveData;
                    LiveData.NewMeasurement += channel.NewMeasurementHandler;
                }

                return channelRates;
            });
        }

        /// <summary>
        /// Writes the given channel rates to the logger.
        /// </summary>
        public async Task WriteChannelRatesAsync(ChannelRatesCollection channelRates)
        {
            foreach (ChannelRates channel in channelRates)
            {
                // Channels 8 and 9 are the only ones touched: a counter on either of them that is
                // not a coil is forced to FastFilter before the rates are written, overriding
                // whatever the caller set.
                if (channel.Channel == 8 || channel.Channel == 9)
                {
                    if (channel.ChannelType == SVChannelType.Counter && !channel.Coil)
                    {
                        channel.FastFilter = true;
                    }
                }
            }

            // The rates are written to the logger first and only then saved locally, so a failed
            // write throws before the local copy is changed.
            await Task.Run(() => SetChannelRates(channelRates));
            await SaveChannelRatesAsync(channelRates);
        }

        /// <summary>
        /// Sets the logger date and time.
        /// </summary>
        /// <param name="time">The time to set the logger to.</param>
        public async Task SetLoggerDateAndTimeAsync(DateTime time)
        {
            // Set the date and time...
            await Task.Run(() => Gppi.SymComSetDateTime(time));
        }
        #endregion
    }
}
