/*
 * Checks a remote update server for newer versions of the desktop application and three firmware
 * packages, and exposes the result to a bound view. The chosen server URL is saved in user
 * settings and mirrored into a radio-button index; the UpdateServer and SelectedUpdateServer
 * properties reset each other to keep the two in step. QueryUpdates asks the server about every
 * SoftwareItemId value and parses the JSON array reply, keeping the highest version per item. It
 * then compares each item against local firmware files or the running application version and
 * keeps only the items that report themselves newer. Failures are caught and reported through
 * ErrorLoadingUpdates and ErrorMessage, which the message properties read.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Belmeto.LoggerApp.SymPro.Models.Logger;
using Belmeto.SymProCommon;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Belmeto.LoggerApp.SymPro.Models
{
    public class Updates : DirtyableObject
    {
        /// <summary>
        /// Each value is sent to the server as a SoftwareItemID[] query parameter, and the same
        /// values select the local comparison branch for each returned item.
        /// </summary>
        public enum SoftwareItemId
        {
            DesktopApplication = 8968,
            FirmwareiPackGPS = 8553,
            FirmwareLogger = 8348,
            FirmwareiPackAccess = 8552
        }

        /// <summary>
        /// SelectedUpdateServer compares against these by exact string equality, so any other
        /// spelling of the same host counts as the third, Other, choice.
        /// </summary>
        public static string StagingServer = "http://staging.updates.example";
        public static string ProductionServer = "http://www.updates.example";
        public static string ApiUrlPath = "/rest_api/resource/";

        /// <summary>
        /// Index 0 is production and 1 is staging, and SelectedUpdateServer indexes this list
        /// directly for values below 2.
        /// </summary>
        public static List<string> UpdateServerUrls { get; private set; }
        public static List<string> UpdateServerNames { get; set; }

        private string _UpdateServer = string.Empty;
        public string UpdateServer
        {
            get { return _UpdateServer; }
            set
            {
                if (value != _UpdateServer)
                {
                    _UpdateServer = value;
                    // Saves the choice and points the static UpdateItem.TargetSite at the same
                    // server, so the two never disagree after a change.
                    UserSettings.UpdateServer.SetAndSave(_UpdateServer);
                    UpdateItem.TargetSite = _UpdateServer;
                    //Set this here to trigger the state of the Radio items
                    //to a good state
                    SelectedUpdateServer = null;
                    RaisePropertyChanged(() => SelectedUpdateServer);
                    RaisePropertyChanged(() => UpdateServer);
                    RaisePropertyChanged("ApiUrl");
                }
            }
        }

        //Use this property to avoid the default null value of this index
        private int? _SelectedUpdateServer;
        /// <summary>
        /// Lazily derives the radio index from the URL whenever the cached index is null.
        /// </summary>
        public int? SelectedUpdateServer
        {
            get
            {
                // For example, after UpdateServer is set to StagingServer the setter clears the
                // cache, and the next read yields 1; an empty or custom URL yields 2.
                if (!_SelectedUpdateServer.HasValue)
                {
                    if (_UpdateServer == ProductionServer)
                    {
                        _SelectedUpdateServer = 0;
                    }
                    else if (_UpdateServer == StagingServer)
                    {
                        _SelectedUpdateServer = 1;
                    }
                    else
                    {
                        _SelectedUpdateServer = 2;
                    }
                }
                return _SelectedUpdateServer;
            }
            set
            {
                // Choosing 0 or 1 copies that list URL into UpdateServer, and 2 clears it. The
                // UpdateServer setter then nulls this cache again, so the next read re-derives the
                // index from the URL. Values above 2 are stored but leave the URL unchanged.
                if (value != _SelectedUpdateServer)
                {
                    _SelectedUpdateServer = value;
                    if (_SelectedUpdateServer.HasValue)
                    {
                        _SelectedUpdateServer = value;
                        if (_SelectedUpdateServer.Value < 2)
                        {
                            UpdateServer = UpdateServerUrls[_SelectedUpdateServer.Value];
                        }
                        else if (_SelectedUpdateServer.Value == 2)
                        {
                            UpdateServer = string.Empty;
                        }
                    }
                    RaisePropertyChanged(() => SelectedUpdateServer);
                }
            }
        }

        public List<UpdateItem> UpdateItems { get; set; }
        public bool ErrorLoadingUpdates { get; set; }

        private bool _AllowUpdateServerEdit;
        public bool AllowUpdateServerEdit
        {
            get { return _AllowUpdateServerEdit; }
            set
            {
                _AllowUpdateServerEdit = value;
                RaisePropertyChanged(() => AllowUpdateServerEdit);
                // Editability depends on this flag, so both notifications are raised together.
                RaisePropertyChanged(() => UpdateServerIsEditable);
            }
        }

        public bool UpdateServerIsEditable
        {
            get
            {
                // True when editing is explicitly allowed or the server is anything other than
                // production, so a staging or custom URL can always be edited.
                return AllowUpdateServerEdit || UpdateServer != Updates.ProductionServer;
            }
        }

        public string ErrorMessage { get; set; }

        public string RequestURL { get; private set; }

        public string AppVersionNumber { get; private set; }

        /// <summary>
        /// Builds the model without contacting the server; QueryUpdates must be called separately.
        /// </summary>
        public Updates(string appVersionNumber)
            : this(appVersionNumber, false) { }

        public Updates(string appVersionNumber, bool forceImmediateQuery)
        {
            AppVersionNumber = appVersionNumber;
            UpdateItems = new List<UpdateItem>();

            // The URL and name lists are static, so only the first instance creates them and later
            // instances reuse them, including any names a caller assigned.
            if (UpdateServerUrls == null)
            {
                //These need to be in this order for enum type referencing to be preserved
                UpdateServerUrls = new List<string>
                {
                    ProductionServer,
                    StagingServer
                };
            }
            if (UpdateServerNames == null)
            {
                //These need to be in this order for enum type referencing to be preserved
                UpdateServerNames = new List<string>
                {
                    "Production",
                    "Staging",
                    "Other",
                };
            }
            // Assigning through the property runs its setter, which saves the value back and
            // updates TargetSite. If the stored value is empty, the setter does nothing because
            // the field already holds an empty string, so production is saved and read back
            // instead.
            UpdateServer = UserSettings.UpdateServer.Value;
            if (string.IsNullOrEmpty(UpdateServer))
            {
                UserSettings.UpdateServer.SetAndSave(ProductionServer);
                UpdateServer = UserSettings.UpdateServer.Value;
            }

            ErrorLoadingUpdates = false;
            ErrorMessage = string.Empty;

            if (forceImmediateQuery)
            {
                QueryUpdates();
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// True if at least one entry in UpdateItems has IsNewer set; an empty list gives false.
        /// </summary>
        public bool UpdatesAvailable()
        {
            if (UpdateItems.Any(itm => itm.IsNewer))
            {
                return true;
            }

            return false;
        }

        public string UpdatesNotificationMessage
        {
            get
            {
                // Puts the item count in front of the localized text, so two items give "2 "
                // followed by the UpdatesAvailable string.
                return string.Format("{0} {1}", UpdateItems.Count, App.GetUIString("UpdatesAvailable", false));
            }
        }

        public string UpdatesAvailableMessage
        {
            get
            {
                // An empty list leads to one of two texts: a connection error, which appends the
                // caught exception message after a blank line, or a plain no-updates text. Any
                // items give the available text.
                if (UpdateItems.Count == 0)
                {
                    if (ErrorLoadingUpdates)
                    {
                        return App.GetUIString("AutoUpdateInternetConnectionError", false) + "\r\n\r\n" + ErrorMessage;
                    }
                    else
                    {
                        return App.GetUIString("NoUpdatesAvailable", false);
                    }
                }
                else
                {
                    return App.GetUIString("UpdatesAvailable", false);
                }
            }
        }

        public void QueryUpdates()
        {
            // State is reset first, so a failed query leaves an empty or partial list with the
            // error set, not the previous results. Items added before an exception stay in the
            // list.
            UpdateItems = new List<UpdateItem>();
            ErrorMessage = string.Empty;
            ErrorLoadingUpdates = false;

            try
            {
                var itmIdArray = new List<int>();
                // Enum.GetValues returns the values in ascending numeric order, which sets the
                // parameter order in the URL.
                foreach (var itemId in Enum.GetValues(typeof(SoftwareItemId)))
                {
                    itmIdArray.Add((int)itemId);
                }

                // Produces the server, then ApiUrlPath, then "/?SoftwareItemID[]=" with the first
                // id, followed by one "&SoftwareItemID[]=" pair for each remaining id.
                var str = UpdateServer + ApiUrlPath + "/" + "?SoftwareItemID[]=" + string.Join("&SoftwareItemID[]=", itmIdArray.ToArray());
                // A URL that does not create an HttpWebRequest leaves null here; that fails on the
                // next line and is caught below.
                var hrWebRequest = WebRequest.Create(str) as HttpWebRequest;
                hrWebRequest.ContentType = "application/json";

                RequestURL = str;

                if (str.Length > 0)
                {
                    hrWebRequest.Method = "POST";

                    using (var swriter = new StreamWriter(hrWebRequest.GetRequestStream()))
                    {
                        // The request body carries the same URL text that the query string already
                        // holds.
                        swriter.Write(str);
                        swriter.Close();
                    }
                }
                else
                {
                    hrWebRequest.Method = "GET";
                    hrWebRequest.ContentLength = 0;
                }

                // HttpWebRequest throws a WebException for error status codes, which ends in the
                // catch below with ErrorLoadingUpdates set.
                using (var hrWebResponse = hrWebRequest.GetResponse() as HttpWebResponse)
                {
                    if (hrWebResponse != null)
                    {
                        var responseStream = hrWebResponse.GetResponseStream();
                        if (responseStream != null)
                        {
                            string responseData;
                            using (var sreader = new StreamReader(responseStream))
                            {
                                responseData = sreader.ReadToEnd();
                                sreader.Close();
                            }

                            // A reply that is not a JSON array throws inside QueryUpdateItems and
                            // is reported as a loading error.
                            var updItems = QueryUpdateItems(responseData);
                            foreach (var itm in updItems)
                            {
                                // Fills CurrentSoftwareVersion from local state before the IsNewer
                                // check below; ids with no case keep the values the server data
                                // gave them.
                                switch (itm.SoftwareItemID)
                                {
                                    case SoftwareItemId.FirmwareiPackAccess:
                                    case SoftwareItemId.FirmwareLogger:
                                    case SoftwareItemId.FirmwareiPackGPS:
                                        {
                                            // Firmware starts with an empty current version, which
                                            // stays empty unless a matching local file is found.
                                            itm.CurrentSoftwareVersion = string.Empty;
                                            // The server-supplied file name is used only if it
                                            // resolves inside the firmware folder; otherwise
                                            // CombineInFolder returns null and the folder scan
                                            // runs.
                                            var firmwareFileName = CombineInFolder(UserSettings.FirmwareFilePath.Value, itm.FileName);
                                            if (firmwareFileName != null && File.Exists(firmwareFileName))
                                            {
                                                // A file with the published name counts as present,
                                                // and the item gets DEFAULT_SOFTWARE_VERSION, not
                                                // its own version.
                                                itm.CurrentSoftwareVersion = DEFAULT_SOFTWARE_VERSION;
                                            }
                                            else
                                            {
                                                var foundUnit = false;
                                                if (Directory.Exists(UserSettings.FirmwareFilePath.Value))
                                                {
                                                    // Every .ifw file in the folder is parsed. A file
                                                    // counts only when its hardware target matches this
                                                    // item's kind and its version number equals the
                                                    // server's SoftwareVersionNum.
                                                    var files = Directory.GetFiles(UserSettings.FirmwareFilePath.Value, "*.ifw");
                                                    foreach (var file in files)
                                                    {
                                                        try
                                                        {
                                                            // The asynchronous parse is waited on synchronously,
                                                            // and files that fail to parse are skipped by the
                                                            // empty catch.
                                                            var firmFile = new SymphonieProFirmwareFileFactory().GetFirmwareFileAsync(file).GetAwaiter().GetResult();
                                                            if ((firmFile.HardwareTarget.Equals(HardwareTargetT.NRGHWTARG_IPACK_GPS) && itm.SoftwareItemID == SoftwareItemId.FirmwareiPackGPS)
                                                                || (firmFile.HardwareTarget.Equals(HardwareTargetT.NRGHWTARG_IPACK_ACCESS) && itm.SoftwareItemID == SoftwareItemId.FirmwareiPackAccess)
                                                                || (firmFile.HardwareTarget.Equals(HardwareTargetT.NRGHWTARG_SYMPHONIE_PRO) && itm.SoftwareItemID == SoftwareItemId.FirmwareLogger))
                                                            {
                                                                if (firmFile.VersionNumber == itm.SoftwareVersionNum)
                                                                {
                                                                    itm.CurrentSoftwareVersion = itm.SoftwareVersion;
                                                                    foundUnit = true;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                        catch { }
                                                    }
                                                }
                                                // A match also ends with the constant version,
                                                // replacing the value set inside the loop.
                                                if (foundUnit)
                                                {
                                                    itm.CurrentSoftwareVersion = DEFAULT_SOFTWARE_VERSION;
                                                }
                                            }
                                        }
                                        break;
                                    case SoftwareItemId.DesktopApplication:
                                        {
                                            // The running application's version is the baseline. A
                                            // file named like the published installer in the last
                                            // download folder marks the item as already downloaded
                                            // and records its path.
                                            itm.CurrentSoftwareVersion = AppVersionNumber;

                                            var downloadFileName = CombineInFolder(UserSettings.LastSoftwareUpdateDownloadFilePath.Value, itm.FileName);
                                            if (downloadFileName != null && File.Exists(downloadFileName))
                                            {
                                                itm.IsDownloaded = true;
                                                itm.DownloadedFileName = downloadFileName;
                                            }
                                        }
                                        break;
                                }

                                // Only items that report themselves newer after local comparison
                                // are exposed.
                                if (itm.IsNewer)
                                {
                                    UpdateItems.Add(itm);
                                }
                            }
                        }
                        hrWebResponse.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                ErrorLoadingUpdates = true;
            }
        }

        /// <summary>
        /// Returns Path.Combine(baseFolder, fileName) only when the normalized result lies under
        /// baseFolder, and null otherwise. For example, with base C:\fw, "a.ifw" gives C:\fw\a.ifw,
        /// while "..\x.ifw" resolves to C:\x.ifw, which lacks the C:\fw\ prefix, so it gives null.
        /// </summary>
        private static string CombineInFolder(string baseFolder, string fileName)
        {
            var combined = Path.Combine(baseFolder ?? string.Empty, fileName);
            // A null or empty base is checked against the current directory, while the returned
            // path stays just fileName.
            var basePath = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            // The trailing separator keeps a sibling such as C:\fw2 from passing as inside C:\fw.
            var prefix = basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? basePath : basePath + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(Path.Combine(basePath, fileName));
            // The prefix match ignores case, and the unnormalized combined path is returned, not
            // fullPath.
            return fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) ? combined : null;
        }

        private static List<UpdateItem> QueryUpdateItems(string responseData)
        {
            var updsFromServ = new List<UpdateItem>();

            // Children<JObject>() skips array elements that are not objects, and each object is
            // deserialized separately.
            var arr = JArray.Parse(responseData);
            var updItemResults = (from o in arr.Children<JObject>() select Deserialize<UpdateItem>(o.ToString())).ToList();

            // Keeps one entry per distinct SoftwareItemID in first-seen order, and for each the
            // highest SoftwareVersionNum wins. For example, entries with versions 5 and 7 for one
            // id keep the 7 entry; ties keep the earlier entry because the ordering is stable.
            foreach (var updItem in (from p in updItemResults group p by p.SoftwareItemID into g select g.First()).ToList())
            {
                updsFromServ.Add((from i0 in updItemResults where i0.SoftwareItemID == updItem.SoftwareItemID orderby i0.SoftwareVersionNum descending select i0).First());
            }

            return updsFromServ;
        }

        #region Json Serialization

        /// <summary>
        /// Serializes with the object's runtime type, not T, and returns UTF-8 text.
        /// </summary>
        public static string Serialize<T>(T obj)
        {
            var serializer = new DataContractJsonSerializer(obj.GetType());
            var ms = new MemoryStream();
            serializer.WriteObject(ms, obj);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        public static T Deserialize<T>(string json)
        {
            // T needs a public parameterless constructor; the instance only supplies the runtime
            // type passed to the serializer.
            var obj = Activator.CreateInstance<T>();
            // The text is encoded as UTF-16, which DataContractJsonSerializer recognizes when
            // reading.
            var ms = new MemoryStream(Encoding.Unicode.GetBytes(json));
            obj = (T)new DataContractJsonSerializer(obj.GetType()).ReadObject(ms);
            ms.Close();
            return obj;
        }

        #endregion
        /// <summary>
        /// Assigned to CurrentSoftwareVersion whenever a firmware file for an item is found
        /// locally, in place of the item's own version.
        /// </summary>
        private const string DEFAULT_SOFTWARE_VERSION = "99.99.99";
    }
}
