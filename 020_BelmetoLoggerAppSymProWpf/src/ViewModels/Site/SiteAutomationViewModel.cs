/*
 * Edits a site's automation settings: UpdateAutomationSettings copies the stored auto-action
 * settings from Site.DataStore into bindable properties, and OnSaveInfo writes them back.
 * Equipment display strings are rebuilt from CommonDescriptor.LastKnownEquipment whenever the site
 * reports a refresh or a CollectCurrentInfoFromLog message arrives. Unsaved-change tracking comes
 * from DirtyableObject. The constructor loads settings before SetWatchProperties, so the watched
 * starting values are the stored ones, and OnCancelChanges restores watched properties through
 * reflection. Site event handlers and the messenger registration are attached in the constructor
 * and must be released through Dispose.
 */
using System;
using System.IO;
using System.Windows.Input;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Objects;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Models;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site
{
    /// <summary>
    /// The Site events hold references to this instance's handlers, so the owner has to call
    /// Dispose to let it go.
    /// </summary>
    public class SiteAutomationViewModel : DirtyableObject, IDisposable
    {
        #region Fields

        /// <summary>
        /// Backing site for every read and write; it is dereferenced without null checks, so the
        /// constructor needs a non-null site.
        /// </summary>
        private ISymPROSite _Site;
        private string _IpackFWPath;
        private string _LoggerFWPath;
        private string _LoggerFWVersion;
        private string _IpackFWVersion;
        private string _LoggerSerialNum;
        private string _LoggerModel;
        private string _IpackModel;
        private string _IpackSerialNum;
        private string _LogFile;
        private string _LogFileName;
        private bool _RetrieveAllUnsent;
        private bool _ImportRetrieved;
        private bool _UpgradeLoggerFW;
        private bool _UpgradeIpackFW;
        private bool _DisconnectedAfterAutomationActions;
        private string _LastAutomationSummary;
        /// <summary>
        /// Null means no cutoff date is stored for file retrieval.
        /// </summary>
        private DateTime? _EarliestFileToRetrieveDate;

        /// <summary>
        /// Commands are created lazily in their getters, so each view model hands out one instance
        /// per command.
        /// </summary>
        private RelayCommand _SaveAutomationCommand;
        private RelayCommand _CancelChangesCommand;
        private RelayCommand _OpenIPackFWCommand;
        private RelayCommand _OpenLoggerFWCommand;
        private RelayCommand<object> _HelpClickCommand;

        #endregion

        #region Constructors

        public SiteAutomationViewModel(ISymPROSite site)
        {
            Site = site;

            // Handlers are attached before RefreshLastKnownEquipmentInfo, so any
            // LastKnownEquipmentInfoRefreshed raised by that refresh is already handled.
            Site.LastKnownEquipmentInfoRefreshed += LastKnownEquipmentInfoRefreshHandler;
            Site.CommonDescriptorUpdatedEvent += CommonDescriptorUpdatedHandler;

            Site.RefreshLastKnownEquipmentInfo();
            // Settings are loaded before SetWatchProperties so the watch list starts from the
            // stored values rather than defaults.
            UpdateAutomationSettings();

            DirtyMessageType = MessengerType.AutomationSettingsChanged;
            SetWatchProperties();

            // remove the old, put the new one in
            Messenger.Default.Unregister<bool>(this, MessengerType.CollectCurrentInfoFromLog, CallReload);
            // The bool payload is ignored; any CollectCurrentInfoFromLog message triggers
            // CallReload.
            Messenger.Default.Register<bool>(this, MessengerType.CollectCurrentInfoFromLog, CallReload);
        }

        /// <summary>
        /// Undoes each subscription made by the constructor and SetWatchProperties; Site itself is
        /// left in place.
        /// </summary>
        public void Dispose()
        {
            Site.LastKnownEquipmentInfoRefreshed -= LastKnownEquipmentInfoRefreshHandler;
            Site.CommonDescriptorUpdatedEvent -= CommonDescriptorUpdatedHandler;

            // This is the handler SetWatchProperties attached to this object's own
            // PropertyChanged.
            this.PropertyChanged -= DirtyableObject_PropertyChanged;

            Messenger.Default.Unregister<bool>(this, MessengerType.CollectCurrentInfoFromLog, CallReload);
        }

        /// <summary>
        /// Refreshes the site's equipment info, then runs the handler directly with null arguments,
        /// which it ignores. The display strings are therefore rebuilt even if the refresh does not
        /// raise the event.
        /// </summary>
        private void CallReload(bool unused)
        {
            Site.RefreshLastKnownEquipmentInfo();
            LastKnownEquipmentInfoRefreshHandler(null, null);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The ISymProSite for this view model 
        /// </summary>
        public ISymPROSite Site
        {
            get
            {
                return _Site;
            }
            set
            {
                _Site = value;
                this.RaisePropertyChanged("Site");
            }
        }

        /// <summary>
        /// Read through to the site on every access, so it always reflects the site's current
        /// descriptor and may be null.
        /// </summary>
        public CommonDescriptor CommonDescriptor
        {
            get
            {
                return _Site.CommonDescriptor;
            }
        }

        public string IpackFWPath
        {
            get
            {
                return _IpackFWPath;
            }
            set
            {
                _IpackFWPath = value;
                this.RaisePropertyChanged("IpackFWPath");
            }
        }

        public string LoggerFWPath
        {
            get
            {
                return _LoggerFWPath;
            }
            set
            {
                _LoggerFWPath = value;
                this.RaisePropertyChanged("LoggerFWPath");
            }
        }

        public string LoggerFWVersion
        {
            get
            {
                return _LoggerFWVersion;
            }
            set
            {
                _LoggerFWVersion = value;
                this.RaisePropertyChanged("LoggerFWVersion");
            }
        }

        public string IpackFWVersion
        {
            get
            {
                return _IpackFWVersion;
            }
            set
            {
                _IpackFWVersion = value;
                this.RaisePropertyChanged("IpackFWVersion");
            }
        }

        public string LoggerSerialNum
        {
            get
            {
                return _LoggerSerialNum;
            }
            set
            {
                _LoggerSerialNum = value;
                this.RaisePropertyChanged("LoggerSerialNum");
            }
        }

        public string LoggerModel
        {
            get
            {
                return _LoggerModel;
            }
            set
            {
                _LoggerModel = value;
                this.RaisePropertyChanged("LoggerModel");
            }
        }

        public string IpackModel
        {
            get
            {
                return _IpackModel;
            }
            set
            {
                _IpackModel = value;
                this.RaisePropertyChanged("IpackModel");
            }
        }

        public string IpackSerialNum
        {
            get
            {
                return _IpackSerialNum;
            }
            set
            {
                _IpackSerialNum = value;
                this.RaisePropertyChanged("IpackSerialNum");
            }
        }

        public string LogFile
        {
            get
            {
                return _LogFile;
            }
            set
            {
                // Equal values are ignored. A new path raises both LogFile and LogFileName because
                // the name is derived from the path.
                if (value == _LogFile)
                    return;

                _LogFile = value;
                this.RaisePropertyChanged("LogFile");
                this.RaisePropertyChanged("LogFileName");
            }
        }

        public string LogFileName
        {
            get
            {
                // The name is computed from _LogFile on each read; for example, a LogFile of
                // "C:\logs\a.txt" gives "a.txt", and a null path gives null.
                return Path.GetFileName(_LogFile);
            }
            set
            {
                if (value == _LogFileName)
                    return;

                _LogFileName = value;
                this.RaisePropertyChanged("FileName");
            }
        }

        public bool RetrieveAllUnsent
        {
            get
            {
                return _RetrieveAllUnsent;
            }
            set
            {
                _RetrieveAllUnsent = value;
                this.RaisePropertyChanged("RetrieveAllUnsent");
            }
        }

        public bool ImportRetrieved
        {
            get
            {
                return _ImportRetrieved;
            }
            set
            {
                _ImportRetrieved = value;
                this.RaisePropertyChanged("ImportRetrieved");
            }
        }

        public bool UpgradeLoggerFW
        {
            get
            {
                return _UpgradeLoggerFW;
            }
            set
            {
                _UpgradeLoggerFW = value;
                this.RaisePropertyChanged("UpgradeLoggerFW");
            }
        }

        public bool UpgradeIpackFW
        {
            get
            {
                return _UpgradeIpackFW;
            }
            set
            {
                _UpgradeIpackFW = value;
                this.RaisePropertyChanged("UpgradeIpackFW");
            }
        }

        public bool DisconnectedAfterAutomationActions
        {
            get
            {
                return _DisconnectedAfterAutomationActions;
            }
            set
            {
                _DisconnectedAfterAutomationActions = value;
                this.RaisePropertyChanged("DisconnectedAfterAutomationActions");
            }
        }

        /// <summary>
        /// Used in the Connect tab to say Disconnect for Actions (Retrieve, import data, etc.) or Disconnect for READOUT
        /// </summary>
        public string LastAutomationSummary
        {
            get
            {
                return _LastAutomationSummary;
            }
            set
            {
                _LastAutomationSummary = value;
                this.RaisePropertyChanged("LastAutomationSummary");
            }
        }

        /// <summary>
        /// Sets a cutoff date for which files to retrieve based on the last modified date in the logger
        /// </summary>
        public DateTime? EarliestFileToRetrieveDate
        {
            get
            {
                return _EarliestFileToRetrieveDate;
            }
            set
            {
                _EarliestFileToRetrieveDate = value;
                this.RaisePropertyChanged("EarliestFileToRetrieveDate");
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Updates the specified site automation object.
        /// </summary>
        public ICommand SaveAutomationCommand
        {
            get
            {
                if (_SaveAutomationCommand == null)
                    _SaveAutomationCommand = new RelayCommand(OnSaveInfo);

                return _SaveAutomationCommand;
            }
        }

        /// <summary>
        /// Cancels the changes command.
        /// </summary>
        public ICommand CancelChangesCommand
        {
            get
            {
                if (_CancelChangesCommand == null)
                    _CancelChangesCommand = new RelayCommand(OnCancelChanges);

                return _CancelChangesCommand;
            }
        }

        /// <summary>
        /// Search for and change the IPack file path
        /// </summary>
        public ICommand OpenIPackFWCommand
        {
            get
            {
                if (_OpenIPackFWCommand == null)
                    _OpenIPackFWCommand = new RelayCommand(OnOpenIPackFWCommand);

                return _OpenIPackFWCommand;
            }
        }

        /// <summary>
        /// Search for and change the Logger File path
        /// </summary>
        public ICommand OpenLoggerFWCommand
        {
            get
            {
                if (_OpenLoggerFWCommand == null)
                    _OpenLoggerFWCommand = new RelayCommand(OnOpenLoggerFWCommand);

                return _OpenLoggerFWCommand;
            }
        }

        /// <summary>
        /// Shows a context sensitive page in the help system
        /// </summary>
        public ICommand HelpClickCommand
        {
            get
            {
                if (_HelpClickCommand == null)
                    _HelpClickCommand = new RelayCommand<object>(SymProAppContext.OnHelpClickCommand);

                return _HelpClickCommand;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Copies the stored auto-action settings into the properties. Null flags become false and
        /// null paths become empty strings, while the earliest-file date stays nullable. It is
        /// called from the constructor and from CommonDescriptorUpdatedHandler, so a descriptor
        /// update replaces any unsaved edits on the page.
        /// </summary>
        internal void UpdateAutomationSettings()
        {
            // Without a data store, the settings properties keep whatever values they already
            // hold.
            if (Site.DataStore != null)
            {
                var autoAction = Site.DataStore.GetAutoActionSetting();
                RetrieveAllUnsent = autoAction.AutoActionRetriveUnsentFiles.GetValueOrDefault();
                ImportRetrieved = autoAction.AutoActionImportFiles.GetValueOrDefault();
                UpgradeLoggerFW = autoAction.AutoActionUpdateLoggerFW.GetValueOrDefault();
                // A missing path becomes an empty string, so bindings and the
                // FileExistValidationRule watch on this property get a string rather than null.
                LoggerFWPath = autoAction.AutoActionLoggerFWLocation ?? string.Empty;
                UpgradeIpackFW = autoAction.AutoActionUpdateiPackFW.GetValueOrDefault();
                IpackFWPath = autoAction.AutoActioniPackFWLocation ?? string.Empty;
                DisconnectedAfterAutomationActions = autoAction.DisconnectAfterAutomation.GetValueOrDefault();
                EarliestFileToRetrieveDate = autoAction.EarliestFileToRetrieveDate;
            }

            if (CommonDescriptor != null)
            {
                // Only CommonDescriptor is null-checked; LastConnection is dereferenced directly.
                LastAutomationSummary = CommonDescriptor.LastConnection.AutomationSummary;
            }


            // Called last so the values just loaded become the saved state rather than counting as
            // user edits.
            Saved();
        }

        /// <summary>
        /// Builds the equipment display strings. A null firmware number is passed as 0 to
        /// GetFirmwareName, and an empty model becomes the localized "Unknown". A non-null, nonzero
        /// model number is appended in parentheses: model "X" with number 12 gives "X (12)", while
        /// number 0 or null leaves "X". Sender and args are unused, which lets CallReload pass
        /// nulls.
        /// </summary>
        private void LastKnownEquipmentInfoRefreshHandler(object sender, EventArgs e)
        {
            LoggerFWVersion = Belmeto.PortalStrings.StringsManager.GetFirmwareName((UInt32) (CommonDescriptor.LastKnownEquipment.LoggerFW ?? 0));
            LoggerSerialNum = Site.CommonDescriptor.LastKnownEquipment.LoggerSerialWithModel;
            LoggerModel = string.IsNullOrEmpty(Site.CommonDescriptor.LastKnownEquipment.LoggerModel) ?  App.GetUIString("Unknown") : Site.CommonDescriptor.LastKnownEquipment.LoggerModel;
            LoggerModel += Site.CommonDescriptor.LastKnownEquipment.LoggerModelNum != null && Site.CommonDescriptor.LastKnownEquipment.LoggerModelNum != 0 ? string.Format(" ({0})", Site.CommonDescriptor.LastKnownEquipment.LoggerModelNum) : String.Empty;

            IpackFWVersion= Belmeto.PortalStrings.StringsManager.GetFirmwareName((UInt32)(CommonDescriptor.LastKnownEquipment.iPackFW ?? 0));
            IpackSerialNum = Site.CommonDescriptor.LastKnownEquipment.iPackSerialWithModel;
            IpackModel = string.IsNullOrEmpty(Site.CommonDescriptor.LastKnownEquipment.iPackModel) ? App.GetUIString("Unknown") : Site.CommonDescriptor.LastKnownEquipment.iPackModel;
            IpackModel += Site.CommonDescriptor.LastKnownEquipment.iPackModelNum != null && Site.CommonDescriptor.LastKnownEquipment.iPackModelNum != 0 ? string.Format(" ({0})", Site.CommonDescriptor.LastKnownEquipment.iPackModelNum) : String.Empty;
        }

        /// <summary>
        /// The summary is skipped while automation is running. The CommonDescriptor change is still
        /// raised and the settings are reloaded from the data store.
        /// </summary>
        private void CommonDescriptorUpdatedHandler(object sender, EventArgs e)
        {
            //during automation don't update the log info with data at connect, will take a long time to go through
            if (!CommonDescriptor.LastConnection.AutomationRunning)
            {
                LastAutomationSummary = CommonDescriptor.LastConnection.AutomationSummary;
            }

            // Raised so bindings on CommonDescriptor sub-properties re-read the updated
            // descriptor.
            this.RaisePropertyChanged("CommonDescriptor");
            UpdateAutomationSettings();
        }

        /// <summary>
        /// Registers eight properties with their current values for change tracking; only the two
        /// firmware path properties get a FileExistValidationRule.
        /// </summary>
        private void SetWatchProperties()
        {
            this.WatchProperty(ImportRetrieved, "ImportRetrieved");
            this.WatchProperty(DisconnectedAfterAutomationActions, "DisconnectedAfterAutomationActions");
            this.WatchProperty(RetrieveAllUnsent, "RetrieveAllUnsent");
            this.WatchProperty(UpgradeIpackFW, "UpgradeIpackFW");
            this.WatchProperty(UpgradeLoggerFW, "UpgradeLoggerFW");
            this.WatchProperty(IpackFWPath, "IpackFWPath", new FileExistValidationRule());
            this.WatchProperty(LoggerFWPath, "LoggerFWPath", new FileExistValidationRule());
            this.WatchProperty(EarliestFileToRetrieveDate, "EarliestFileToRetrieveDate");

            // Attached last, after every property is registered; Dispose removes it.
            this.PropertyChanged += DirtyableObject_PropertyChanged;
        }

        /// <summary>
        /// Update the site automation with the newly entered info.
        /// </summary>
        private void OnSaveInfo()
        {

            // save the data
            Site.DataStore.UpdateAutoActionSettings(this.EarliestFileToRetrieveDate,
                                                           true, //Alway_do_readout is true
                                                           UpgradeLoggerFW,
                                                           LoggerFWPath,
                                                           UpgradeIpackFW,
                                                           IpackFWPath,
                                                           RetrieveAllUnsent,
                                                           ImportRetrieved,
                                                           DisconnectedAfterAutomationActions);

            // Refreshes equipment info after the settings write; any
            // LastKnownEquipmentInfoRefreshed event it raises updates the display strings through
            // the handler attached in the constructor.
            Site.RefreshLastKnownEquipmentInfo();

            // Usage Tracking             
            App.AnalyticsMonitor.TrackFeatureValue("Automation.UpgradeLoggerFW", UpgradeLoggerFW ? 1 : 0);
            // Each setting is reported as 1 when enabled and 0 when not, whether or not it
            // changed.
            App.AnalyticsMonitor.TrackFeatureValue("Automation.UpgradeIpackFW", UpgradeIpackFW ? 1 : 0);
            App.AnalyticsMonitor.TrackFeatureValue("Automation.RetrieveAllUnsent", RetrieveAllUnsent ? 1 : 0);
            App.AnalyticsMonitor.TrackFeatureValue("Automation.ImportRetrieved", ImportRetrieved ? 1 : 0);
            App.AnalyticsMonitor.TrackFeatureValue("Automation.DisconnectAfterActions", DisconnectedAfterAutomationActions ? 1 : 0);

            // Marks the values just written as the saved state, after the data-store update has
            // returned.
            Saved();

            // Only retrieval and the two firmware upgrades enable automation. With only
            // ImportRetrieved or DisconnectedAfterAutomationActions set, for example,
            // AutomationIsEnabled is false.
            Site.CommonDescriptor.AutomationIsEnabled = (RetrieveAllUnsent || UpgradeLoggerFW || UpgradeIpackFW);
        }

        /// <summary>
        /// Cancels any changes that might have been made on the page.
        /// </summary>
        private void OnCancelChanges()
        {
            //Update our viewmodel to the cancelled values
            foreach (var watchprops in WatchList)
            {
                // Looks up each watched entry by its key as a property of this type and sets it
                // back to OldValue. Keys that match no property are skipped, and each setter
                // raises its own change notification.
                var propertyInfo = this.GetType().GetProperty(watchprops.Key);
                if (propertyInfo != null)
                    propertyInfo.SetValue(this, watchprops.Value.OldValue, null);
            }

            // Called after the loop, because the restoring setters raise PropertyChanged on the
            // watched properties.
            Clean();
        }

        /// <summary>
        /// Executes the open logger fw command.
        /// This sets the path for the logger firmware file
        /// </summary>
        private void OnOpenLoggerFWCommand()
        {
            // GetFWPath returns the current path unchanged when no file is picked.
            LoggerFWPath = GetFWPath(LoggerFWPath);
        }

        /// <summary>
        /// Executes the open i pack fw command.
        /// This sets the path for the iPack firmware file
        /// </summary>
        private void OnOpenIPackFWCommand()
        {
            IpackFWPath = GetFWPath(IpackFWPath);
        }

        /// <summary>
        /// Opens a WinForms file dialog in the configured firmware folder, with .ifw files as the
        /// first filter. The dialog's result is not checked; only a non-empty FileName replaces the
        /// original. For example, if the original is "a.ifw" and the user cancels, FileName stays
        /// empty and "a.ifw" is returned.
        /// </summary>
        private string GetFWPath(string originalValue)
        {
            var val = originalValue;
            var fileDialog = new System.Windows.Forms.OpenFileDialog() { InitialDirectory = UserSettings.FirmwareFilePath.ToString(), Filter = "BELMETO firmware files (*.ifw)|*.ifw|All files (*.*)|*.*" };
            fileDialog.ShowDialog();
            if (!string.IsNullOrEmpty(fileDialog.FileName))
                val = fileDialog.FileName;

            return val;
        }

        #endregion
    }
}
