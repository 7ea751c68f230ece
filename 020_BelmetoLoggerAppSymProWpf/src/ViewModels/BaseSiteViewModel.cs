/*
 * Tracks unsaved edits for a site screen and handles leaving it. Messenger subscriptions made in
 * the constructor route each bool "dirty" message to its own flag. Each handler then recomputes
 * two combined flags: InstrumentOrSensorChanged first, then DeviceOrSiteChanged. OnGoHome reads
 * DeviceOrSiteChanged to decide whether to ask before leaving. Uninitialize has to be called to
 * undo the constructor's registrations, and the SymPROSite setter keeps exactly one
 * ConnectedDevicesUpdated subscription on the current site.
 */
using System;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.Logger.Communication;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Interfaces;
using System.Windows.Controls;
using System.Threading.Tasks;


namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels
{
    /// <summary>
    /// Derived types supply LoadControlAsync and can override Initialize, Reset, OnGoHome,
    /// SymPROSite and LoadedControl.
    /// </summary>
    public abstract class BaseSiteViewModel : BaseViewModel
    {
        #region Fields

        // Membership properties
        private bool _IsOfflineMode;
        /// <summary>
        /// Only assign this through SymPROSite so the device-update handler moves from the old site
        /// to the new one.
        /// </summary>
        private ISymPROSite _SymPROSite;

        //Device property changes
        private bool _IPackChanged;
        /// <summary>
        /// Each of these six flags is written by one messenger handler; SiteInfoOrLocationChanged
        /// has no handler here and is only set directly.
        /// </summary>
        private bool _CommSettingsChanged;
        private bool _SiteInstrumentChanged;
        private bool _SiteSensorsChanged;
        private bool _SiteInfoOrLocationChanged;
        private bool _AutomationSettingsChanged;
        /// <summary>
        /// Derived flag: sensors, instrument, IPack or comm settings dirty.
        /// </summary>
        private bool _InstrumentOrSensorChanged;
        /// <summary>
        /// Derived flag, true when any edit is pending; OnGoHome checks it before leaving.
        /// </summary>
        private bool _DeviceOrSiteChanged;
        private bool _PassPhraseChanged;

        // Navigation commands
        private RelayCommand _GoHome;

        private bool _IsSiteViewMode = true;
        /// <summary>
        /// Starts as String.Empty rather than null so the first Equals call in LoadedControl has an
        /// instance to call on.
        /// </summary>
        private String _Loadedcontrol = String.Empty;

        // Return Message logger
        public readonly IMessageLogger Messagelogger = new MessageLogger(MessageLogMode.Output);
        #endregion

        #region Constructors


        /// <summary>
        /// Each registration uses this instance as recipient and a message token, so only bool
        /// messages sent with that token reach the matching handler.
        /// </summary>
        protected BaseSiteViewModel()
        {
            // Subscribe to some messages
            MessengerInstance.Register<bool>(this, MessengerType.SiteInstrumentChange, DeviceInstrumentChange);
            MessengerInstance.Register<bool>(this, MessengerType.SiteSensorChange, SiteSensorChange);
            MessengerInstance.Register<bool>(this, MessengerType.IPackChange, IPackInfoChange);
            MessengerInstance.Register<bool>(this, MessengerType.CommSettingChange, CommInfoChange);
            MessengerInstance.Register<bool>(this, MessengerType.PassPhraseChange, PassPhraseChange);
            MessengerInstance.Register<bool>(this, MessengerType.AutomationSettingsChanged, AutomationSettingChange);
        }

        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Unregisters with the same token and method as the constructor; a view model that skips
        /// this stays subscribed and keeps receiving change messages.
        /// </summary>
        public override void Uninitialize()
        {
            base.Uninitialize();
            MessengerInstance.Unregister<bool>(this, MessengerType.SiteInstrumentChange, DeviceInstrumentChange);
            MessengerInstance.Unregister<bool>(this, MessengerType.SiteSensorChange, SiteSensorChange);
            MessengerInstance.Unregister<bool>(this, MessengerType.IPackChange, IPackInfoChange);
            MessengerInstance.Unregister<bool>(this, MessengerType.CommSettingChange, CommInfoChange);
            MessengerInstance.Unregister<bool>(this, MessengerType.PassPhraseChange, PassPhraseChange);
            MessengerInstance.Unregister<bool>(this, MessengerType.AutomationSettingsChanged, AutomationSettingChange);
        }
        #endregion

        #region Properties
        public bool IsSiteViewMode
        {
            get { return _IsSiteViewMode; }
            set
            {
                _IsSiteViewMode = value;
                RaisePropertyChanged("IsSiteViewMode");
            }
        }
        public bool IsOfflineMode
        {
            get { return _IsOfflineMode; }
            set
            {
                _IsOfflineMode = value;
                RaisePropertyChanged("IsOfflineMode");
            }
        }
        public virtual ISymPROSite SymPROSite
        {
            get { return _SymPROSite; }
            set
            {
                // Detaches from the previous site first, so a replaced site no longer raises
                // SymPROSite notifications here.
                if (_SymPROSite != null && _SymPROSite.ConnectedDevices != null)
                    _SymPROSite.ConnectedDevices.ConnectedDevicesUpdated -= ConnectedDevices_ConnectedDevicesUpdated;

                _SymPROSite = value;

                if (_SymPROSite != null && _SymPROSite.ConnectedDevices != null)
                    _SymPROSite.ConnectedDevices.ConnectedDevicesUpdated += ConnectedDevices_ConnectedDevicesUpdated;

                // Raised even when the same site is assigned again.
                RaisePropertyChanged("SymPROSite");
            }
        }

        public virtual String LoadedControl
        {
            get { return _Loadedcontrol; }
            set
            {
                // Skips the notification when the name is unchanged, so bindings are not refreshed
                // for a repeated value.
                if (_Loadedcontrol.Equals(value)) return;
                _Loadedcontrol = value;
                RaisePropertyChanged("LoadedControl");
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// No site state changes here; the notification only makes bindings re-read SymPROSite
        /// after the device list changes.
        /// </summary>
        protected void ConnectedDevices_ConnectedDevicesUpdated(IConnectedDevicesManager sender, ConnectedEquipmentInfo info)
        {
            // Re-publish the site object when a device has been added or removed
            RaisePropertyChanged("SymPROSite");
        }

        /// <summary>
        /// Implemented by derived types to load the control named by controlName.
        /// </summary>
        protected abstract Task LoadControlAsync(string controlName);

        public bool IPackChanged
        {
            get
            {
                return _IPackChanged;
            }

            set
            {
                _IPackChanged = value;
                RaisePropertyChanged("IPackChanged");
            }
        }

        public bool CommSettingsChanged
        {
            get { return _CommSettingsChanged; }
            set
            {
                _CommSettingsChanged = value;
                RaisePropertyChanged("CommSettingsChanged");
            }
        }

        public bool SiteInstrumentChanged
        {
            get { return _SiteInstrumentChanged; }
            set
            {
                _SiteInstrumentChanged = value;
                RaisePropertyChanged("SiteInstrumentChanged");
            }
        }

        public bool SiteSensorsChanged
        {
            get { return _SiteSensorsChanged; }
            set
            {
                _SiteSensorsChanged = value;
                RaisePropertyChanged("SiteSensorsChanged");
            }
        }

        public bool SiteInfoOrLocationChanged
        {
            get { return _SiteInfoOrLocationChanged; }
            set
            {
                _SiteInfoOrLocationChanged = value;
                RaisePropertyChanged("SiteInfoOrLocationChanged");
            }
        }

        public bool AutomationSettingsChanged
        {
            get
            {
                return _AutomationSettingsChanged;
            }

            set
            {
                _AutomationSettingsChanged = value;
                RaisePropertyChanged("AutomationSettingsChanged");
            }
        }

        public bool InstrumentOrSensorChanged
        {
            get { return _InstrumentOrSensorChanged; }
            set
            {
                _InstrumentOrSensorChanged = value;
                RaisePropertyChanged("InstrumentOrSensorChanged");
            }
        }

        public bool DeviceOrSiteChanged
        {
            get { return _DeviceOrSiteChanged; }
            set
            {
                _DeviceOrSiteChanged = value;
                RaisePropertyChanged("DeviceOrSiteChanged");
            }
        }

        public bool PassPhraseChanged
        {
            get
            {
                return _PassPhraseChanged;
            }

            set
            {
                _PassPhraseChanged = value;
                RaisePropertyChanged("PassPhraseChanged");
            }
        }

        public ICommand GoHomeCommand
        {
            get
            {
                // Created on first access and reused after that.
                return _GoHome ?? (_GoHome = new RelayCommand(OnGoHome));
            }
        }

        public event EventHandler BackButtonClicked;

        /// <summary>
        /// Unsaved-change prompt: OK discards the edits through Reset and then navigates; Cancel
        /// returns without navigating.
        /// </summary>
        protected virtual void OnGoHome()
        {
            // Assume that if we are going home that we are back to the default for Keep Communication Open
            SymProAppContext.Instance.IsShowingOfflineEditor = false;
            // Check for unsaved changes and give user a chance to cancel
            if (DeviceOrSiteChanged)
            {
                var ret = SymProAppContext.Instance.ShowMessageBox(
                    App.GetUIString("KeepUnsavedChangesPrompt"),
                    App.GetUIString("WarningUnsavedChanges"),
                    MessageBoxButton.OKCancel);

                if (ret == MessageBoxResult.OK)
                {
                    Reset();
                }
                else
                {
                    return;
                }
            }
            // Runs only when navigation goes ahead, followed by BackButtonClicked so listeners can
            // switch views.
            SymProAppContext.Instance.CloseIPackStatus();
            BackButtonClicked?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Each of these six handlers stores its flag, then recomputes both combined flags in
        /// order.
        /// </summary>
        protected void CommInfoChange(bool isDirty)
        {
            CommSettingsChanged = isDirty;
            UpdateInstrumentOrSensorChanged();
        }

        protected void PassPhraseChange(bool isDirty)
        {
            PassPhraseChanged = isDirty;
            UpdateInstrumentOrSensorChanged();
        }

        protected void IPackInfoChange(bool isDirty)
        {
            IPackChanged = isDirty;
            UpdateInstrumentOrSensorChanged();
        }

        protected void DeviceInstrumentChange(bool isDirty)
        {
            SiteInstrumentChanged = isDirty;
            UpdateInstrumentOrSensorChanged();
        }

        protected void AutomationSettingChange(bool isDirty)
        {
            AutomationSettingsChanged = isDirty;
            UpdateInstrumentOrSensorChanged();
        }

        protected void SiteSensorChange(bool isDirty)
        {
            SiteSensorsChanged = isDirty;
            UpdateInstrumentOrSensorChanged();
        }


        protected void UpdateInstrumentOrSensorChanged()
        {
            // PassPhrase and automation changes are not part of this flag; they only reach
            // DeviceOrSiteChanged. Example: PassPhraseChange(true) with everything else false
            // leaves this false but makes DeviceOrSiteChanged true.
            InstrumentOrSensorChanged = SiteSensorsChanged || SiteInstrumentChanged || IPackChanged || CommSettingsChanged;
            UpdateDeviceOrSiteChanged();
        }

        protected void UpdateDeviceOrSiteChanged()
        {
            // Setting SiteInfoOrLocationChanged does not recompute this, so call this method
            // afterwards for it to count.
            DeviceOrSiteChanged = SiteInfoOrLocationChanged || InstrumentOrSensorChanged || PassPhraseChanged || AutomationSettingsChanged;
        }
        #endregion

        /// <summary>
        /// Called by OnGoHome when the user accepts discarding edits; the base version does
        /// nothing, so the flags keep their values unless an override clears them.
        /// </summary>
        public virtual void Reset()
        {
        }
    }
}
