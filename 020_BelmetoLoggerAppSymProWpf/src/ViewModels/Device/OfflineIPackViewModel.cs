/*
 * Sets up the module settings view model for offline viewing. The constructor marks offline,
 * non-site mode and creates and initializes an offline Modbus view model. Initialize first runs
 * the base setup, then resets the network and modem settings to blank or default values, builds
 * the controls and attaches the handlers last.
 */
namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device
{
    /// <summary>
    /// This class is only for offline viewing, not for live logger connection.
    /// </summary>
    public class OfflineIPackViewModel : BaseIPackViewModel
    {
        #region Members

        #endregion

        #region Constructors

        public OfflineIPackViewModel()
            : base()
        {
            IsSiteViewMode = false;
            IsOfflineMode = true;
            // The Modbus child is created and initialized here in the constructor, not in
            // Initialize.
            Modbus = new OfflineModbusViewModel();
            Modbus.Initialize();
        }

        #endregion

        #region Initialize

        /// <summary>
        /// Every setting gets matching original and current values. DHCP starts on, BGAN starts off
        /// and the text fields start empty. The handlers are attached only after
        /// InitializeControls.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            IspUsername.SetInstrumentSetting(string.Empty, string.Empty, true, "IspUsername");
            IspPassword.SetInstrumentSetting(string.Empty, string.Empty, true, "IspPassword");
            GsmApn.SetInstrumentSetting(string.Empty, string.Empty, true, "GsmApn");
            Pin.SetInstrumentSetting(string.Empty, string.Empty, true, "Pin");
            IPAddress.SetInstrumentSetting(string.Empty, string.Empty, true, "IPAddress");
            Gateway.SetInstrumentSetting(string.Empty, string.Empty, true, "Gateway");
            PrimaryDNSServer.SetInstrumentSetting(string.Empty, string.Empty, true, "PrimaryDNSServer");
            SecondaryDNSServer.SetInstrumentSetting(string.Empty, string.Empty, true, "SecondaryDNSServer");
            SubnetMask.SetInstrumentSetting(string.Empty, string.Empty, true, "SubnetMask");
            EnableDHCP.SetInstrumentSetting(true, true, true, "EnableDHCP");

            BGAN.SetInstrumentSetting(false, false, true, "BGAN");

            InitializeControls();

            SetIPackNetworkSettingsHandlers();
            SetModbusConfigHandlers();
            SetModbusSecurityHandlers();
        }

        #endregion

        #region Properties

        #endregion
    }
}
