/*
 * Queries an update server for the newest release of each software item listed in SoftwareItemId
 * and keeps only those newer than what is installed or already on disk. QueryUpdatesAsync clears
 * the previous results and error, then LoadUpdatesAsync builds the request URL from UpdateServer
 * and downloads the JSON. GetLatestUpdateItems reduces that JSON to one item per ID, and each
 * item's CurrentVersion is set from the running app version or from the firmware folder. Failures
 * are not thrown but recorded in ErrorMessage and ErrorLoadingUpdates, which
 * UpdatesAvailableMessage turns into display text. The chosen server is persisted in UserSettings
 * and mirrored into UpdateItem.TargetSite.
 */
using Newtonsoft.Json.Linq;
using Belmeto.Logger.Communication;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Belmeto.LoggerApp.SymPro.Models.VersionUpdates
{
    public class Updates : GalaSoft.MvvmLight.ViewModelBase
    {
        public static string StagingServer = "http://staging.example";
        public static string ProductionServer = "http://update.example";
        /// <summary>
        /// The comma-joined item IDs are appended right after the trailing SoftwareItemIDs=, so
        /// this path must stay last in the request URL.
        /// </summary>
        public static string ApiUrlPath = "/BelmetoUpdate/api/Updates/GetByIds?deviceType=3&appVersion=3009&SoftwareItemIDs=";
        /// <summary>
        /// Each value is sent to the server as an item ID and also selects the local version check
        /// in LoadUpdatesAsync; a member added here without a case there is queried but gets no
        /// CurrentVersion assigned.
        /// </summary>
        public enum SoftwareItemId
        {
            DesktopApplication =                 8968,
            FirmwareiPackGPS =                   8553,
            FirmwareLogger =                     8348,
            FirmwareiPackAccess =                8552
        }
        private string updateServer = string.Empty;
        /// <summary>
        /// Reads the saved server through the UpdateServer setter, which also sets
        /// UpdateItem.TargetSite; when nothing is saved, the production server is stored and then
        /// read back and assigned the same way.
        /// </summary>
        public Updates(string appVersionNumber)
        {
            this.AppVersionNumber = appVersionNumber;
            this.UpdateItems = new List<UpdateItem>();
            this.UpdateServer = UserSettings.UpdateServer.Value;
            if (string.IsNullOrEmpty(UpdateServer))
            {
                UserSettings.UpdateServer.SetAndSave(ProductionServer);
                UpdateServer = UserSettings.UpdateServer.Value;
            }
            ErrorLoadingUpdates = false;
            ErrorMessage = string.Empty;
        }
        public string UpdateServer
        {
            get
            {
                return updateServer;
            }

            // Only a changed value is saved, copied to UpdateItem.TargetSite and announced, so
            // assigning the same server again has no effect.
            set
            {
                if (value != updateServer)
                {
                    updateServer = value;
                    UserSettings.UpdateServer.SetAndSave(updateServer);
                    UpdateItem.TargetSite = updateServer;
                    RaisePropertyChanged("UpdateServer");
                }
            }
        }
        private List<UpdateItem> updateItems;
        public List<UpdateItem> UpdateItems
        {
            get
            {
                return updateItems;
            }
            set
            {
                updateItems = value;
            }
        }
        private bool errorLoadingUpdates;
        public bool ErrorLoadingUpdates
        {
            get
            {
                return errorLoadingUpdates;
            }
            set
            {
                errorLoadingUpdates = value;
            }
        }
        private string errorMessage;
        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
            set
            {
                errorMessage = value;
            }
        }
        private string requestUrl;
        /// <summary>
        /// Resets the list and the error state first so that items or an error from an earlier
        /// query never mix into this one; notifications are raised only after loading ends, whether
        /// it succeeded or failed.
        /// </summary>
        public async Task QueryUpdatesAsync()
        {
            UpdateItems = new List<UpdateItem>(); ErrorMessage = string.Empty; ErrorLoadingUpdates = false;
            await LoadUpdatesAsync();
            OnPropertyChanged("UpdatesAvailable");
            OnPropertyChanged("UpdateItems");
        }
        /// <summary>
        /// Does not throw for download, parse or firmware factory errors: the outer catch records
        /// the message instead, and any items added before the failure stay in UpdateItems.
        /// </summary>
        internal async Task LoadUpdatesAsync()
        {
            try
            {
                List<int> itemIds = new List<int>();
                // Enum.GetValues returns members sorted by value, so the query ends in
                // 8348,8552,8553,8968 rather than in declaration order.
                foreach (var ID in Enum.GetValues(typeof(SoftwareItemId)))
                    itemIds.Add((int)ID);

                this.RequestURL = UpdateServer + ApiUrlPath + string.Join(",",itemIds.ToArray()) ;
                string response = string.Empty;
                using (var client = new WebClient())
                { response = client.DownloadString(RequestURL); }

                if (!ErrorLoadingUpdates)
                {
                    foreach (UpdateItem item in GetLatestUpdateItems(response))
                    {
                        switch (item.SoftwareItemID)
                        {
                            case SoftwareItemId.DesktopApplication:
                                // The desktop application is compared against the running app
                                // version passed to the constructor.
                                item.CurrentVersion =
                                AppVersionNumber;
                                // An installer with the same file name in the last download folder
                                // marks the item as downloaded and records its full path.
                                string downloadPath = GetLocalFilePath(Belmeto.LoggerApp.SymPro.UserSettings.LastSoftwareUpdateDownloadFilePath.Value,
                                item.FileName);
                                if (downloadPath != null && File.Exists(downloadPath))
                                {
                                    item.IsDownloaded = true;
                                    item.DownloadedFileName = downloadPath;
                                }
                                break;
                            case SoftwareItemId.FirmwareLogger:
                            case SoftwareItemId.FirmwareiPackGPS:
                            case SoftwareItemId.FirmwareiPackAccess:
                                // Firmware starts with an empty current version; it becomes "#"
                                // when the server's file name exists in the firmware folder, or
                                // when some .bin file there targets the same hardware with the
                                // same version number.
                                item.CurrentVersion = string.Empty;
                                string firmwarePath = GetLocalFilePath(Belmeto.LoggerApp.SymPro.UserSettings.FirmwareFilePath.Value,
                                item.FileName);
                                if (firmwarePath != null && File.Exists(firmwarePath))
                                    item.CurrentVersion = "#";
                                else
                                {
                                    bool found = false;

                                    string[] firmwareFiles = new string[] { };
                                    // A missing firmware folder leaves the array empty, so the
                                    // scan below is skipped.
                                    if (Directory.Exists(LoggerApp.SymPro.UserSettings.FirmwareFilePath.Value))
                                        firmwareFiles = Directory.GetFiles(LoggerApp.SymPro.UserSettings.FirmwareFilePath.Value, "*.bin");
                                    for (int i = 0; i < firmwareFiles.Length; i++)
                                    {
                                        string firmwareFilePath;
                                        firmwareFilePath = firmwareFiles[i];
                                        // A file the factory cannot read is ignored, and the scan
                                        // continues with the next one.
                                        try
                                        {
                                            Belmeto.Logger.Communication.FirmwareFile firmwareFile;
                                            var firmwareFileFactory = new Belmeto.LoggerApp.SymPro.Models.Logger.SymphonieProFirmwareFileFactory();
                                            firmwareFile = await firmwareFileFactory.GetFirmwareFileAsync(firmwareFilePath);
                                            // The hardware target must belong to this item, so an
                                            // iPack GPS image with a matching version number
                                            // cannot satisfy the logger item.
                                            if (firmwareFile.HardwareTarget.Equals(Belmeto.SymProCommon.HardwareTargetT.NRGHWTARG_IPACK_GPS) &&
                                            item.SoftwareItemID == SoftwareItemId.FirmwareiPackGPS
                                            ||
                                            firmwareFile.HardwareTarget.Equals(Belmeto.SymProCommon.HardwareTargetT.NRGHWTARG_IPACK_ACCESS) &&
                                            item.SoftwareItemID == SoftwareItemId.FirmwareiPackAccess
                                            ||
                                            firmwareFile.HardwareTarget.Equals(Belmeto.SymProCommon.HardwareTargetT.NRGHWTARG_SYMPHONIE_PRO) &&
                                            item.SoftwareItemID == SoftwareItemId.FirmwareLogger
                                            )
                                            {
                                                // if the update server version matches the version of the file in the firmware folder,
                                                // then that software item's version is not updatable
                                                if (firmwareFile.VersionNumber == item.UpdateServerVersionNum)
                                                {
                                                    item.CurrentVersion = item.UpdateServerVersion;
                                                    found = true;
                                                    break;
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        { }
                                    }
                                    if (found)
                                    {
                                        // A match replaces the server version set above with "#",
                                        // the same value used when the exact file exists.
                                        item.CurrentVersion = "#";
                                    }

                                }
                                break;
                            default:
                                break;
                        }

                        // Only items whose IsNewer is true reach UpdateItems, so the list holds
                        // just the pending updates.
                        if (item.IsNewer)
                            UpdateItems.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is kept; UpdatesAvailableMessage shows it when no
                // items were added.
                ErrorMessage = ex.Message;
                ErrorLoadingUpdates = true;
            }
        }
        public string RequestURL
        {
            get
            {
                return requestUrl;
            }
            private set
            {
                requestUrl = value;
            }
        }
        private string appVersionNumber;
        public string AppVersionNumber
        {
            get { return appVersionNumber; }
            private set
            {
                appVersionNumber = value;
            }
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }
        /// <summary>
        /// Because LoadUpdatesAsync adds only IsNewer items, this is true whenever that method has
        /// filled the list with anything.
        /// </summary>
        public bool UpdatesAvailable()
        {
            if (UpdateItems.Any(x => x.IsNewer))
                return true;
            return false;
        }
        public string UpdatesNotificationMessage
        {
            get
            {
                return string.Format("There are {0} software items to update. Would you like to visit the updates page to see details?",
                    UpdateItems.Count ,Belmeto.LoggerApp.SymPro.App.GetUIString("Software Updates", false));
            }
        }
        /// <summary>
        /// Chooses by case: the error text plus ErrorMessage when nothing was loaded because of a
        /// failure, the no-updates text when the query succeeded but found nothing, and the heading
        /// text when items exist.
        /// </summary>
        public string UpdatesAvailableMessage
        {
            get
            {
                if (UpdateItems.Count == 0)
                {
                    if (ErrorLoadingUpdates)
                    {
                        return Belmeto.LoggerApp.SymPro.App.GetUIString("Error Querying For Updates", false) + Environment.NewLine + ErrorMessage;
                    }
                    else
                        return Belmeto.LoggerApp.SymPro.App.GetUIString("No Updates Available", false);
                }
                else
                {
                    return Belmeto.LoggerApp.SymPro.App.GetUIString("Software Updates", false);
                }
            }
        }

        /// <summary>
        /// Returns null when fileName carries any directory part; for example "sub\\a.bin" gives
        /// "a.bin" from GetFileName and fails the comparison, so only a bare name is ever combined
        /// with folder.
        /// </summary>
        private static string GetLocalFilePath(string folder, string fileName)
        {
            if (fileName != null && fileName != Path.GetFileName(fileName))
                return null;
            return Path.Combine(folder, fileName);
        }

        /// <summary>
        /// Keeps, for each SoftwareItemId in value order, the entry with the highest
        /// UpdateServerVersionNum; for example, logger entries numbered 5 and 7 reduce to the one
        /// numbered 7. IDs with no entry are omitted, and entries whose ID is not an enum member
        /// are dropped.
        /// </summary>
        internal static List<UpdateItem> GetLatestUpdateItems(string json)
        {
            List<UpdateItem> latestItems = new List<UpdateItem>();
            List<UpdateItem> allItems = GetUpdateItems(json);

            foreach (SoftwareItemId id in Enum.GetValues(typeof(SoftwareItemId)).Cast<SoftwareItemId>())
            {
                UpdateItem latest = allItems
                    .Where(x => x.SoftwareItemID == id)
                    .OrderByDescending(x => x.UpdateServerVersionNum)
                    .FirstOrDefault();
                if (latest != null)
                    latestItems.Add(latest);
            }
            return latestItems;
        }

        /// <summary>
        /// Expects a top-level JSON array; JArray.Parse throws on anything else, which
        /// LoadUpdatesAsync catches and reports as a loading error. Each element becomes an
        /// UpdateItem, in server order.
        /// </summary>
        internal static List<UpdateItem> GetUpdateItems(string json)
        {
            List<UpdateItem> items = new List<UpdateItem>();

            foreach (var objToken in JArray.Parse(json))
            {
                UpdateItem updateItem = objToken.ToObject(typeof(UpdateItem)) as UpdateItem;
                items.Add(updateItem);
            }
            return items;
        }
    }
}
