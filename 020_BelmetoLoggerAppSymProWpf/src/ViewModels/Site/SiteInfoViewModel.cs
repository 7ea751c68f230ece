/*
 * A view model that loads six site identification settings (site number, description, project,
 * tower type, commission date, units) from a site's data store, tracks whether any of them has
 * been edited, and writes them back on save. Initialization stores the site and, only when the
 * site has a data store, reads the advanced-mode flag and loads the settings. Loading fills each
 * setting and then hooks its change event so that every edit recomputes the page-wide dirty flag.
 * Saving validates the site number, passes all six settings to the app context, and on success
 * copies current values into old values. Messenger messages open and close a busy screen around
 * loads and saves and tell other views about dirty state and saved changes.
 */
namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using GalaSoft.MvvmLight.Command;
    using Interfaces;
    using Logger.Communication;
    using Belmeto.LoggerApp.SymPro.Models;
    using SymProCommon;
    using Wpf.Models;
    using Wpf.AppCode;
    using Belmeto.Logger.Communication.SymphoniePro.Payloads;

    public class SiteInfoViewModel : BaseViewModel
    {
        
        /// <summary>
        /// Each setting starts as an empty object so bindings have something to bind to before
        /// loading, and LoadSettingsProperties fills these same instances in place rather than
        /// replacing them.
        /// </summary>
        private InstrumentSetting _ProjectSetting = new InstrumentSetting();
        private InstrumentSetting _SiteNumberSetting = new InstrumentSetting();
        private InstrumentSetting _SiteDescriptionSetting = new InstrumentSetting();
        private InstrumentSetting _TowerTypeSetting = new InstrumentSetting();
        private InstrumentSetting _CommissionDateSetting = new InstrumentSetting();
        private InstrumentSetting _UnitsSetting = new InstrumentSetting();

        private ISymPROSite _SymPROSite;
        private bool _AdvancedMode;
        private bool _SiteInfoIsDirty;

        /// <summary>
        /// Uninitialize removes this registration with the same handler and message type, so the
        /// two calls must stay paired or this instance keeps receiving advanced-mode messages.
        /// </summary>
        public SiteInfoViewModel()
        {
            // handle incoming events
            MessengerInstance.Register<ObservableCollection<AdvancedMode>>(this, MessengerType.AdvancedModeChange, HandleAdvancedModeChange);
        }

        /// <summary>
        /// Being async void, this returns to the caller at the first await and cannot be awaited,
        /// so callers cannot know when the settings have been loaded.
        /// </summary>
        public async void InitializeSiteInfoViewModelAsync(ISymPROSite symPROSite)
        {
            await UpdateLocalSiteDetailsAsync(symPROSite).ConfigureAwait(true);
        }

        public override void Uninitialize()
        {
            base.Uninitialize();

            MessengerInstance.Unregister<ObservableCollection<AdvancedMode>>(this, MessengerType.AdvancedModeChange, HandleAdvancedModeChange);
        }

        public ISymPROSite SymPROSite
        {
            get { return _SymPROSite; }
            set
            {
                _SymPROSite = value;
                this.RaisePropertyChanged("SymPROSite");
            }
        }
       
        /// <summary>
        /// A fixed 0, so the site number is shown with no decimal places.
        /// </summary>
        public int SiteNumberDecimals
        {
            get { return 0; }
        }

        public string FormattedSiteNumber
        {
            get
            {
                // A null value gives an empty string, and shorter values are padded with zeros to
                // six characters: 123 becomes "000123", while "1234567" stays as it is.
                return SiteNumberSetting.CurrentValue == null ? string.Empty : SiteNumberSetting.CurrentValue.ToString().PadLeft(6, '0');
            }
        }

        public bool AdvancedMode
        {
            get { return _AdvancedMode; }
            set
            {
                _AdvancedMode = value;
                this.RaisePropertyChanged("AdvancedMode");
            }
        }

        #region Site Information properties

        public InstrumentSetting ProjectSetting
        {
            get { return _ProjectSetting; }
            set { _ProjectSetting = value; RaisePropertyChanged("ProjectSetting"); }
        }
        public InstrumentSetting SiteNumberSetting
        {
            get { return _SiteNumberSetting; }
            // FormattedSiteNumber is computed from this setting, so replacing the setting also
            // raises a change for it.
            set { _SiteNumberSetting = value; RaisePropertyChanged("SiteNumberSetting"); RaisePropertyChanged("FormattedSiteNumber"); }
        }
        public InstrumentSetting SiteDescriptionSetting
        {
            get { return _SiteDescriptionSetting; }
            set { _SiteDescriptionSetting = value; RaisePropertyChanged("SiteDescriptionSetting"); }
        }
        public InstrumentSetting TowerTypeSetting
        {
            get { return _TowerTypeSetting; }
            set { _TowerTypeSetting = value; RaisePropertyChanged("TowerTypeSetting");}
        }
        public InstrumentSetting CommissionDateSetting
        {
            get { return _CommissionDateSetting; }
            set
            {
                // Assigning a value equal to the current setting stores nothing and raises no
                // notification.
                if (value == _CommissionDateSetting)
                    return;
                _CommissionDateSetting = value;
                RaisePropertyChanged("CommissionDateSetting");
            }
        }
        public InstrumentSetting UnitsSetting
        {
            get { return _UnitsSetting; }
            set { _UnitsSetting = value; RaisePropertyChanged("UnitsSetting"); }
        }

        #endregion

        public bool SiteInfoIsDirty
        {
            get { return _SiteInfoIsDirty; }
            set
            {
                _SiteInfoIsDirty = value;
                RaisePropertyChanged("SiteInfoIsDirty");
            }
        }

        #region Site properties Commands

        private RelayCommand _CancelChangesCommand;
        private RelayCommand _SaveSiteInfoCommand;

        /// <summary>
        /// The command is created on the first get and cached. Cancelling reloads every setting
        /// from the site file, which discards unsaved edits.
        /// </summary>
        public ICommand CancelChangesCommand
        {
            get
            {
                if (_CancelChangesCommand != null) return this._CancelChangesCommand;
#pragma warning disable CS4014
                // RelayCommand takes a plain Action, so this lambda runs as async void and the
                // command returns before the reload finishes.
                _CancelChangesCommand = new RelayCommand(async () => {
                    await this.LoadSiteInfoFromSiteFileAsync().ConfigureAwait(true);
                }); // ignore warning here, according to docu
#pragma warning restore CS4014

                return this._CancelChangesCommand;
            }
        }

        public ICommand SaveSiteInfoCommand
        {
            get
            {
                if (_SaveSiteInfoCommand != null) return this._SaveSiteInfoCommand;
#pragma warning disable CS4014
                _SaveSiteInfoCommand = new RelayCommand(async () => {
                    await this.OnSaveInfoAsync().ConfigureAwait(true);
                }); // ignore warning here, according to docu
#pragma warning restore CS4014
                return this._SaveSiteInfoCommand;
            }
        }

        #endregion

        private void HandleAdvancedModeChange(ObservableCollection<AdvancedMode> modes)
        {
            // Advanced mode is on only when the broadcast collection holds an entry with the
            // nrgsitenum code. An empty collection turns it off.
            AdvancedMode = modes.Any(x => x.Code == BELMETOAdvancedMode.nrgsitenum);
        }


        #region Update First Visit controls

        private async Task UpdateLocalSiteDetailsAsync(ISymPROSite symPROSite)
        {
            SymPROSite = symPROSite;

            // Without a data store the site is still stored, but no settings are loaded and
            // AdvancedMode keeps its previous value.
            if (SymPROSite.HasDataStore() == false)
                return;

            // Reads the current state directly, because HandleAdvancedModeChange only updates it
            // when a change message arrives.
            AdvancedMode = SymProAppContext.Instance.AdvancedModeCollection.Any(x => x.Code == BELMETOAdvancedMode.nrgsitenum);
      
            await LoadSiteInfoFromSiteFileAsync().ConfigureAwait(true);
        }

        #endregion

        #region Data loading and Saving
        public async Task LoadSiteInfoFromSiteFileAsync()
        {
            // The busy screen is opened before the try block, and the finally block closes it even
            // if the delay check or loading throws.
            MessengerInstance.Send(App.GetUIString("ReadingFromSiteFile", false), MessengerType.ShellScreen);

            try
            {
                await SymProAppContext.Instance.CheckForAdvancedModeDelayAsync().ConfigureAwait(true);
                LoadSettingsProperties();
                // On the first load the handlers are attached only after the values are filled, so
                // filling them raises no dirty check.
                SetUpSettingsPropertiesHandlers();
            }
            finally
            {
                MessengerInstance.Send<bool>(true, MessengerType.ShellScreenClose);
            }
        }

        private void LoadSettingsProperties()
        {
            var descriptor = SymPROSite.DataStore.Descriptor;

            // Each setting receives the stored descriptor value as both of its first two
            // arguments, so after a load or a cancel every setting matches the site file. The
            // string names the setting.
            SiteNumberSetting.SetInstrumentSetting(descriptor.Identification.SiteNumber, descriptor.Identification.SiteNumber, true, "SiteNumber"); ;
            SiteDescriptionSetting.SetInstrumentSetting(descriptor.Identification.SiteDescription, descriptor.Identification.SiteDescription, true, "SiteDescription");
            ProjectSetting.SetInstrumentSetting(descriptor.Identification.ProjectDescription, descriptor.Identification.ProjectDescription, true, "Project");
            TowerTypeSetting.SetInstrumentSetting(descriptor.TowerType, descriptor.TowerType, true, "TowerType"); 
            CommissionDateSetting.SetInstrumentSetting(descriptor.Identification.CommissionDate, descriptor.Identification.CommissionDate, true, "CommissionDate");
            UnitsSetting.SetInstrumentSetting(descriptor.Identification.Units, descriptor.Identification.Units, true, "Units");

        }

        private void SetUpSettingsPropertiesHandlers()
        {
            // Removing the handler before adding it keeps exactly one subscription per setting,
            // even when Cancel reloads the settings many times.
            SiteNumberSetting.PropertyChanged -= SetIsDirtyValues;
            SiteNumberSetting.PropertyChanged += SetIsDirtyValues;

            SiteDescriptionSetting.PropertyChanged -= SetIsDirtyValues;
            SiteDescriptionSetting.PropertyChanged += SetIsDirtyValues;

            ProjectSetting.PropertyChanged -= SetIsDirtyValues;
            ProjectSetting.PropertyChanged += SetIsDirtyValues;

            TowerTypeSetting.PropertyChanged -= SetIsDirtyValues;
            TowerTypeSetting.PropertyChanged += SetIsDirtyValues;

            CommissionDateSetting.PropertyChanged -= SetIsDirtyValues;
            CommissionDateSetting.PropertyChanged += SetIsDirtyValues;

            UnitsSetting.PropertyChanged -= SetIsDirtyValues;
            UnitsSetting.PropertyChanged += SetIsDirtyValues;

        }

        private void SetIsDirtyValues(object sender, EventArgs e)
        {
            // The page counts as dirty when any one of the six settings reports IsDirty. The flag
            // is recomputed from all of them on every change.
            this.SiteInfoIsDirty = SiteDescriptionSetting.IsDirty || SiteNumberSetting.IsDirty ||
                                     TowerTypeSetting.IsDirty || ProjectSetting.IsDirty || CommissionDateSetting.IsDirty || UnitsSetting.IsDirty;

            // The dirty state is broadcast on each property change of any setting, even when the
            // value is the same as before.
            MessengerInstance.Send<bool>(SiteInfoIsDirty, MessengerType.SiteInfoOrLocationChanged);
        }
        
    
      
        private async Task OnSaveInfoAsync()
        {
            // Only SiteNumber is filled in for validation; the other five settings go straight to
            // the save call.
            SiteDescriptors siteDescriptors = new SiteDescriptors();

            var s = SiteNumberSetting.CurrentValue?.ToString() ?? string.Empty;
            // Cutting the text to nine characters keeps the number within the uint range:
            // 999,999,999 fits below 4,294,967,295. For example, "1234567890" becomes "123456789".
            s = s.Length > 9 ? s.Substring(0,9) : s;
            // If parsing fails, for example on non-numeric text, siteNumber is 0, and that value
            // goes to the validator.
            uint.TryParse(s, out var siteNumber);

            siteDescriptors.SiteNumber = siteNumber;


            // On any validation error, each message is placed on its own line under the
            // UnableToSave heading and the save stops before the busy screen is opened.
            var errors = SiteDescriptorsValidator.Validator.Validate(siteDescriptors);
            if (errors.Count > 0)
            {
                string msg = App.GetUIString("UnableToSave", false) + "\r\n\r\n";

                msg += errors.Aggregate(string.Empty, (current, str) => current + (str + "\r\n"));

                SymProAppContext.Instance.ShowMessageBox(msg, App.GetUIString("ConfigurationErrors", false), MessageBoxButton.OK);
                return;
            }

            // The busy screen opens only after validation passes, and the finally block closes it
            // whether the save succeeds, fails or throws.
            MessengerInstance.Send(App.GetUIString("SavingToSiteFile", false), MessengerType.ShellScreen);

            try
            {
                App.AnalyticsMonitor.TrackFeature("SiteUtilities.SaveSiteInfo");

                var savedSite = await SymProAppContext.Instance.SaveSiteInfoToFileAsync(SymPROSite, 
                                AdvancedMode,
                                SiteNumberSetting,
                                SiteDescriptionSetting,
                                ProjectSetting,
                                TowerTypeSetting,
                                CommissionDateSetting,
                                UnitsSetting);

              
                if (savedSite)
                {
                    // This comparison must run before the old values are overwritten below; after
                    // that step the two values would always be equal. Only a commission date
                    // change sends SiteUpdated.
                    if (CommissionDateSetting.OldValue != CommissionDateSetting.CurrentValue)
                    {
                        MessengerInstance.Send(true, MessengerType.SiteUpdated);
                    }

                    //Update Old values.
                    SiteDescriptionSetting.OldValue = SiteDescriptionSetting.CurrentValue;
                    ProjectSetting.OldValue = ProjectSetting.CurrentValue;
                    TowerTypeSetting.OldValue = TowerTypeSetting.CurrentValue;
                    UnitsSetting.OldValue = UnitsSetting.CurrentValue;
                    CommissionDateSetting.OldValue = CommissionDateSetting.CurrentValue;
                    SiteNumberSetting.OldValue = SiteNumberSetting.CurrentValue;
                

                    // Reached only when the save call reports success, after the old values have
                    // been reset so the settings no longer count as edited.
                    SymPROSite.RefreshLastKnownEquipmentInfo();

                    SymProAppContext.Instance.Messagelogger.LogActionMessage(App.GetUIString("SiteFileInfoSaved", true) + SymPROSite.CommonDescriptor.Identification.SiteNumber);

                    // Listeners receive the saved site paired with false.
                    MessengerInstance.Send<Tuple<ISymPROSite, bool>>(new Tuple<ISymPROSite, bool>(SymPROSite, false), MessengerType.SiteInfoChanged);
                }
            }
            finally
            {
                MessengerInstance.Send<bool>(true, MessengerType.ShellScreenClose);
            }
#pragma warning disable CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed. Consider applying the 'await' operator to the result of the call.
            // Runs after the busy screen closes, whether or not the save succeeded, and is not
            // awaited. It is skipped when validation fails, because of the early return, or when
            // the save throws.
            SymPROSite.RaiseSitePropertiesChanged();
#pragma warning restore CS4014 // Since this call is not awaited, execution of the current method continues before the call is completed. Consider applying the 'await' operator to the result of the call.

        }

        #endregion
    }
}
