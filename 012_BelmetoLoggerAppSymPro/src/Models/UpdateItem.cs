/*
 * Models one available software update for data binding: version strings, a download URL, and
 * download state exposed as notifying properties and commands. Assigning Download also fetches the
 * release notes synchronously, from a URL built from the static TargetSite, the item ID and
 * SoftwareVersion. The download command picks a target path, then starts an asynchronous WebClient
 * download. Its progress and completion handlers update DownloadProgress, IsDownloading,
 * IsDownloaded and DownloadedFileName. The cancel command and the completion handler share the
 * DownloadFileWebClient field, which is non-null only while a download is running.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.UserSettings;
using Environment = System.Environment;
using MessageBox = System.Windows.MessageBox;


namespace Belmeto.LoggerApp.SymPro.Models
{
    public class UpdateItem : DirtyableObject
    {
        public string ReleaseNotesURL { get; set; }
        /// <summary>
        /// Static, so every item shares it. It must be set before Download is assigned, because the
        /// release-notes URL starts with it.
        /// </summary>
        public static string TargetSite { get; set; }
        public Updates.SoftwareItemId SoftwareItemID { get; set; }
        public string Title { get; set; }
        public string SoftwareVersion { get; set; }

        /// <summary>
        /// SoftwareItemID, SoftwareVersion and TargetSite must already be set when a non-empty
        /// value is assigned. The setter blocks the caller during the release-notes request, and
        /// any failure is swallowed, leaving ReleaseNotes unchanged.
        /// </summary>
        public string Download
        {
            get { return _Download; }
            set
            {
                _Download = value;
                if (_Download != string.Empty)
                {
                    try
                    {
                        // Cleared first, so an item ID outside the four cases below produces no
                        // URL and no request.
                        ReleaseNotesURL = string.Empty;
                        switch (SoftwareItemID)
                        {
                            case Updates.SoftwareItemId.FirmwareiPackGPS:
                                ReleaseNotesURL = TargetSite + "/assets/software-downloads/8553-iPackGPS-SymPRO-Release-Notes-" + SoftwareVersion + ".txt";
                                break;
                            case Updates.SoftwareItemId.FirmwareiPackAccess:
                                ReleaseNotesURL = TargetSite + "/assets/software-downloads/8552-iPackAccess-SymPRO-Release-Notes-" + SoftwareVersion + ".txt";
                                break;
                            case Updates.SoftwareItemId.FirmwareLogger:
                                ReleaseNotesURL = TargetSite + "/assets/software-downloads/8348-SymPRO-Logger-Release-Notes-" + SoftwareVersion + ".txt";
                                break;
                            case Updates.SoftwareItemId.DesktopApplication:
                                ReleaseNotesURL = TargetSite + "/assets/software-downloads/8968-SymPRO-Desktop-Release-Notes-" + SoftwareVersion + ".txt";
                                break;
                        }

                        if (ReleaseNotesURL != string.Empty)
                        {
                            var WebCli = new WebClient();
                            var uri = new Uri(ReleaseNotesURL);

                            var data = WebCli.DownloadData(uri);
                            if (data != null)
                            {
                                // An empty response keeps whatever ReleaseNotes held before.
                                if (data.Length > 0)
                                {
                                    ReleaseNotes = Encoding.Default.GetString(data);
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        #region Notify Property Changed

        /// <summary>
        /// Forwards to the base class's RaisePropertyChanged.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        #endregion

        #region Command DownloadButton

        private RelayCommand _DownloadButtonCommand;

        /// <summary>
        /// Created on first access; the same command instance is returned afterwards. The other
        /// commands below follow the same pattern.
        /// </summary>
        public ICommand DownloadButtonCommand
        {
            get
            {
                if (_DownloadButtonCommand != null) return _DownloadButtonCommand;

                _DownloadButtonCommand = new RelayCommand(OnDownloadButtonCommand);
                return _DownloadButtonCommand;
            }
        }

        /// <summary>
        /// Firmware items are saved to the configured firmware folder under the URL's file name.
        /// The desktop application asks the user for a folder first. In both cases the download is
        /// started only when a target path results.
        /// </summary>
        private void OnDownloadButtonCommand()
        {
            // A Download value that is empty or not an absolute URI throws here, and nothing in
            // this method catches it.
            var uri = new Uri(Download);
            switch (SoftwareItemID)
            {
                case Updates.SoftwareItemId.FirmwareLogger:
                case Updates.SoftwareItemId.FirmwareiPackAccess:
                case Updates.SoftwareItemId.FirmwareiPackGPS:
                    DownloadedFileName = Path.Combine(UserSettings.FirmwareFilePath.Value, Path.GetFileName(uri.LocalPath));
                    break;

                case Updates.SoftwareItemId.DesktopApplication:
                    string MyDownloads = string.Empty;
                    try
                    {
                        MyDownloads = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
                    }
                    catch
                    {
                    }
                    // If the Downloads folder cannot be resolved or does not exist, the dialog
                    // opens with no folder preselected.
                    if (!Directory.Exists(MyDownloads)) MyDownloads = string.Empty;

                    var fbd = new FolderBrowserDialog
                    {
                        ShowNewFolderButton = true,
                        Description = "Location to save Desktop Application Setup file.",
                        SelectedPath = MyDownloads
                    };

                    DialogResult result = fbd.ShowDialog();
                    // Cancelling returns before DownloadProgress is reset, so the earlier state
                    // stays visible.
                    if (result == DialogResult.Cancel)
                        return;
                    else
                    {
                        // An empty selection clears the path, so the download below is skipped.
                        if (fbd.SelectedPath == string.Empty)
                        {
                            DownloadedFileName = string.Empty;
                        }
                        else
                        {
                            DownloadedFileName = Path.Combine(fbd.SelectedPath, Path.GetFileName(uri.LocalPath));
                        }
                    }
                    break;
            }
            DownloadProgress = 0;
            // For an item ID that the switch does not handle, nothing is assigned, so the download
            // runs only if DownloadedFileName still holds an earlier path.
            if (DownloadedFileName != string.Empty)
            {
                IsDownloading = true;
                IsDownloaded = false;
                DownloadFileWebClient = new WebClient();
                // Both handlers are attached before the asynchronous start, so no progress or
                // completion event is missed.
                DownloadFileWebClient.DownloadFileCompleted += Completed;
                DownloadFileWebClient.DownloadProgressChanged += ProgressChanged;
                DownloadFileWebClient.CancelAsync();
                DownloadFileWebClient.DownloadFileAsync(new Uri(Download), DownloadedFileName);
            }
        }
        #endregion

        #region Command CancelButton

        private RelayCommand _CancelButtonCommand;

        public ICommand CancelButtonCommand
        {
            get
            {
                if (_CancelButtonCommand != null) return _CancelButtonCommand;

                _CancelButtonCommand = new RelayCommand(OnCancelButtonCommand);
                return _CancelButtonCommand;
            }
        }

        private void OnCancelButtonCommand()
        {
            // Without an active download the field is null and nothing happens. Otherwise
            // WebClient raises Completed with Cancelled set, and Completed removes the partial
            // file.
            if (DownloadFileWebClient != null)
            {
                DownloadFileWebClient.CancelAsync();
            }
        }
        #endregion

        #region Command ReleaseNotes

        private RelayCommand _ReleaseNotesCommand;

        public ICommand ReleaseNotesCommand
        {
            get
            {
                if (_ReleaseNotesCommand != null) return _ReleaseNotesCommand;

                _ReleaseNotesCommand = new RelayCommand(OnReleaseNotesCommand);
                return _ReleaseNotesCommand;
            }
        }

        private void OnReleaseNotesCommand()
        {
            ReleaseNotesDisplayed = !ReleaseNotesDisplayed;
        }
        #endregion

        #region Command DownloadedFileName

        private RelayCommand _DownloadedFileNameCommand;

        public ICommand DownloadedFileNameCommand
        {
            get
            {
                if (_DownloadedFileNameCommand != null) return _DownloadedFileNameCommand;

                _DownloadedFileNameCommand = new RelayCommand(OnDownloadedFileNameCommand);
                return _DownloadedFileNameCommand;
            }
        }

        private void OnDownloadedFileNameCommand()
        {
            // This only works for PCs where Windows Explorer is installed.
            try
            {
                // The path is quoted so that folders containing spaces are passed to Explorer as
                // one argument.
                string argument = $"/Select, \"{DownloadedFileName}\"";
                Process.Start(new ProcessStartInfo("Explorer.exe", argument));
            }
            catch (Exception)
            {
                // Any failure to start the process only shows this box; the exception is not
                // rethrown.
                MessageBox.Show("Unable to explorer");
            }
        }
        #endregion

        public string CurrentSoftwareVersion { get; set; }

        public Int64 SoftwareVersionNum
        {
            get { return Utilities.GetVersionNumFromVersionString(SoftwareVersion); }
        }

        public Int64 CurrentSoftwareVersionNum
        {
            get
            {
                return Utilities.GetVersionNumFromVersionString(CurrentSoftwareVersion);
            }
        }

        /// <summary>
        /// The comparison is strict, so an equal version does not count as newer.
        /// </summary>
        public Boolean IsNewer
        {
            get { return SoftwareVersionNum > CurrentSoftwareVersionNum; }
        }

        private string _Download = string.Empty;

        public Boolean ReleaseNotesExist { get { return !String.IsNullOrEmpty(ReleaseNotes); }}

        private string _ReleaseNotes = string.Empty;
        /// <summary>
        /// Raises three notifications because ReleaseNotesExist is derived from this value, and
        /// bound views of the displayed state refresh with it.
        /// </summary>
        public string ReleaseNotes
        {
            get { return _ReleaseNotes; }
            set 
            { 
                _ReleaseNotes = value;
                OnPropertyChanged("ReleaseNotes");
                OnPropertyChanged("ReleaseNotesExist");
                OnPropertyChanged("ReleaseNotesDisplayed");
            }
        }
        
        private Boolean _ReleaseNotesDisplayed;
        public Boolean ReleaseNotesDisplayed
        {
            get { return _ReleaseNotesDisplayed; }
            set
            {
                _ReleaseNotesDisplayed = value;
                OnPropertyChanged("ReleaseNotesDisplayed");
            }
        }
        
        private Boolean _IsDownloading;
        public Boolean IsDownloading
        {
            get { return _IsDownloading; }
            set 
            { 
                _IsDownloading = value;
                OnPropertyChanged("IsDownloading");
            }
        }
        
        private bool _IsDownloaded;
        public bool IsDownloaded
        {
            get { return _IsDownloaded; }
            set 
            { 
                _IsDownloaded = value;
                OnPropertyChanged("IsDownloaded");
            }
        }
        
        private int _DownloadProgress;
        public int DownloadProgress
        {
            get { return _DownloadProgress; }
            set 
            { 
                _DownloadProgress = value;
                OnPropertyChanged("DownloadProgress");
            }
        }
        
        /// <summary>
        /// Returns the last segment of the URL's path, without any query string: a path ending in
        /// /dl/setup.exe gives "setup.exe". An empty or unparsable Download gives an empty string.
        /// </summary>
        public string FileName
        {
            get
            {
                string TempString = string.Empty;
                if (!string.IsNullOrEmpty(Download))
                {
                    try
                    {
                        var uri = new Uri(Download);
                        TempString = Path.GetFileName(uri.LocalPath);
                    }
                    catch (Exception)
                    {
                    }
                }

                return TempString;
            }
        }
        
        /// <summary>
        /// Set when a download starts; Completed disposes it and sets it back to null.
        /// </summary>
        private WebClient DownloadFileWebClient;

        private string _DownloadedFileName = string.Empty;
        public string DownloadedFileName
        {
            get { return _DownloadedFileName; }
            set
            {
                _DownloadedFileName = value;
                OnPropertyChanged("DownloadedFileName");
            }
        }
        
        #region
        private void ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // WebClient reports this as a percentage from 0 to 100.
            DownloadProgress = e.ProgressPercentage;
        }
        #endregion

        #region
        /// <summary>
        /// On cancellation or error, the partial file is deleted (delete failures are ignored) and
        /// the path is cleared, so DownloadedFileName never points at an incomplete file. On
        /// success, the desktop application's folder is remembered. Both paths then end the
        /// download and release the client.
        /// </summary>
        private void Completed(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Cancelled || e.Error != null)
            {
                IsDownloaded = false;
                if (File.Exists(DownloadedFileName))
                {
                    try
                    {
                        File.Delete(DownloadedFileName);
                    }
                    catch
                    {
                    }
                }
                DownloadedFileName = string.Empty;
            }
            else
            {
                IsDownloaded = true;
                if (SoftwareItemID == Updates.SoftwareItemId.DesktopApplication)
                {
                    // Only the folder is saved, so "D:\Setups\setup.exe" stores "D:\Setups".
                    UserSettings.LastSoftwareUpdateDownloadFilePath.SetAndSave(Path.GetDirectoryName(DownloadedFileName));
                }
            }
            IsDownloading = false;
            DownloadFileWebClient.Dispose();
            DownloadFileWebClient = null;
        }
        #endregion
    }
}
