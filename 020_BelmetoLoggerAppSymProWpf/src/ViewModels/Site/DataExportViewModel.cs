using Belmeto.LoggerApp.SymPro.Models;
namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site
{
    using Enums = Belmeto.SymProCommon.Enums;
    using Belmeto.LoggerApp.SymPro.Export;
    using Belmeto.LoggerApp.SymPro.Interfaces;
    using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
    using Belmeto.LoggerApp.SymPro.Wpf.Models;
    using Belmeto.SymProCommon;
    using Belmeto.SymProCommon.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Threading.Tasks;
    using System.ComponentModel.DataAnnotations;
    using Belmeto.Logger.Export.SymphoniePro.ExportFormatters;


    /// <summary>
    /// Binds data for the Export Data View.
    /// </summary>
    public class DataExportViewModel : BaseViewModel
    {
        /// <summary>
        /// A value indicating that the application mode is Autonomous.
        /// </summary>
        private readonly bool _SilentMode;

        /// <summary>
        /// Start of data available.
        /// </summary>
        private DateTime? _FirstPackageInLocalTime;

        /// <summary>
        /// End of data available.
        /// </summary>
        private DateTime? _LastPackageInLocalTime;

        /// <summary>
        ///  Symphonie Pro Site.
        /// </summary>
        private ISymPROSite _SymPROSite;

        /// <summary>
        /// Text that reflects what data is available to export.
        /// </summary>
        private string _AvailableExportData;

        /// <summary>
        /// Backing store for ExportStart.
        /// </summary>
        private DateTime? _ExportStart;

        /// <summary>
        /// Backing store for ExportStop.
        /// </summary>
        private DateTime? _ExportStop;

        /// <summary>
        /// Backing store for <see cref="ExportTypeList"/> property.
        /// </summary>
        private List<ExportClassItem> _ExportTypeList;

        /// <summary>
        /// Backing store for <see cref="ExportClass"/> property.
        /// </summary>
        private ExportClassItem _ExportClass;

        /// <summary>
        /// A value indicating the DataExport Advanced Export option
        /// </summary>
        private bool _Advancedmode;

        /// <summary>
        /// A value indicating whether data matching the file should be filtered against available packets.
        /// </summary>
        private bool _ApplyFilters = true;

        /// <summary>
        /// Backing store for <see cref="ExportFile"/> property.
        /// </summary>
        private string _ExportFile;

        /// <summary>
        /// Path of the exported file.
        /// </summary>
        private string _DownloadedFile;

        /// <summary>
        /// Backing store for <see cref="DownloadedFileName"/> property.
        /// </summary>
        private string _DownloadedFileName;

        /// <summary>
        /// Export Mode
        /// </summary>
        private ExportModeDetail _ExportMode = new ExportModeDetail(Belmeto.SymProCommon.Enums.ExportMode.All);

        /// <summary>
        /// Backing store for <see cref="ExportModeList"/> property.
        /// </summary>
        private List<ExportModeDetail> _ExportModeList;

        /// <summary>
        /// A value indicating whether the DownloadedFile should be visible.
        /// </summary>
        private bool _DownloadPaneVisible;

        /// <summary>
        /// A value indicating whether or not data is available to be downloaded.
        /// </summary>
        private bool _DataAvailable = true;

        /// <summary>
        /// Backing store for the ExportConfigurationFactory property.
        /// </summary>
        private IExportConfigurationFactory _exportConfigurationFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataExportViewModel"/> class.
        /// </summary>
        /// <param name="mode">The Application Mode.</param>
        public DataExportViewModel(ApplicationMode mode)
        {
            // This flag is passed through to ExportDataAsync with every export.
            _SilentMode = mode.Equals(ApplicationMode.Autonomous);

            // Register Messengers
            this.MessengerInstance.Register<bool>(this, MessengerType.GetLocalSiteDetails, this.UpdateLocalSiteDetails);
            this.MessengerInstance.Register<ObservableCollection<AdvancedMode>>(
                this,
                MessengerType.AdvancedModeChange,
                this.HandleAdvancedModeChange);
            this.MessengerInstance.Register<string>(this, MessengerType.ExportDataComplete, this.HandleExportDataComplete);
            this.MessengerInstance.Register<Tuple<ISymPROSite, bool>>(this, MessengerType.SiteInfoChanged, this.HandleSiteInfoChanged);
            this.MessengerInstance.Register<bool>(this, MessengerType.LanguageChanged, this.HandleLanguageChanged);
        }
        /// <summary>
        /// Turn off subscriptions.
        /// </summary>
        public override void Uninitialize()
        {
            // Each Unregister below must match its Register in the constructor by message type,
            // token and handler. Otherwise, this instance remains a messenger recipient after it
            // is closed.
            base.Uninitialize();

            // Unregister Messengers
            this.MessengerInstance.Unregister<bool>(this, MessengerType.GetLocalSiteDetails, this.UpdateLocalSiteDetails);
            this.MessengerInstance.Unregister<ObservableCollection<AdvancedMode>>(
                this,
                MessengerType.AdvancedModeChange,
                this.HandleAdvancedModeChange);
            this.MessengerInstance.Unregister<string>(this, MessengerType.ExportDataComplete, this.HandleExportDataComplete);
            this.MessengerInstance.Unregister<Tuple<ISymPROSite, bool>>(this, MessengerType.SiteInfoChanged, this.HandleSiteInfoChanged);
            this.MessengerInstance.Unregister<bool>(this, MessengerType.LanguageChanged, this.HandleLanguageChanged);
        }

        /// <summary>
        /// Gets or sets the Symphonie Pro site.
        /// </summary>
        public ISymPROSite SymPROSite
        {
            get
            {
                return _SymPROSite;
            }

            set
            {
                this._SymPROSite = value;
                RaisePropertyChanged(() => SymPROSite);
            }
        }

        /// <summary>
        /// Gets or sets the text that reflects what data is available to export.
        /// </summary>
        public string AvailableExportData
        {
            get
            {
                return this._AvailableExportData;
            }

            set
            {
                if (value == _AvailableExportData)
                {
                    return;
                }

                this._AvailableExportData = value;
                this.RaisePropertyChanged("AvailableExportData");
            }
        }

        /// <summary>
        /// Gets or sets the start date of the data to export.
        /// </summary>
        public DateTime? ExportStart
        {
            get
            {
                return _ExportStart;
            }

            set
            {
                if (value == this._ExportStart)
                {
                    return;
                }

                _ExportStart = value;
                this.RaisePropertyChanged("ExportStart");
            }
        }

        /// <summary>
        /// Gets or sets the end date of the data to export.
        /// </summary>
        public DateTime? ExportStop
        {
            get
            {
                return _ExportStop;
            }

            set
            {
                if (value == this._ExportStop)
                {
                    return;
                }
             
                _ExportStop = value;
                this.RaisePropertyChanged("ExportStop");
            }
        }

        /// <summary>
        /// Gets or sets the list of available data export types.
        /// </summary>
        public List<ExportClassItem> ExportTypeList
        {
            get
            {
                // The list is built lazily so that assigning null, as HandleLanguageChanged does,
                // forces the display strings to be rebuilt in the current language.
                if (_ExportTypeList == null)
                {
                    _ExportTypeList = new List<ExportClassItem>();

                    foreach (string itemDescription in Enum.GetNames(typeof(Belmeto.SymProCommon.DataExportClass)))
                    {
                        Belmeto.SymProCommon.DataExportClass enumValue;
                        // The name comes from Enum.GetNames of the same enum, so the parse cannot
                        // fail here.
                        Enum.TryParse(itemDescription, out enumValue);

                        if (AllowedExportClasses(enumValue))
                        {
                            var item = new ExportClassItem(enumValue, App.GetUIString(enumValue.GetResourceKeyID(), false));
                            _ExportTypeList.Add(item);
                        }
                    }
                }
                
                return _ExportTypeList;
            }

            set
            {
                _ExportTypeList = value;
                this.RaisePropertyChanged("ExportTypeList");
            }
        }

        private bool AllowedExportClasses(Belmeto.SymProCommon.DataExportClass exportClass)
        {
            if (exportClass == Belmeto.SymProCommon.DataExportClass.Formatted || 
                exportClass == Belmeto.SymProCommon.DataExportClass.RawPackets ||
                exportClass == Belmeto.SymProCommon.DataExportClass.RawData || 
                exportClass == Belmeto.SymProCommon.DataExportClass.ParsedPackets )
            {
                return true;
            }
            else 
            { 
                return false; 
            };
        }
    

        /// <summary>
        /// Gets or sets the export class of the data to export.
        /// </summary>
        public ExportClassItem ExportClass
        {
            get
            {
                if (_ExportClass == null)
                {
                    // This is the default selection when nothing has been chosen yet. It stays
                    // null if Formatted is ever excluded from AllowedExportClasses.
                    _ExportClass = this.ExportTypeList.Find(i => i.Enum == Belmeto.SymProCommon.DataExportClass.Formatted);
                }

                return this._ExportClass;
            }

            set
            {
                if (value == this._ExportClass)
                {
                    return;
                }

                // Save previous ExportMode
                var previousExportMode = this.ExportMode;

                this._ExportClass = value;

                // Update ExportModeList to filter the items based on the SelectedClass.
                ExportModeList = FilterExportModes();

                // Reset ExportMode if ExportMode is not supported in the updated ExportModeList.
                if (!this._ExportModeList.Contains(previousExportMode))
                {
                    this.ExportMode = this._ExportModeList.First();
                }

                // Update UI
                this.RaisePropertyChanged("ExportClass");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not files should be filtered against available data.
        /// </summary>
        public bool ApplyFilters
        {
            get
            {
                return this._ApplyFilters;
            }

            set
            {
                if (value == this._ApplyFilters)
                {
                    return;
                }

                this._ApplyFilters = value;
                RaisePropertyChanged("ApplyFilters");
            }
        }

        /// <summary>
        /// Gets or sets the ExportMode.
        /// </summary>
        public ExportModeDetail ExportMode
        {
            get
            {
                return this._ExportMode;
            }

            set
            {
                this._ExportMode = value;
                this.RaisePropertyChanged("ExportMode");
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether or not the Export Data Advanced Mode.
        /// </summary>
        public bool AdvancedMode
        {
            get
            {
                return _Advancedmode;
            }

            set
            {
                this._Advancedmode = value;
                RaisePropertyChanged("AdvancedMode");
            }
        }

        /// <summary>
        /// Gets or sets the data destination for data export.
        /// </summary>
        public string ExportFile
        {
            get
            {
                return this._ExportFile;
            }

            set
            {
                this._ExportFile = value;
                this.RaisePropertyChanged("ExportFile");
                // ExportFileName is derived from ExportFile, so both are raised together.
                this.RaisePropertyChanged("ExportFileName");
            }
        }

        /// <summary>
        /// Gets the name of the data destination for data export.
        /// </summary>
        public string ExportFileName
        {
            get
            { 
                return Path.GetFileName(this.ExportFile);
            }
        }

        /// <summary>
        /// Gets or sets the path of the exported file.
        /// </summary>
        public string DownloadedFile
        {
            get
            {
                return _DownloadedFile;
            }

            set
            {
                if (value == _DownloadedFile)
                {
                    return;
                }

                _DownloadedFile = value;
                this.RaisePropertyChanged("DownloadedFile");
                this.RaisePropertyChanged("DownloadedFileName");
            }
        }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        public string DownloadedFileName
        {
            get
            {
                return Path.GetFileName(_DownloadedFile);
            }

            set
            {
                if (value == _DownloadedFileName)
                {
                    return;
                }

                _DownloadedFileName = value;
                // This raises "FileName", not "DownloadedFileName". The getter reads the name from
                // _DownloadedFile and not from the value stored here.
                this.RaisePropertyChanged("FileName");
            }
        }

        /// <summary>
        /// Gets or sets the list of available data export modes.
        /// </summary>
        public List<ExportModeDetail> ExportModeList
        {
            get
            {
                // The getter always builds a fresh list from the current ExportClass. Because of
                // this, the value stored by the setter is used only by the ExportClass setter.
                return FilterExportModes();
            }

            set
            {
                this._ExportModeList = value;
                this.RaisePropertyChanged("ExportModeList");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the DownloadedFile box should be shown.
        /// </summary>
        public bool DownloadPaneVisible
        {
            get
            {
                return this._DownloadPaneVisible;
            }

            set
            {
                this._DownloadPaneVisible = value;
                this.RaisePropertyChanged("DownloadPaneVisible");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not data is available to be downloaded.
        /// </summary>
        public bool DataAvailable
        {
            get
            {
                return this._DataAvailable;
            }

            set
            {
                if (value == _DataAvailable)
                {
                    return;
                }

                _DataAvailable = value;
                RaisePropertyChanged("DataAvailable");
            }
        }

        /// <summary>
        /// Gets or sets the ExportConfigurationFactory.
        /// </summary>
        internal IExportConfigurationFactory ExportConfigurationFactory
        {
            get 
            {
                if (this._exportConfigurationFactory != null)
                {
                    return this._exportConfigurationFactory;
                }

                this._exportConfigurationFactory = new Belmeto.LoggerApp.SymPro.Export.ExportConfigurationFactory();
                // Validation failures are logged as warnings only, so invalid configuration files
                // do not stop the export dialog.
                this._exportConfigurationFactory.ConfigurationValidationFailed += this.OnExportConfigurationValidationFailed;

                // The configurations are loaded once when the factory is first created.
                // BuildExportSaveAsFilter loads them again for each export of formatted data.
                string configurationFilePath = UserSettings.BelmetoExportConfigFilePath.Value;
                this._exportConfigurationFactory.LoadConfigurations(configurationFilePath);

                return this._exportConfigurationFactory;
            }

            set
            {
                this._exportConfigurationFactory = value;
            }
        }

        /// <summary>
        /// Gets the export command.
        /// </summary>
        public System.Windows.Input.ICommand ExportCommand
        {
            get
            {
                // The command is created once and cached. Its async lambda runs as a
                // fire-and-forget handler, so an exception that escapes ExportAsync is not
                // observed by the command.
                return this._ExportCommand ?? (this._ExportCommand = new GalaSoft.MvvmLight.Command.RelayCommand(async () => { await ExportAsync(); }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand _ExportCommand;

        /// <summary>
        /// Exports the Site data to a file chosen by the user.
        /// </summary>
        internal async Task ExportAsync()
        {
            // Check to ensure start time must be less than or equal to Stop Time
            if (ExportStart > ExportStop)
            {
                SymProAppContext.Instance.ShowMessageBox(App.GetUIString("ExportValidateDate", false), App.GetUIString("ExportValidateDateCaption", false));
                return;
            }

            // The suggested name is rebuilt from the current class, filter flag and dates right
            // before the dialog opens. This means the dialog never shows a name left over from
            // earlier choices.
            UpdateExportFilePath(ExportStart, ExportStop);

            // This throws if ExportFile is null. That happens when no site is set, because
            // UpdateExportFilePath then returns without assigning a path.
            var exportFileInfo = new FileInfo(ExportFile);

            List<string> exportSaveAsFileList = BuildExportSaveAsFilter();

            // Configure save file dialog box
            var dlg = new SaveFileDialog()
            {
                FileName = exportFileInfo.Name,
                Title = App.GetUIString("SelectDestination", false),
                Filter = string.Join("|", exportSaveAsFileList)
            };

            if (exportFileInfo.Directory != null)
            {
                dlg.InitialDirectory = exportFileInfo.Directory.FullName;
            }

            // Show save file dialog box
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // This is true when the user picked a path other than the suggested one. That is
                // either a different folder or a different name than the one UpdateExportFilePath
                // produced.
                bool removeSecurity = this.ExportFile != dlg.FileName;  
                int index = dlg.FilterIndex;
                var outputConfiguration = new Belmeto.Logger.Export.SymphoniePro.ExportFormatters.ExportConfiguration();
                // The dialog filter always starts with the text and all-files entries, so
                // FilterIndex 1 and 2 keep the default configuration. From index 3 on, each entry
                // maps to one loaded configuration. For example, index 4 selects Configurations
                // element 1.
                if (exportSaveAsFileList.Count > 2 && index > 2)
                {
                    // This depends on Configurations keeping the same order and count as when
                    // BuildExportSaveAsFilter listed them a moment earlier. If they differ,
                    // ElementAt selects the wrong entry or throws.
                    outputConfiguration = this.ExportConfigurationFactory.Configurations.ElementAt(index - 3);
                }

                // Set file name with full directory path
                this.ExportFile = dlg.FileName;
                
                try
                {
                    this.MessengerInstance.Send(App.GetUIString("Exporting", false), MessengerType.UpdateProgressText);
                    try
                    {
                        // The existing file is removed before exporting. If the delete or the
                        // export itself throws, the user only sees the generic "UnableToOverwrite"
                        // message.
                        if (File.Exists(this.ExportFile))
                        {
                            File.Delete(this.ExportFile);
                        }

                        // The pane is hidden until HandleExportDataComplete reports the new file.
                        // This keeps the link to a previous export from being shown while the new
                        // one runs.
                        this.DownloadPaneVisible = false;

                        // Initiate export
                        await SymProAppContext.Instance.ExportDataAsync(this.SymPROSite,  this.ExportFile, this.ExportStart, this.ExportStop, this.ExportClass.Enum, this.ApplyFilters, this.ExportMode, removeSecurity, this._SilentMode, outputConfiguration);
                    }
                    catch
                    {
                        SymProAppContext.Instance.ShowMessageBox(App.GetUIString("UnableToOverwrite", false));
                    }
                }
            finally
                {
                    // The progress text is cleared whether the export succeeded, failed or threw.
                    this.MessengerInstance.Send(true, MessengerType.ClearProgressText);
                }
            }
        }


        /// <summary>
        /// Handler for the Advanced Mode Update of Data Export tab.
        /// </summary>
        /// <param name="modes">List of AdvancedModes.</param>
        private void HandleAdvancedModeChange(System.Collections.ObjectModel.ObservableCollection<AdvancedMode> modes)
        {
            // Advanced export is on only while the collection includes the nrgexport code.
            this.AdvancedMode = modes.Any(x => x.Code == Belmeto.LoggerApp.SymPro.Wpf.AppCode.BELMETOAdvancedMode.nrgexport);
        }

        /// <summary>
        /// Sets the ISymPROSite to the DataExportViewModel and Get's the ISymPRO site Location and Time Zone.
        /// </summary>
        /// <param name="symPROSite">The SymPROSite.</param>
        public void InitializeDataExportViewModel(ISymPROSite symPROSite)
        {
            this.SymPROSite = symPROSite;

            this.DownloadPaneVisible = false;
            _FirstPackageInLocalTime = null;
            _LastPackageInLocalTime = null;
            AdvancedMode = SymProAppContext.Instance.AdvancedModeCollection.Any(x => x.Code == Belmeto.LoggerApp.SymPro.Wpf.AppCode.BELMETOAdvancedMode.nrgexport);


            this.ExportStart = null;
            this.ExportStop = null;

            // The package times are cleared first, so that after this call they reflect only the
            // new site. They stay null if the site has no data store.
            UpdateLocalSiteDetails(true);

            // This runs after UpdateLocalSiteDetails so that the suggested name uses the site's
            // actual first and last package dates.
            UpdateExportFilePath(_FirstPackageInLocalTime, _LastPackageInLocalTime);
        }

        /// <summary>
        /// Update the local Site details with Site Time and Min & Max times.
        /// </summary>
        /// <param name="isFirstEvent">First event check.</param>
        private void UpdateLocalSiteDetails(bool isFirstEvent)
        {
            // When there is no data store, no data is reported as available and the package
            // times stay as they were.
            if (SymPROSite.HasDataStore())
            {
                // Stored timestamps are shifted by the site's time zone offset in hours to give
                // local time. For example, 10:00 with an offset of -5 becomes 05:00.
                _FirstPackageInLocalTime = SymPROSite.DataStore.FirstPackageTimestamp?.AddHours(SymPROSite.CommonDescriptor.Location.TimeZoneOffset);
                _LastPackageInLocalTime = SymPROSite.DataStore.LastPackageTimestamp?.AddHours(SymPROSite.CommonDescriptor.Location.TimeZoneOffset);

                // Both ends are needed to show a range. A store with only one timestamp is treated
                // as having no data.
                if (_FirstPackageInLocalTime.HasValue && _LastPackageInLocalTime.HasValue)
                {
                    this.DataAvailable = true;
                    this.AvailableExportData = string.Format(
                        App.GetUIString("DataAvailableFrom", false),
                        _FirstPackageInLocalTime.Value.ToString("yyyy-MM-dd"),
                        _LastPackageInLocalTime.Value.ToString("yyyy-MM-dd"));
                }
                else
                {
                    this.DataAvailable = false;
                    this.AvailableExportData = App.GetUIString("NoDataAvailable", false);
                }
            }
            else
            {
                this.DataAvailable = false;
                this.AvailableExportData = App.GetUIString("NoDataAvailable", false);
            }
        }


        /// <summary>
        /// Generates a default export file path based on a default fileName.
        /// </summary>
        /// <param name="exportStart">The start date for the export..</param>
        /// <param name="exportStop">The end date for the export.</param>
        public void UpdateExportFilePath(DateTime? exportStart, DateTime? exportStop)
        {
            if (SymPROSite == null)
            {
                return;
            }

            // Use the DataStore's descriptor when a data store exists, else the CommonDescriptor.
            var siteDescription = SymPROSite.HasDataStore()
                ? SymPROSite.DataStore.Descriptor.Identification
                : SymPROSite.CommonDescriptor.Identification;

            // The fallback order is the explicit date, then the first or last package time, then
            // today. So a site without data gets today's date on both ends.
            DateTime start = exportStart ?? (_FirstPackageInLocalTime ?? DateTime.Today);
            DateTime stop = exportStop ?? (_LastPackageInLocalTime ?? DateTime.Today);
            string startDate = start.ToString("yyyy.MM.dd");
            string stopDate = stop.ToString("yyyy.MM.dd");

            string expPath = UserSettings.ExportFilePath.Value;

            // For example, site 42, described as "Hill A", exporting formatted and filtered data
            // from 2023.01.02 to 2023.02.03, gives a name that starts with 000042_, then the
            // path-safe description, the class description, and 2023.01.02-2023.02.03.txt. When
            // filters are off, "Not Filtered_" is inserted before the start date.
            this.ExportFile = string.Format(
                @"{0}\{1}_{2}_{3}_{4}{5}-{6}.txt",
                expPath,
                siteDescription.SiteNumber.ToString("000000"),
                siteDescription.SiteDescription.MakePathSafe(),
                ExportClass.Enum.Description(),
                ApplyFilters ? string.Empty : "Not Filtered_",
                startDate,
                stopDate);
        }

        /// <summary>
        /// Handle the soft selection of a site.
        /// </summary>
        /// <param name="tuple">Tuple of Site instance and bool indicates hash code from hyperlink.</param>
        public void HandleSiteInfoChanged(Tuple<ISymPROSite, bool> tuple)
        {
            SymPROSite = tuple.Item1;
            // Passing null makes the name fall back to the package times, which are still those of
            // the previous site because UpdateLocalSiteDetails is not called here.
            UpdateExportFilePath(null, null);
        }

        /// <summary>
        /// Handle the Language changed event.
        /// </summary>
        /// <param name="message">Boolean message.</param>
        public void HandleLanguageChanged(bool message)
        {
            var previousExportClass = this.ExportClass;

            // Reset ExportTypeList
            this.ExportTypeList = null;

            // Update ExportClass
            foreach (var item in this.ExportTypeList)
            {
                if (item.Enum == previousExportClass.Enum)
                {
                    this.ExportClass = item;
                    break;
                }
            }
        }


        /// <summary>
        /// Filter export modes based on selected ExportClass
        /// </summary>
        /// <returns>Filtered list of export modes</returns>
        private List<ExportModeDetail> FilterExportModes()
        {
            List<ExportModeDetail> exportMode = new List<ExportModeDetail>();

            switch (ExportClass.Enum)
            {
                case Belmeto.SymProCommon.DataExportClass.Formatted:
                    exportMode.Add(new ExportModeDetail(Belmeto.SymProCommon.Enums.ExportMode.All));
                    exportMode.Add(new ExportModeDetail(Belmeto.SymProCommon.Enums.ExportMode.TimeHistory));
                    exportMode.Add(new ExportModeDetail(Belmeto.SymProCommon.Enums.ExportMode.DailySummary));
                    exportMode.Add(new ExportModeDetail(Belmeto.SymProCommon.Enums.ExportMode.Alarms));
                    break;

                case Belmeto.SymProCommon.DataExportClass.RawPackets:
                    exportMode.Add(new ExportModeDetail(Belmeto.SymProCommon.Enums.ExportMode.All));
                    break;
                case Belmeto.SymProCommon.DataExportClass.ParsedPackets:
                // ParsedPackets and RawData share the same two modes.
                case Belmeto.SymProCommon.DataExportClass.RawData: // Raw Data
                    exportMode.Add(new ExportModeDetail(Belmeto.SymProCommon.Enums.ExportMode.XO2));
                    exportMode.Add(new ExportModeDetail(Belmeto.SymProCommon.Enums.ExportMode.NovaONE));
                    break;
            }

            return exportMode;
        }

        /// <summary>
        /// Method to build export saveAs filter
        /// </summary>
        /// <returns>Export saveAs file list</returns>
        internal List<string> BuildExportSaveAsFilter()
        {
            var exportSaveAsFileList = new List<string>();
            exportSaveAsFileList.Add(Properties.Resources.TextFiles + "|" + Properties.Resources.TextExtension);
            exportSaveAsFileList.Add(Properties.Resources.AllFiles + "|" + Properties.Resources.AllFilesExtension);

            if (ExportClass.Enum.Equals(Belmeto.SymProCommon.DataExportClass.Formatted))
            {
                // Add user defined export configuration files
                this.ExportConfigurationFactory.LoadConfigurations(UserSettings.BelmetoExportConfigFilePath.Value);
                foreach (var configuration in this.ExportConfigurationFactory.Configurations)
                {
                    // Each entry adds a display name and pattern pair. The entries are joined with
                    // "|" into the filter string of the dialog.
                    exportSaveAsFileList.Add(configuration.FileName + "|" + configuration.Description.OutputExtension);
                }
            }

            return exportSaveAsFileList;
        }

        /// <summary>
        /// Handle the export complete event messenger
        /// </summary>
        /// <param name="export">file path</param>
        private void HandleExportDataComplete(string export)
        {
            this.DownloadedFile = export;

            // enable visibility of download pane
            this.DownloadPaneVisible = true;
        }

        private void OnExportConfigurationValidationFailed(object sender, ConfigValidationFailureEventArgs args)
        {
            SymProAppContext.Instance.Messagelogger.LogWarningMessage(args.Message);
        }
    }
}
