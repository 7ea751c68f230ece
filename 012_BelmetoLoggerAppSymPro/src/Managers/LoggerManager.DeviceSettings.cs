using GalaSoft.MvvmLight.Threading;

using Newtonsoft.Json;

using Belmeto.Logger.Communication;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro.AppCode;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.Package.Import;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Interfaces;

using System;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;

namespace Belmeto.LoggerApp.SymPro.Managers
{
    public partial class LoggerManager : BaseDeviceManager, ILoggerManager, IDisposable
    {
        public async Task<ConnectionStatistics> GetLastConnectionStatistics()
        {
            return await Task.Run(() => Gppi.GetConnectionStatistics());
        }

        public async Task<TimeServiceConfiguration> GetTimeServiceConfiguration()
        {
            var key = CachedDeviceData.ItemType.TimeServiceConfiguration;

            // When disconnected, the cache is left as it is and the previously stored value is
            // returned, which may be null.
            if (IsConnected)
            {
                var cachedData = CachedData;

                var cachedItem = await Task.Run(() => Gppi.GetTimeServiceConfiguration());

                cachedData.SetCachedItem(key, cachedItem);
            }

            var result = (TimeServiceConfiguration)CachedData.GetCachedItem(key);
            // The descriptor is only updated when the cache holds a configuration.
            if (result != null)
            {
                Descriptor.UpdateWithTimeServiceConfiguration(result);
            }

            return result;
        }

        public async Task<ExtendedEquipmentInfo> GetExtendedEquipmentInfo()
        {
            // The data we're interested in reading is the ExtEquipmentInfo
            var key = CachedDeviceData.ItemType.ExtendedEquipmentInfo;

            // If we're currently connected, we are going to get new data
            // and set our cache. Otherwise, we just get the cached info and
            // prepare that result
            if (IsConnected)
            {
                // We're going to cache the data we get from the logger
                //  in a shared resource so that other parts of the system
                //  have access to it
                var cachedData = CachedData;

                // Make our async call to get the item
                var cachedItem = await Task.Run(() => Gppi.GetExtendedEquipmentInfo());

                // Save whatever we got in our CacheData so the rest of the
                //  system can access it
                cachedData.SetCachedItem(key, cachedItem);
            }

            // Now that the CacheData has up to date information, we can retrieve 
            //  it and return what we found to our caller
            var result = (ExtendedEquipmentInfo)CachedData.GetCachedItem(key);
            // Unlike the time service path, this runs even when the cached item is null.
            Descriptor.UpdateWithExtEquipmentInfo(result);

            return result;
        }

        public async Task<FirmwareUpdateStatus> ResetMeterUpdateStatus()
        {
            return await Task.Run(() => Gppi.GetFirmwareUpdateStatus(true));
        }

        public async Task SetWiringPanelType(WiringPanelTypeExtended wiringPanelType)
        {
            await Task.Run(() => Gppi.SetWiringPanelType(wiringPanelType));
        }

        public async Task<WiringPanelTypeExtended> GetWiringPanelType()
        {
            // Only EPM2000 series devices report a wiring panel type. Every other device gets
            // Unknown without asking the logger.
            if (!FirmwareSupportsWiringPanelType())
            {
                return WiringPanelTypeExtended.Unknown;
            }

            if (IsConnected)
            {
                // Refreshes the wiring panel type from the logger before it is read back. When not
                // connected, Gppi is read without that refresh.
                await QueryLoggerWiringPanelTypeAsync();
            }
            return await Task.Run(() => Gppi.GetWiringPanelType());
        }

        public Task SetEncryptionKey(byte[] encryptionKey)
        {
            return Task.Run(async () =>
            {
                Gppi.SetEncryptionKey(encryptionKey);
                // After the key changes, the common cached data is reloaded so later cache reads
                // reflect the new key.
                await CachedData.LoadDataFromLoggerAsync(this, string.Empty, CachedDeviceData.LoadType.Common);
            });
        }

        /// <summary>
        /// Try to get bytes from the provided location. Will reread from the file if it
        ///  has been identified as the most recent if otherRecords is provided. Otherwise
        ///  a prepared package will be created from the logger. 
        /// </summary>
        /// <param name="messageLogger">Used to provide information necessary to read bytes</param>
        /// <param name="location">Used to provide information necessary to read bytes</param>
        /// <param name="mode">Used to provide information about how many bytes to read</param>
        /// <param name="otherRecords">A list of known records used to see if the current location is the most recent</param>
        /// <returns><see cref="Tuple<bool, string, byte[]>">if bool: everything went well, string: any error, byte[]: result bytes</see></returns>
        public Task<Tuple<bool, string, byte[]>> TryGetBytes(IMessageLogger messageLogger, uint location, int packageNumber, DownloadPackageFileMode mode, uint[] otherRecords, IRawFileReader rawFileReader, string logFileBasePath)
        {
            // Runs the whole prepare, download, release and save sequence off the caller's thread.
            // Every failure comes back as a tuple whose first item is false, not as a thrown
            // result.
            return Task.Run(async () =>
            {
                //make prepared location file
                var cleanupRequired = false;
                // Set by GetPackageFileLockInfo. Used later to release the same record.
                uint recordNumber = 0;

                // A prepared record has to exist on the logger before PreparePackageFile can be
                // called. If preparation fails, nothing was prepared, so there is nothing to
                // release.
                if (!GetPackageFileLockInfo(messageLogger, location, out string errorMessage, out recordNumber, out cleanupRequired))
                {
                    return LoggerManager.GetInvalidDataReturnMessage($"TryPrepare failure[{errorMessage}");
                }

                byte[] bytes;
                try
                {
                    var result = Gppi.PreparePackageFile((uint)packageNumber, PackageFileFormat.GoldenWord);
                    if (result is null)
                    {
                        return GetInvalidDataReturnMessage($"PreparePackageFile({packageNumber}) returned null");
                    }

                    // The length reported by the prepared package file tells ReadPreparedFile how many
                    // bytes to read.
                    bytes = await Task.Run(() => Gppi.ReadPreparedFile((uint)packageNumber, result.Length));
                }
                finally
                {
                    //clean up logger, also when preparing or reading failed
                    ForceFreeLocks(cleanupRequired, recordNumber);
                }

                // Read before saving so that quarantined and saved files use the same offset.
                double timeOffset = Descriptor.Location.TimeZoneOffset;

                // Checks the downloaded bytes with otherRecords (the key words) and the raw file
                // reader. Its tuple is returned unchanged when it fails.
                var downloadBytesReturn = ValidateMeasurementFile(packageNumber, bytes, otherRecords, rawFileReader, mode);

                if (!downloadBytesReturn.Item1)
                {
                    // Bytes that fail the check are still written through the quarantine path,
                    // using the site time zone offset, and are left out of the download history.
                    PackageFileWriter.Quarantine(mode, logFileBasePath, bytes, timeOffset);

                    return downloadBytesReturn;
                }

                // Header-only downloads are recorded in history with an empty path and are never
                // written to disk.
                if (mode.Equals(DownloadPackageFileMode.HeaderOnlyDontSave))
                {
                    DownloadPackageFileHistory.PutBytes(Descriptor.SerialNumber, packageNumber, mode, string.Empty, bytes);
                    //this is a special case where gui not prepared to redraw grid with header out of t
                    return new Tuple<bool, string, byte[]>(true, string.Empty, bytes);
                }

                // The path in the save result's second item is what gets stored in history beside
                // the bytes.
                var saveResult = PackageFileWriter.Save(mode, logFileBasePath, bytes, timeOffset);

                DownloadPackageFileHistory.PutBytes(Descriptor.SerialNumber, packageNumber, mode, saveResult.Item2, bytes);

                return saveResult;
            });
        }
    }
}
