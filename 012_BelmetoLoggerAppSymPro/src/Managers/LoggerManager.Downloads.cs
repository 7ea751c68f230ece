/*
 * Downloads a logger's unsent data packages one at a time, marks each on the logger's RCP stream
 * once it is saved or skipped, and refreshes site descriptors from the device when connected.
 * DownloadUnsentPackagesAsync first needs the site to have a data store and a non-null result from
 * the package status query; the range from oldest unsent to most recent package is then read from
 * Descriptor.PackageStatusInfo. Packages recorded before an optional start date are marked without
 * being downloaded. The others go through DownloadPackageFileAsync, and the loop stops at the
 * first failure. Counts, saved file names, the error message and any exception from the download
 * steps are returned in a DownloadUnsentResult.
 */
using System;
using System.Threading.Tasks;
using Belmeto.Logger.Communication;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Logger;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Interfaces;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;

namespace Belmeto.LoggerApp.SymPro.Managers
{
    public partial class LoggerManager : BaseDeviceManager, ILoggerManager, IDisposable
    {
        #region Delegates

        public delegate void DelegateAutomationActionMessage1(int actionType, int logType, string logText, Exception e);

        public delegate void DelegateFileDownloadProgress(int fileNumber, int fileSize, int bytesDownloaded, double millisecondsSpentDownloading);

        public delegate void DelegateLoggerFileLockEvent(uint lockValue);

        #endregion

        #region class methods

        /// <summary>
        /// Method to download all packages of the logger that were not sent yet.
        /// Packages recorded before the start date are marked without being downloaded.
        /// </summary>
        /// <param name="eventLog"></param>
        /// <param name="site"></param>
        /// <param name="rawFileSearch"></param>
        /// <param name="downloadMode"></param>
        /// <param name="startDate"></param>
        /// <returns></returns>
        public async Task<DownloadUnsentResult> DownloadUnsentPackagesAsync(IMessageLogger eventLog, ISymPROSite site, string rawFileSearch,
            DownloadPackageFileMode downloadMode, DateTime? startDate)
        {
            var result = new DownloadUnsentResult();

            eventLog.LogInfoMessage(site.CommonDescriptor.Identification.SiteNumber, "Starting download of unsent packages");
            // A site without a data store gets back an empty result, and the logger is never
            // queried.
            if (!site.HasDataStore())
            {
                return result;
            }

            eventLog.LogInfoMessage(site.CommonDescriptor.Identification.SiteNumber, "Querying logger package status");
            if (await QueryLoggerPackageStatusAsync(rawFileSearch, site) == null)
            {
                return result;
            }

            try
            {
                // When the oldest unsent number equals the most recent, the count is zero and no
                // package is downloaded or marked.
                if (Descriptor.PackageStatusInfo.RCPOldestUnsentPackageNum == Descriptor.PackageStatusInfo.PackageNumberMostRecent)
                {
                    result.UnsentFileCount = 0;
                }
                else
                {
                    var oldestUnsentPackage = Descriptor.PackageStatusInfo.RCPOldestUnsentPackageNum;
                    var mostRecentPackage = Descriptor.PackageStatusInfo.PackageNumberMostRecent;
                    // The range includes both ends: oldest 5 and most recent 9 give 9 + 1 - 5 = 5
                    // packages.
                    result.UnsentFileCount = (int)mostRecentPackage + 1 - (int)oldestUnsentPackage;

                    if (downloadMode == DownloadPackageFileMode.ToAutomatedImportFolder)
                    {
                        EnsureRawDataIsDownloaded(eventLog);
                    }

                    // With no start date, firstPackage stays 0, so the skip test in the loop never
                    // matches a non-negative package number.
                    var firstPackage = 0;
                    if (startDate.HasValue)
                    {
                        // The range summary for the single instant startDate gives the first
                        // package to download. With oldest 5 and first package 8, packages 5 to 7
                        // are skipped and 8 onward are downloaded.
                        firstPackage = (int)Gppi.GetPackageRangeSummary(startDate.Value, startDate.Value).FirstPackageNumber;
                        if (oldestUnsentPackage < firstPackage)
                        {
                            eventLog.LogInfoMessage(site.CommonDescriptor.Identification.SiteNumber,
                                string.Format("Skipping packages {0} to {1} recorded before {2}", oldestUnsentPackage, firstPackage - 1, startDate.Value));
                            eventLog.LogInfoMessage(site.CommonDescriptor.Identification.SiteNumber,
                                string.Format("Downloading packages {0} to {1}", firstPackage, mostRecentPackage));
                        }
                        else
                        {
                            eventLog.LogInfoMessage(site.CommonDescriptor.Identification.SiteNumber,
                                string.Format("Downloading packages {0} to {1}", oldestUnsentPackage, mostRecentPackage));
                        }
                    }

                    for (var packageNumber = oldestUnsentPackage; packageNumber <= mostRecentPackage; packageNumber++)
                    {
                        // A skipped package is still marked on the RCP stream, just like a
                        // downloaded one, and is counted in SkippedFileCount.
                        if (packageNumber < firstPackage)
                        {
                            result.SkippedFileCount += 1;
                            Gppi.MarkPackage(packageNumber, PackageDataStream.GspmRCPStream);
                            continue;
                        }

                        // Key words are built from the site's stored encryption key and passed to
                        // every package download.
                        var keyWords = Conversion.KeyBytesToKeyWords(App.BinaryToBytes(site.DataStore.GetSiteProperty().EncryptionKey));
                        var downloadResult = await DownloadPackageFileAsync(eventLog, site.CommonDescriptor.Identification.SiteNumber,
                            (int)packageNumber, downloadMode, rawFileSearch, keyWords, null);

                        // Item1 reports success. Item2 holds the saved file name on success and
                        // the error message on failure.
                        if (downloadResult.Item1)
                        {
                            eventLog.LogInfoMessage(site.CommonDescriptor.Identification.SiteNumber, "Downloaded file: " + downloadResult.Item2);
                            result.DownloadedFiles.Add(downloadResult.Item2);
                            site.ConnectionLog.Add(ConnectionLog.DeviceType.All, DateTime.Now,
                                string.Format(App.GetUIString("DownloadedUnsentPackage", false), packageNumber, string.Empty));
                            // A package is marked only after its file has been saved and logged. A
                            // failure breaks the loop, so the failed package and every later one
                            // stay unmarked.
                            Gppi.MarkPackage(packageNumber, PackageDataStream.GspmRCPStream);
                        }
                        else
                        {
                            result.ErrorMessage = downloadResult.Item2;
                            eventLog.LogInfoMessage(site.CommonDescriptor.Identification.SiteNumber, downloadResult.Item2);
                            break;
                        }
                    }

                    if (result.DownloadedFiles.Count > 0)
                    {
                        eventLog.LogInfoMessage(site.CommonDescriptor.Identification.SiteNumber, "Finished downloading unsent packages");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any files already downloaded and the counts gathered before the exception stay
                // in the result.
                result.Exception = ex;
            }

            return result;
        }

        /// <summary>
        /// Method to read the site descriptors, refreshed from the logger when connected
        /// </summary>
        /// <returns></returns>
        public async Task<SiteDescriptors> GetSiteDescriptorsAsync()
        {
            var itemType = CachedDeviceData.ItemType.SiteDescriptors;
            if (IsConnected)
            {
                // The device read runs on a thread pool thread. When the device is not connected,
                // the cache keeps whatever it held before.
                await Task.Run(() => CachedData.SetCachedItem(itemType, Gppi.GetSiteDescriptor()));
            }

            SiteDescriptors siteDescriptors = (SiteDescriptor)CachedData.GetCachedItem(itemType);
            // Descriptor is updated from the cached item, whether it was just refreshed or cached
            // earlier.
            Descriptor.UpdateWithSiteDescriptors(siteDescriptors);
            return siteDescriptors;
        }

        #endregion
    }
}
