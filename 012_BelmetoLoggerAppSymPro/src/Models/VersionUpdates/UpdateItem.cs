using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;

namespace Belmeto.LoggerApp.SymPro.Models.VersionUpdates
{
    /// <summary>
    /// The class which represents a single update item from the CMS Section
    /// </summary>
    public class UpdateItem : ViewModelBase
    {
        /// <summary>
        /// The URL of the release notes
        /// </summary>
        private string releaseNotesURL;

        /// <summary>
        /// Gets or sets the URL of the Software Item releaseNotes
        /// </summary>
        /// <value>
        /// The release notes URL
        /// </value>
        public string ReleaseNotesURL
        {
            get { return this.releaseNotesURL; }
            set { this.releaseNotesURL = value; }
        }

        /// <summary>
        /// Gets or sets the target site.
        /// </summary>
        /// <value>
        /// The target site.
        /// </value>
        public static string TargetSite { get; set; }

        /// <summary>
        /// Gets or sets the software item identifier.
        /// </summary>
        /// <value>
        /// The software item identifier.
        /// </value>
        [JsonProperty(PropertyName = "SoftwareItemID")]
        public Updates.SoftwareItemId SoftwareItemID { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        [JsonProperty(PropertyName = "Title")]
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the update server version.
        /// </summary>
        /// <value>
        /// The update server version.
        /// </value>
        [JsonProperty(PropertyName = "SoftwareVersion")]
        public string UpdateServerVersion { get; set; }//This is the SoftwareVersion property!

        /// <summary>
        /// The item download url
        /// </summary>
        private string downloadUrl = string.Empty;

        /// <summary>
        /// Gets or sets the download.
        /// </summary>
        /// <value>
        /// The download.
        /// </value>
        [JsonProperty(PropertyName = "Download")]
        public string Download
        {
            get
            {
                return this.downloadUrl;
            }

            set
            {
                this.downloadUrl = value;

                if (this.downloadUrl != string.Empty)
                {
                    try
                    {
                        switch (this.SoftwareItemID)
                        {
                            case Updates.SoftwareItemId.FirmwareiPackGPS:
                                {
                                    this.ReleaseNotesURL = TargetSite + "api/ReleaseNotes/" + this.UpdateServerVersion + "/aacim_gps_";
                                    break;
                                }
                            case Updates.SoftwareItemId.FirmwareiPackAccess:
                                {
                                    this.ReleaseNotesURL = TargetSite + "api/ReleaseNotes/" + this.UpdateServerVersion + "/aacim_access_";
                                    break;
                                }
                            case Updates.SoftwareItemId.FirmwareLogger:
                                {
                                    this.ReleaseNotesURL = TargetSite + "api/ReleaseNotes/" + this.UpdateServerVersion + "/symphonie_ip_";
                                    break;
                                }
                            case Updates.SoftwareItemId.DesktopApplication:
                                {
                                    this.ReleaseNotesURL = TargetSite + "api/ReleaseNotes/" + this.UpdateServerVersion + "/dataview3_";
                                    break;
                                }
                            default:
                                {
                                    this.ReleaseNotesURL = string.Empty;
                                    break;
                                }
                        }

                        if (this.ReleaseNotesURL != string.Empty)
                        {
                            WebClient webClient = new WebClient();
                            Uri responseUri = new Uri(this.ReleaseNotesURL);
                            byte[] response = webClient.DownloadData(responseUri);

                            if (response != null && response.Length != 0)
                            {
                                this.ReleaseNotes = Encoding.Default.GetString(response);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// The item's current software version
        /// </summary>
        private string currentVersion;

        /// <summary>
        /// The item's release note
        /// </summary>
        private string releaseNotes = string.Empty;

        /// <summary>
        /// Indicates whether or not release notes are displayed
        /// </summary>
        private bool releaseNotesDisplayed;

        /// <summary>
        /// Indicates whether or not the file is currently being downloaded
        /// </summary>
        private bool isDownloading;

        /// <summary>
        /// Indicates whether or not the file has been downloaded
        /// </summary>
        private bool isDownloaded;

        /// <summary>
        /// The progress of the current download
        /// </summary>
        private int downloadProgress;

        /// <summary>
        /// The WebClient object that downloads the file
        /// </summary>
        private WebClient downloadFileClient;

        /// <summary>
        /// The file object downloaded
        /// </summary>
        private string downloadedFileName = string.Empty;

        /// <summary>
        /// The download button command
        /// </summary>
        private RelayCommand downloadButtonCommand;

        /// <summary>
        /// The cancel button command
        /// </summary>
        private RelayCommand cancelButtonCommand;

        /// <summary>
        /// The release notes command
        /// </summary>
        private RelayCommand releaseNotesCommand;

        /// <summary>
        /// The downloaded file name command
        /// </summary>
        private RelayCommand downloadedFileNameCommand;

        /// <summary>
        /// Gets or sets the current version.
        /// </summary>
        /// <value>
        /// The current version.
        /// </value>
        public string CurrentVersion
        {
            get { return this.currentVersion; }
            set { this.currentVersion = value; }
        }

        /// <summary>
        /// Gets the update server version num.
        /// </summary>
        /// <value>
        /// The update server version num.
        /// </value>
        public long UpdateServerVersionNum
        {
            get
            {
                return Belmeto.SymProCommon.Utilities.GetVersionNumFromVersionString(this.UpdateServerVersion);
            }
        }

        /// <summary>
        /// Gets the current software version number.
        /// </summary>
        /// <value>
        /// The current software version number.
        /// </value>
        public long CurrentSoftwareVersionNum
        {
            get
            {
                long currentVersionNum = 0;
                if (this.CurrentVersion != null)
                {
                    currentVersionNum = Belmeto.SymProCommon.Utilities.GetVersionNumFromVersionString(this.CurrentVersion);
                }

                return currentVersionNum;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is newer.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is newer; otherwise, <c>false</c>.
        /// </value>
        public bool IsNewer
        {
            get
            {
                if (this.SoftwareItemID == Updates.SoftwareItemId.DesktopApplication)
                {
                    return this.IsUpdateServerVersionNewer(this.CurrentVersion, this.UpdateServerVersion);
                }
                else
                {
                    return this.UpdateServerVersionNum > this.CurrentSoftwareVersionNum;
                }
            }
        }

        public bool IsUpdateServerVersionNewer(string currentApplicationVersion, string cmsApplicationVersion)
        {
            Version v1 = new Version(currentApplicationVersion);
            Version v2 = new Version(cmsApplicationVersion);

            switch (v1.CompareTo(v2))
            {
                case -1:
                    {
                        return true;
                    }

                case 0:
                    {
                        return false;
                    }

                case 1:
                    {
                        return false;
                    }

                default:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [release notes exist].
        /// </summary>
        /// <value>
        /// <c>true</c> if [release notes exist]; otherwise, <c>false</c>.
        /// </value>
        public bool ReleaseNotesExist
        {
            get { return !string.IsNullOrEmpty(this.ReleaseNotes); }
        }

        /// <summary>
        /// Gets or sets the release notes.
        /// </summary>
        /// <value>
        /// The release notes.
        /// </value>
        public string ReleaseNotes
        {
            get { return this.releaseNotes; }
            set
            {
                this.releaseNotes = value;
                this.OnPropertyChanged("ReleaseNotesExist");
                this.OnPropertyChanged("ReleaseNotes");
                this.OnPropertyChanged("ReleaseNotesDisplayed");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [release notes displayed].
        /// </summary>
        /// <value>
        /// <c>true</c> if [release notes displayed]; otherwise, <c>false</c>.
        /// </value>
        public bool ReleaseNotesDisplayed
        {
            get { return this.releaseNotesDisplayed; }
            set
            {
                this.releaseNotesDisplayed = value;
                this.OnPropertyChanged("ReleaseNotesDisplayed");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is downloading.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is downloading; otherwise, <c>false</c>.
        /// </value>
        public bool IsDownloading
        {
            get { return this.isDownloading; }
            set
            {
                this.isDownloading = value;
                this.OnPropertyChanged("IsDownloading");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is downloaded.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is downloaded; otherwise, <c>false</c>.
        /// </value>
        public bool IsDownloaded
        {
            get { return this.isDownloaded; }
            set
            {
                this.isDownloaded = value;
                this.OnPropertyChanged("IsDownloaded");
            }
        }

        /// <summary>
        /// Gets or sets the download progress.
        /// </summary>
        /// <value>
        /// The download progress.
        /// </value>
        public int DownloadProgress
        {
            get { return this.downloadProgress; }
            set
            {
                this.downloadProgress = value;
                this.OnPropertyChanged("DownloadProgress");
            }
        }

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        public string FileName
        {
            get
            {
                string fileName = string.Empty;
                if (!string.IsNullOrEmpty(this.Download))
                {
                    try
                    {
                        var uri = new Uri(this.Download);
                        fileName = Path.GetFileName(uri.LocalPath);
                    }
                    catch (Exception)
                    {
                    }
                }

                return fileName;
            }
        }

        /// <summary>
        /// Gets or sets the name of the downloaded file.
        /// </summary>
        /// <value>
        /// The name of the downloaded file.
        /// </value>
        public string DownloadedFileName
        {
            get
            {
                return this.downloadedFileName;
            }

            set
            {
                this.downloadedFileName = value;
                this.OnPropertyChanged("DownloadedFileName");
            }
        }

        /// <summary>
        /// Gets the download button command.
        /// </summary>
        /// <value>
        /// The download button command.
        /// </value>
        public ICommand DownloadButtonCommand
        {
            get
            {
                if (this.downloadButtonCommand != null)
                {
                    return this.downloadButtonCommand;
                }

                this.downloadButtonCommand = new RelayCommand(() => this.DownloadButtonCommandAction());

                return this.downloadButtonCommand;
            }
        }

        /// <summary>
        /// Determines the local file path and asks for confirmation before downloading
        /// </summary>
        private void DownloadButtonCommandAction()
        {
            var uri = new Uri(this.Download);

            switch (this.SoftwareItemID)
            {
                case Updates.SoftwareItemId.FirmwareLogger:
                case Updates.SoftwareItemId.FirmwareiPackAccess:
                case Updates.SoftwareItemId.FirmwareiPackGPS:
                    {
                        // Firmware updates are saved to with main directory which
                        // the application has access to
                        this.DownloadedFileName = Path.Combine(UserSettings.FirmwareFilePath.Value, Path.GetFileName(uri.LocalPath));
                        break;
                    }

                case Updates.SoftwareItemId.DesktopApplication:
                    {
                        string folderPath = string.Empty;

                        try
                        {
                            folderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Desktop");
                        }
                        catch
                        {
                        }

                        if (!Directory.Exists(folderPath))
                        {
                            folderPath = string.Empty;
                        }

                        using (var folderBrowserDialog = new FolderBrowserDialog())
                        {
                            folderBrowserDialog.ShowNewFolderButton = true;
                            folderBrowserDialog.Description = "Choose a folder to save the software update to.";
                            folderBrowserDialog.SelectedPath = folderPath;

                            if (folderBrowserDialog.ShowDialog() != DialogResult.Cancel)
                            {
                                if (folderBrowserDialog.SelectedPath == string.Empty)
                                {
                                    this.DownloadedFileName = string.Empty;
                                }
                                else
                                {
                                    this.DownloadedFileName = Path.Combine(folderBrowserDialog.SelectedPath, Path.GetFileName(uri.LocalPath));
                                }
                            }
                            else
                            {
                                return;
                            }
                        }

                        break;
                    }
            }

            // if user cancels file-save dialog, nothing is downloaded
            this.StartItemDownload();
        }

        /// <summary>
        /// Starts the item download.
        /// </summary>
        internal void StartItemDownload()
        {
            this.DownloadProgress = 0;

            if (this.DownloadedFileName != string.Empty)
            {
                this.IsDownloading = true;
                this.IsDownloaded = false;

                this.downloadFileClient = new WebClient();
                this.downloadFileClient.DownloadFileCompleted += this.DownloadFileClient_DownloadFileCompleted;
                this.downloadFileClient.DownloadProgressChanged += this.DownloadFileClient_DownloadProgressChanged;
                this.downloadFileClient.CancelAsync();
                this.downloadFileClient.DownloadFileAsync(new Uri(this.Download), this.DownloadedFileName);
            }
        }

        /// <summary>
        /// Gets the cancel button command.
        /// </summary>
        /// <value>
        /// The cancel button command.
        /// </value>
        public ICommand CancelButtonCommand
        {
            get
            {
                if (this.cancelButtonCommand != null)
                {
                    return this.cancelButtonCommand;
                }

                this.cancelButtonCommand = new RelayCommand(() => this.CancelButtonCommandAction());

                return this.cancelButtonCommand;
            }
        }

        /// <summary>
        /// Cancels an ongoing download
        /// </summary>
        private void CancelButtonCommandAction()
        {
            if (this.downloadFileClient != null)
            {
                // cancel means no file is left over
                this.downloadFileClient.CancelAsync();
            }
        }

        /// <summary>
        /// Gets the release notes command.
        /// </summary>
        /// <value>
        /// The release notes command.
        /// </value>
        public ICommand ReleaseNotesCommand
        {
            get
            {
                if (this.releaseNotesCommand != null)
                {
                    return this.releaseNotesCommand;
                }

                this.releaseNotesCommand = new RelayCommand(() => this.ReleaseNotesCommandAction());

                return this.releaseNotesCommand;
            }
        }

        /// <summary>
        /// Action to Toggle Release Notes Display
        /// </summary>
        private void ReleaseNotesCommandAction()
        {
            this.ReleaseNotesDisplayed = !this.ReleaseNotesDisplayed;
        }

        /// <summary>
        /// Gets the downloaded file name command.
        /// </summary>
        /// <value>
        /// The downloaded file name command.
        /// </value>
        public ICommand DownloadedFileNameCommand
        {
            get
            {
                if (this.downloadedFileNameCommand != null)
                {
                    return this.downloadedFileNameCommand;
                }

                this.downloadedFileNameCommand = new RelayCommand(() => this.DownloadedFileNameCommandAction());

                return this.downloadedFileNameCommand;
            }
        }

        /// <summary>
        /// Opens the windows explorer to the selected item
        /// </summary>
        private void DownloadedFileNameCommandAction()
        {
            try
            {
                //Open in explorer using the /n as the parameter for it to open a new window
                //and /select to highlight the downloaded file
                string argument = string.Format("/n /e, /select, \"{0}\"", this.DownloadedFileName);

                Process.Start(new ProcessStartInfo("Explorer.exe", argument));
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show("Could not Open Explorer.");
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// Handling for anytime the download's progress has changed
        /// </summary>
        /// <param name="sender">The event's sender</param>
        /// <param name="e">The progress change event arguments</param>
        private void DownloadFileClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            this.DownloadProgress = e.ProgressPercentage;
        }

        /// <summary>
        /// Handling for when the download is done
        /// </summary>
        /// <param name="sender">The event's sender</param>
        /// <param name="e">The event arguments</param>
        private void DownloadFileClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Cancelled || e.Error != null)
            {
                this.IsDownloaded = false;
                if (File.Exists(this.DownloadedFileName))
                {
                    try
                    {
                        File.Delete(this.DownloadedFileName);
                    }
                    catch { }
                }

                this.DownloadedFileName = string.Empty;
            }
            else
            {
                this.IsDownloaded = true;
                if (this.SoftwareItemID == Updates.SoftwareItemId.DesktopApplication)
                {
                    UserSettings.LastSoftwareUpdateDownloadFilePath.SetAndSave(Path.GetDirectoryName(this.DownloadedFileName));
                }
            }

            this.IsDownloading = false;
            this.downloadFileClient.Dispose();
            this.downloadFileClient = null;
        }
    }
}
