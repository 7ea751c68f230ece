/*
 * Drives the enabled state and caption of a connected module's Modbus on/off button, and exposes
 * the module's Modbus server state for binding. The site constructor subscribes to the
 * connected-devices connection event and to the messenger's advanced-mode channel. Both of those
 * routes, and the constructor itself, call InitializeModbusButton, which recomputes the button and
 * raises change notices for ServerState and ListeningState. Uninitialize removes both
 * subscriptions; until it runs, the site's event keeps a reference to this instance.
 * InitializeAsync shows a busy status, reloads the Modbus settings for most module models, reports
 * errors and then clears the busy status.
 */
using Belmeto.LoggerApp.SymPro.Models;
using System.Collections.ObjectModel;
using System.Linq;
using Belmeto.LoggerApp.SymPro.Wpf.Models;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device
{
    /// <summary>
    /// View Model for Modbus
    /// </summary>
    public sealed class ModbusViewModel : BaseModbusViewModel
    {
        #region Members

        /// <summary>
        /// Written only by HandleAdvancedModeChange and starts false, so until the first
        /// advanced-mode message only a TCP/IP or USB primary connection can enable the button.
        /// </summary>
        private bool _iPackAdvancedMode;
        private bool _EnableModbusButton;
        private string _ModbusButtonText = string.Empty;

        #endregion

        #region Constructors

        /// <summary>
        /// Attaches no handlers, so the button is not refreshed by connection or advanced-mode
        /// events for an instance built this way.
        /// </summary>
        public ModbusViewModel()
        {
        }

        /// <summary>
        /// The site is stored before anything else because the handlers and InitializeModbusButton
        /// all read SymPROSite.
        /// </summary>
        public ModbusViewModel(Interfaces.ISymPROSite site) : this()
        {
            SymPROSite = site;

            site.ConnectedDevices.IPackConnectionChanged += ConnectedDevices_IPackConnectionChanged;

            MessengerInstance.Register<ObservableCollection<AdvancedMode>>(this, Belmeto.SymProCommon.MessengerType.AdvancedModeChange, HandleAdvancedModeChange);

            // Computes the initial button state; advanced mode is still off at this point.
            InitializeModbusButton();
        }

        #endregion

        #region Uninitialize

        /// <summary>
        /// The event handler is detached only when a site was set, which mirrors the site
        /// constructor; the messenger registration is removed after the base cleanup.
        /// </summary>
        public override void Uninitialize()
        {
            if (SymPROSite != null)
            {
                SymPROSite.ConnectedDevices.IPackConnectionChanged -= ConnectedDevices_IPackConnectionChanged;
            }

            base.Uninitialize();

            MessengerInstance.Unregister<ObservableCollection<AdvancedMode>>(this, Belmeto.SymProCommon.MessengerType.AdvancedModeChange, HandleAdvancedModeChange);
        }

        #endregion

        #region ConnectedDevices_IPackConnectionChanged

        /// <summary>
        /// The event's two flags are ignored; the button is always recomputed from the site's
        /// current state.
        /// </summary>
        private void ConnectedDevices_IPackConnectionChanged(Interfaces.IConnectedDevicesManager sender, bool isIPackConnected, bool isIPackModemOn)
        {
            InitializeModbusButton();
        }

        #endregion

        #region HandleAdvancedModeChange

        /// <summary>
        /// Messenger callback registered in the site constructor for advanced-mode changes.
        /// </summary>
        protected void HandleAdvancedModeChange(ObservableCollection<AdvancedMode> modes)
        {
            // Any entry with the module configuration code turns the advanced mode on; an empty
            // collection turns it off. The button is refreshed here so the change applies at once.
            _iPackAdvancedMode = modes.Any(x => x.Code == AppCode.BELMETOAdvancedMode.nrgipackconfig);
            InitializeModbusButton();
        }

        #endregion

        #region InitializeModbusButton

        /// <summary>
        /// The button starts disabled and is enabled only when all of these hold: a site and module
        /// exist, the primary connection is TCP/IP or USB or advanced mode is on, and the server
        /// state is Stopped or Listening. For example, any other connection type with advanced mode
        /// off stays disabled whatever the server state is.
        /// </summary>
        internal void InitializeModbusButton()
        {
            EnableModbusButton = false;

            if (SymPROSite != null && SymPROSite.ConnectedDevices.IPack != null)
            {
                if (SymPROSite.ConnectedDevices.PrimaryConnectionType == SymProCommon.Enums.ConnectionProtocol.TCPIP || SymPROSite.ConnectedDevices.PrimaryConnectionType == SymProCommon.Enums.ConnectionProtocol.Usb || _iPackAdvancedMode == true)
                {
                    // The button is enabled only while the server is Stopped or
                    // Listening; any other state leaves it disabled so a toggle is not
                    // sent mid-session.
                    if (SymPROSite.ConnectedDevices.IPack.Descriptor.ModbusServerState == SymProCommon.Enums.ModbusServerState.Stopped || SymPROSite.ConnectedDevices.IPack.Descriptor.ModbusServerState == SymProCommon.Enums.ModbusServerState.Listening)
                    {
                        EnableModbusButton = true;
                    }
                }

                // The caption offers the opposite of the module's current flag: a module with
                // Modbus off shows the enable text. With no module, the caption keeps its previous
                // text.
                if (SymPROSite.ConnectedDevices.IPack.Descriptor.EnableModbus == false)
                {
                    ModbusButtonText = App.GetUIString("ModbusEnable");
                }
                else
                {
                    ModbusButtonText = App.GetUIString("ModbusDisable");
                }
            }

            // Raised even with no module, so bound views re-read the getters, which then return
            // false and null.
            RaisePropertyChanged("ServerState");
            RaisePropertyChanged("ListeningState");
        }

        #endregion

        #region ModbusButtonText

        public string ModbusButtonText
        {
            get
            {
                return _ModbusButtonText ;
            }
            set
            {
                _ModbusButtonText = value;
                // Raised on every set, even when the value is unchanged.
                RaisePropertyChanged("ModbusButtonText");
            }
        }

        #endregion

        #region EnableModbusButton

        public bool EnableModbusButton
        {
            get
            {
                return _EnableModbusButton;
            }
            set
            {
                _EnableModbusButton = value;
                RaisePropertyChanged("EnableModbusButton");
            }
        }

        #endregion

        #region ListeningState

        /// <summary>
        /// False when there is no site or module, and for every server state except Listening.
        /// </summary>
        public bool ListeningState
        {
            get
            {
                bool result = false;

                if (SymPROSite != null && SymPROSite.ConnectedDevices.IPack != null)
                {
                    // True only for Listening; false when no module is connected.
                    result = SymPROSite.ConnectedDevices.IPack.Descriptor.ModbusServerState == SymProCommon.Enums.ModbusServerState.Listening;
                }
                return result;
            }
        }

        #endregion

        #region ServerState

        /// <summary>
        /// Null, rather than a server state, when there is no site or no module.
        /// </summary>
        public SymProCommon.Enums.ModbusServerState? ServerState
        {
            get
            {
                if (SymPROSite != null && SymPROSite.ConnectedDevices.IPack != null)
                {
                    return SymPROSite.ConnectedDevices.IPack.Descriptor.ModbusServerState;
                }
                else 
                {
                    return null;
                }
            }
        }

        #endregion

        #region Initialize

        /// <summary>
        /// Does nothing when the site requires authentication. The completion message is sent in
        /// finally, so the busy indicator is cleared after success and after any error. The
        /// communication exception is caught first so that it goes to the communication error
        /// display; any other exception gets the generic error. SymPROSite is announced after the
        /// try, even when loading failed.
        /// </summary>
        public async System.Threading.Tasks.Task InitializeAsync()
        {
            if (SymPROSite.AuthenticationRequired() == false)
            {
                try
                {
                    MessengerInstance.Send(App.GetUIString("ReadingFromLogger"), Belmeto.SymProCommon.MessengerType.BusyStatusUpdate);

                    // The EM6D1 and SPIDERModem models skip the reload, but they still get the
                    // busy start and completion messages.
                    if (IPack.Model != SymProCommon.Enums.IPackModel.EM6D1 && IPack.Model != SymProCommon.Enums.IPackModel.SPIDERModem)
                    {
                        await ReloadIPackModbusSettingsAsync();
                    }
                }
                catch (Logger.Communication.SymphoniePro.GppiException comEx)
                {
                    Models.SymProAppContext.Instance.ShowCommError(comEx);
                }
                catch (System.Exception ex)
                {
                    Models.SymProAppContext.Instance.ShowError(ex, string.Format(App.GetUIString("ErrorReadingLogCommSettings"), ex.Message), App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
                }
                finally
                {
                    MessengerInstance.Send<bool>(true, Belmeto.SymProCommon.MessengerType.BusyStatusComplete);
                }

                RaisePropertyChanged("SymPROSite");
            }
        }

        #endregion

        #region LoadSettingsProperties

        /// <summary>
        /// Resets each Modbus setting with matching original and current values and the same third
        /// argument. The port starts null, the two flags start false and the text settings start
        /// empty. Address1 to Address10 are keyed as IpAddress1 to IpAddress10.
        /// </summary>
        private void LoadSettingsProperties()
        {
            EnableModbus.SetInstrumentSetting(false, false, true, "EnableModbus");
            ModbusSlaveAddress.SetInstrumentSetting(string.Empty, string.Empty, true, "ModbusSlaveAddress");
            ModbusPort.SetInstrumentSetting(null, null, true, "ModbusPort");
            UseSecureIP.SetInstrumentSetting(false, false, true, "EnableModbusSecurity");
            Address1.SetInstrumentSetting(string.Empty, string.Empty, true, "IpAddress1");
            Address2.SetInstrumentSetting(string.Empty, string.Empty, true, "IpAddress2");
            Address3.SetInstrumentSetting(string.Empty, string.Empty, true, "IpAddress3");
            Address4.SetInstrumentSetting(string.Empty, string.Empty, true, "IpAddress4");
            Address5.SetInstrumentSetting(string.Empty, string.Empty, true, "IpAddress5");
            Address6.SetInstrumentSetting(string.Empty, string.Empty, true, "IpAddress6");
            Address7.SetInstrumentSetting(string.Empty, string.Empty, true, "IpAddress7");
            Address8.SetInstrumentSetting(string.Empty, string.Empty, true, "IpAddress8");
            Address9.SetInstrumentSetting(string.Empty, string.Empty, true, "IpAddress9");
            Address10.SetInstrumentSetting(string.Empty, string.Empty, true, "IpAddress10");
        }

        #endregion
    }
}
