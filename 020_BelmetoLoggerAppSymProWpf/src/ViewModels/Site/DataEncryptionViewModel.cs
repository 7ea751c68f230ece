/*
 * Backs the site page where a pass phrase or encryption key is set for the site's data. The
 * constructor checks the stored site property once to pick the Enabled or Disabled label and seed
 * the pass-phrase setting, then wires change tracking. Each save command shows a loading message,
 * hands the value to the shared app context, refreshes the label and hides the message in a
 * finally block. Pass-phrase edits are broadcast as dirty flags, and an advanced-mode broadcast
 * toggles AdvancedMode. Uninitialize drops the two messenger registrations made in the
 * constructor.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.SymProCommon;
using System.Collections.ObjectModel;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using System.Linq;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site
{
    public class DataEncryptionViewModel : BaseSiteViewModel
    {
        /// <summary>The encryption page hosts no child controls; nothing to load.</summary>
        protected override Task LoadControlAsync(string controlName) => Task.CompletedTask;

        #region Members

        private InstrumentSetting _PassPhraseInstrumentSetting = new InstrumentSetting();

        private bool _PassPhraseIsDirty;
        /// <summary>
        /// Starts null; the setter never stores null, so after the first assignment it holds text
        /// or an empty string.
        /// </summary>
        private string _EncryptionKey;
        private string _EnabledDisabledText;
        private bool _AdvancedMode;
        private RelayCommand _SavePassPhraseCommand;
        private RelayCommand _SaveEncryptionKeyCommand;

        #endregion Members

        public DataEncryptionViewModel(ISymPROSite site)
        {
            this.SymPROSite = site;

            // Uninitialize unregisters these with the same message types and handler references.
            MessengerInstance.Register<ObservableCollection<AdvancedMode>>(this, MessengerType.AdvancedModeChange, HandleAdvancedModeChange);
            MessengerInstance.Register<bool>(this, MessengerType.SiteInfoOrLocationChanged, this.UpdateSiteInfoOrLocationChanged);

            // Only whether a key is stored is checked; the key itself is never loaded, so
            // EncryptionKey stays null here.
            if (site.DataStore.GetSiteProperty().EncryptionKey != null)
            {
                // With a stored key, current and old values are both set to the same twelve-space
                // string, so the pass-phrase box is non-empty and the label reads Enabled.
                this.PassPhraseInstrumentSetting.SetInstrumentSetting(new string(' ', 12), new string(' ', 12), true, "PassPhrase");
                this.EnabledDisabledText = App.GetUIString("Enabled");
            }
            else
            {
                this.PassPhraseInstrumentSetting.SetInstrumentSetting(string.Empty, string.Empty, true, "PassPhrase");
                this.EnabledDisabledText = App.GetUIString("Disabled");
            }

            this.SetUpSettingsPropertiesHandlers();
        }
        public override void Uninitialize()
        {
            base.Uninitialize();

            MessengerInstance.Unregister<ObservableCollection<AdvancedMode>>(this, MessengerType.AdvancedModeChange, HandleAdvancedModeChange);
            MessengerInstance.Unregister<bool>(this, MessengerType.SiteInfoOrLocationChanged, this.UpdateSiteInfoOrLocationChanged);
        }
        public InstrumentSetting PassPhraseInstrumentSetting
        {
            get { return this._PassPhraseInstrumentSetting; }

            set
            {
                this._PassPhraseInstrumentSetting = value;
                RaisePropertyChanged("PassPhraseInstrumentSetting");
            }
        }
        public bool PassPhraseIsDirty
        {
            get { return this._PassPhraseIsDirty; }

            set
            {
                this._PassPhraseIsDirty = value;
                this.RaisePropertyChanged("PassPhraseIsDirty");
            }
        }
        public string EncryptionKey
        {
            get { return this._EncryptionKey; }

            set
            {
                // The comparison uses the raw value, so assigning null while the field holds an
                // empty string still stores an empty string and raises a notification.
                if (_EncryptionKey != value)
                {
                    _EncryptionKey = value ?? string.Empty;
                    this.RaisePropertyChanged("EncryptionKey");
                }
            }
        }
        public string EnabledDisabledText
        {
            get { return this._EnabledDisabledText; }

            set
            {
                this._EnabledDisabledText = value;
                this.RaisePropertyChanged("EnabledDisabledText");
            }
        }
        public bool AdvancedMode
        {
            get { return this._AdvancedMode; }

            set
            {
                this._AdvancedMode = value;
                this.RaisePropertyChanged("AdvancedMode");
            }
        }

        #region Pass Phrase

        public ICommand SavePassPhraseCommand
        {
            get
            {
                // Built on first read and cached, so bindings always get the same command
                // instance.
                if (this._SavePassPhraseCommand != null)
                    return this._SavePassPhraseCommand;

                this._SavePassPhraseCommand = new RelayCommand(async () => { await this.SavePassPhraseAsync(); });

                return this._SavePassPhraseCommand;
            }
        }
        private async Task SavePassPhraseAsync()
        {
            try
            { 
                MessengerInstance.Send(App.GetUIString("SavingPassword"), MessengerType.EnableLoadingControl);

                var str = this.PassPhraseInstrumentSetting.CurrentValue.ToString();

                await SymProAppContext.Instance.SavePassPhraseAsync(str, this.SymPROSite);
                // Runs only after the save completes, recording the saved text as the setting's
                // old value.
                this.PassPhraseInstrumentSetting.OldValue = this.PassPhraseInstrumentSetting.CurrentValue;
                // An empty pass phrase turns encryption off, so the label becomes Disabled; any
                // other text gives Enabled.
                if (this.PassPhraseInstrumentSetting.CurrentValue == null || this.PassPhraseInstrumentSetting.CurrentValue.ToString() == string.Empty)
                {
                    this.EnabledDisabledText = App.GetUIString("Disabled");
                }
                else
                {
                    this.EnabledDisabledText = App.GetUIString("Enabled");
                }
            }
            finally
            {
                // In the finally block so the loading message is hidden even when the save throws.
                MessengerInstance.Send(true, MessengerType.DisableLoadingControl);
            }
        }
        private void SetUpSettingsPropertiesHandlers()
        {
            // Removing before adding keeps a single subscription if this method runs more than
            // once.
            this.PassPhraseInstrumentSetting.PropertyChanged -= SetIsDirtyValues;
            this.PassPhraseInstrumentSetting.PropertyChanged += SetIsDirtyValues;
        }
        /// <summary>
        /// Copies the setting's IsDirty on each property change and broadcasts it twice; the
        /// site-change message also reaches UpdateSiteInfoOrLocationChanged on this instance.
        /// </summary>
        private void SetIsDirtyValues(object sender, System.EventArgs e)
        {
            this.PassPhraseIsDirty = this.PassPhraseInstrumentSetting.IsDirty;
            MessengerInstance.Send(this.PassPhraseIsDirty, MessengerType.PassPhraseChange);
            MessengerInstance.Send(this.PassPhraseIsDirty, MessengerType.SiteInfoOrLocationChanged);
        }
        private void UpdateSiteInfoOrLocationChanged(bool isChanged)
        {
            // Takes the value from PassPhraseIsDirty rather than the message payload, then lets
            // the base class recompute the combined changed state.
            this.SiteInfoOrLocationChanged = this.PassPhraseIsDirty;
            this.UpdateDeviceOrSiteChanged();
        }

        #endregion Pass Phrase

        #region Encryption Key

        public ICommand SaveEncryptionKeyCommand
        {
            get
            {
                if (this._SaveEncryptionKeyCommand != null)
                    return this._SaveEncryptionKeyCommand;

                this._SaveEncryptionKeyCommand = new RelayCommand(async () => { await SaveEncryptionKeyAsync(); });

                return this._SaveEncryptionKeyCommand;
            }
        }
        private async Task SaveEncryptionKeyAsync()
        {
            try
            {
                MessengerInstance.Send(App.GetUIString("SavingEncryptionKey"), MessengerType.EnableLoadingControl);
                await SymProAppContext.Instance.SaveEncryptionKeyAsync(this.EncryptionKey, this.SymPROSite);

                // The label follows the key just saved: a null or empty key means Disabled.
                if (string.IsNullOrEmpty(this.EncryptionKey))
                {
                    this.EnabledDisabledText = App.GetUIString("Disabled");
                }
                else
                {
                    this.EnabledDisabledText = App.GetUIString("Enabled");
                }
                // Cleared only after a successful save so the key text leaves the box; if the save
                // throws, the typed key is kept.
                this.EncryptionKey = string.Empty;
            }
            finally
            {
                MessengerInstance.Send(true, MessengerType.DisableLoadingControl);
            }
        }

        #endregion Encryption Key

        #region: Handlers :

        public void InitializeDataEncryptionViewModel(ISymPROSite symPROSite)
        {
            this.SymPROSite = symPROSite;
            // True only when the collection holds an entry whose code is nrgkey; a collection
            // holding only other codes yields false.
            AdvancedMode = SymProAppContext.Instance.AdvancedModeCollection.Any(x => x.Code == BELMETOAdvancedMode.nrgkey);
        }

        private void HandleAdvancedModeChange(ObservableCollection<AdvancedMode> modes)
        {
            // Same rule as InitializeDataEncryptionViewModel, applied to the broadcast collection
            // whenever advanced modes change.
            AdvancedMode = modes.Any(x => x.Code == BELMETOAdvancedMode.nrgkey);
        }

        #endregion: Handlers :
    }
}
