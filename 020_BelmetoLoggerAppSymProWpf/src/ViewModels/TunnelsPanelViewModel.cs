/*
 * Shows the configured tunnels in a panel and opens the tunnel settings dialog.
 * TunnelsPanelViewModel picks the tunnel connector collections out of the connectors gateway and
 * wraps each one in a TunnelViewModel. It re-announces its properties when advanced modes change
 * or when the settings dialog closes. Each TunnelViewModel listens to its tunnel's connection and
 * connector events and to internet availability, mirrors the connection state as three flags, and
 * builds a multi-line tooltip summary.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Belmeto.Logger.Communication.Connecting;
using Belmeto.Logger.Communication.SymphoniePro.Connecting;
using Belmeto.LoggerApp.SymPro.Tunnel;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Dialogs;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.SymProCommon;
using AdvancedMode = Belmeto.LoggerApp.SymPro.Wpf.Models.AdvancedMode;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels
{
    public class TunnelsPanelViewModel : BaseViewModel
    {
        public TunnelsPanelViewModel()
        {
        }

        public TunnelsPanelViewModel(IConnectorsGateway connectorsGateway)
        {
            _connectorsGateway = connectorsGateway;
            // Advanced-mode changes can switch the tunnel feature on or off, so the panel listens
            // for them; Uninitialize removes this registration.
            MessengerInstance.Register<ObservableCollection<AdvancedMode>>(this, MessengerType.AdvancedModeChange, HandleAdvancedModeChange);
        }

        public sealed override void Uninitialize()
        {
            base.Uninitialize();
            MessengerInstance.Unregister<ObservableCollection<AdvancedMode>>(this, MessengerType.AdvancedModeChange, HandleAdvancedModeChange);
        }

        private void HandleAdvancedModeChange(ObservableCollection<AdvancedMode> modes)
        {
            RaisePropertyChanged(nameof(IsTunnelFeatureEnabled));
            RaisePropertyChanged(nameof(Tunnels));
        }

        private IConnectorsGateway _connectorsGateway;

        /// <summary>
        /// Builds a new list of new view models on every read, so raising a change for Tunnels
        /// makes the view fetch a fresh set.
        /// </summary>
        public List<TunnelViewModel> Tunnels
        {
            get
            {
                var tunnels = new List<TunnelViewModel>();
                foreach (var connector in _connectorsGateway.SiteConnectorCollections)
                {
                    // Gateway collections that are not tunnel collections are skipped.
                    var tunnel = connector as TunnelSiteConnectorsCollection;
                    if (tunnel == null) continue;
                    tunnels.Add(new TunnelViewModel(tunnel));
                }

                return tunnels;
            }
        }

        /// <summary>
        /// True only while the tunnel advanced mode is active in the app context.
        /// </summary>
        public bool IsTunnelFeatureEnabled => SymProAppContext.Instance.IsAdvancedModeIsActive(AppCode.BELMETOAdvancedMode.BelmetoTunnel);

        private RelayCommand _editSettingsCommand;
        public ICommand EditSettingsCommand => _editSettingsCommand ?? (_editSettingsCommand = new RelayCommand(async () => { await LaunchTunnelConfigDialogAsync(); }));

        public async Task LaunchTunnelConfigDialogAsync()
        {
            // Each opening starts from a new dialog view model, which loads the stored
            // configurations itself.
            var vm = new ViewModels.Tunnel.TunnelConfigurationsViewModel();

            var modal = new TunnelConfigurationsDialog
            {
                Title = App.GetUIString("TunnelConfigurations"),
                DataContext = vm,
                Owner = System.Windows.Application.Current.MainWindow
            };

            // Lets a successful save close the window.
            vm.OnRequestClose += (s, e) => modal.Close();

            // Blocks until the window closes, so the tunnel list is refreshed only afterwards.
            modal.ShowDialog();

            RaisePropertyChanged(nameof(Tunnels));
        }
    }

    public class TunnelViewModel : BaseViewModel
    {
        private TunnelSiteConnectorsCollection _tunnel;
        private string _connectionStateMessage;

        /// <summary>
        /// Accepts any site connector collection, but the members below read it through the
        /// TunnelSiteConnectorsCollection cast, so a tunnel collection is expected.
        /// </summary>
        public TunnelViewModel(ISiteConnectorCollection tunnel)
        {
            tunnel.ConnectionStateChanged += TunnelOnConnectionStateChanged;
            tunnel.SiteConnectorAvailable += TunnelOnSiteConnectorConnectionChangedHandler;
            tunnel.SiteConnectorDisconnected += TunnelOnSiteConnectorConnectionChangedHandler;
            InternetAvailability.AvailabilityChanged += InternetAvailabilityOnAvailabilityChanged;
            _tunnel = tunnel as TunnelSiteConnectorsCollection;
        }

        private void InternetAvailabilityOnAvailabilityChanged()
        {
            // Losing internet access disconnects the tunnel; regaining it does nothing here.
            if (InternetAvailability.IsInternetAvailable() == false)
            {
                _tunnel.Disconnect();
            }
        }

        private void TunnelOnSiteConnectorConnectionChangedHandler(object sender, ISiteConnector siteConnector)
        {
            RaisePropertyChanged(nameof(TunnelSummaryToolTip));
        }

        private void TunnelOnConnectionStateChanged(object sender, CollectionConnectionStateChangedEventArgs args)
        {
            // Copies the reported state onto the tunnel so that the three flag properties and the
            // tooltip read the new value.
            _tunnel.ConnectionState = args.State;
            RaisePropertyChanged(nameof(Disconnected));
            RaisePropertyChanged(nameof(Connecting));
            RaisePropertyChanged(nameof(Connected));
            RaisePropertyChanged(nameof(TunnelSummaryToolTip));
            // Setting the message raises its own change notifications, including one for the
            // tooltip.
            ConnectionStateMessage = args.Message;
        }

        public string Name
        {
            get => _tunnel?.Name;
            set
            {
                if (_tunnel != null)
                {
                    _tunnel.Name = value;
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }

        /// <summary>
        /// At most one of these three flags is true at a time, since each compares the same state
        /// to a different value.
        /// </summary>
        public bool Disconnected => _tunnel.ConnectionState == SiteConnectorCollectionState.Disconnected;

        public bool Connecting => _tunnel.ConnectionState == SiteConnectorCollectionState.Connecting;

        public bool Connected => _tunnel.ConnectionState == SiteConnectorCollectionState.Connected;

        public string ConnectionStateMessage
        {
            get { return _connectionStateMessage; }
            private set
            {
                _connectionStateMessage = value;
                RaisePropertyChanged(nameof(ConnectionStateMessage));
                RaisePropertyChanged(nameof(TunnelSummaryToolTip));
            }
        }

        public string TunnelSummaryToolTip
        {
            get
            {
                var tooltip = new System.Text.StringBuilder();
                tooltip.AppendLine(App.GetUIString("Name") + ": " + _tunnel.Name);
                // The version line is left out when the tunnel reports no version.
                if (!string.IsNullOrEmpty(_tunnel.Version))
                    tooltip.AppendLine("Version: " + _tunnel.Version);
                tooltip.AppendLine("Server: " + _tunnel.Server);
                tooltip.AppendLine($"Status: {_tunnel.ConnectionState}");

                // The state message is indented beneath the status line and left out when it is
                // blank.
                if (!string.IsNullOrWhiteSpace(ConnectionStateMessage))
                {
                    tooltip.AppendLine("\t" + ConnectionStateMessage);
                }

                // Looks up the saved configuration with exactly the same name, compared
                // case-sensitively, from the IConfiguration held by SimpleIoc. With no match the
                // line reads "No".
                var connectOnStartup = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<Belmeto.LoggerApp.SymPro.Tunnel.IConfiguration>()
                    .TunnelConfigurations
                    .FirstOrDefault(c => c.Name.Equals(_tunnel.Name))
                    ?.LaunchOnStartup ?? false;

                var label = connectOnStartup ? "Yes" : "No";

                tooltip.AppendLine("Connects at startup: " + label);

                // The logger count appears only while the tunnel is connected and has at least one
                // connector.
                if (_tunnel.ConnectionState == SiteConnectorCollectionState.Connected && _tunnel.SiteConnectors.Count > 0)
                    tooltip.AppendLine($"Logger Count: {_tunnel.SiteConnectors.Count}");

                return tooltip.ToString();
            }
        }
    }
}
