/*
 * Holds the display state for one logger: whether it shows the site view or works offline, its
 * communication settings, the device it belongs to and its advanced mode. Each property keeps a
 * private field and raises a change notification by name so that bindings refresh. The
 * parameterless constructor leaves DeviceViewModel null until something assigns it.
 */
using Telerik.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device
{
    public class LoggerViewModel : BaseViewModel
    {
        public LoggerViewModel()
        {
        }

        /// <summary>
        /// The assignment goes through the property, so a DeviceViewModel change notification is
        /// raised during construction.
        /// </summary>
        public LoggerViewModel(DeviceViewModel deviceVM)
        {
            this.DeviceViewModel = deviceVM;
        }

        /// <summary>
        /// Starts as true, so a new logger opens in site view unless something sets it otherwise.
        /// </summary>
        private bool _IsSiteViewMode = true;
        public bool IsSiteViewMode
        {
            get
            {
                return _IsSiteViewMode;
            }
            set
            {
                // The notification is raised even when the value is unchanged, unlike
                // AdvancedMode.
                _IsSiteViewMode = value;
                RaisePropertyChanged("IsSiteViewMode");
            }
        }

        private bool _IsOfflineMode;
        public bool IsOfflineMode
        {
            get
            {
                return _IsOfflineMode;
            }
            set
            {
                _IsOfflineMode = value;
                RaisePropertyChanged("IsOfflineMode");
            }
        }


        private CommunicationSettingsViewModel _CommunicationSettingsVM;
        public CommunicationSettingsViewModel CommunicationSettingsVM
        {
            get
            {
                return _CommunicationSettingsVM;
            }
            set
            {
                _CommunicationSettingsVM = value;
                RaisePropertyChanged("CommunicationSettingsVM");
            }
        }

        private DeviceViewModel _DeviceViewModel;
        public DeviceViewModel DeviceViewModel
        {
            get
            {
                return _DeviceViewModel;
            }
            set
            {
                _DeviceViewModel = value;
                RaisePropertyChanged("DeviceViewModel");
            }
        }

        private Models.AdvancedMode _AdvancedMode;
        public Models.AdvancedMode AdvancedMode
        {
            get { return _AdvancedMode; }
            set
            {
                // The notification is raised only when the new value differs from the stored one,
                // so setting the same mode again refreshes nothing.
                if (value != _AdvancedMode)
                {
                    _AdvancedMode = value;
                    this.RaisePropertyChanged("AdvancedMode");
                }
            }
        }
    }
}
