/*
 * Shows live connection details for one site in a dialog and lets the user disconnect it. The
 * constructor subscribes to ChangedDevicesInSite messages and fills in the display name and
 * connection log. InitializeAsync must then run once, to read the first statistics and create the
 * DispatcherTimer. On each tick the timer is stopped, statistics and log are reread while the site
 * is connected, and the timer is restarted, so reads never overlap. Uninitialize unregisters and
 * stops polling, DisconnectAsync stops polling before tearing down a tunnel or direct logger link,
 * and a matching device-change message closes the dialog through CloseDialog.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Command;
using log4net;
using Belmeto.Logger.Communication;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Interfaces;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    public class ConnectionStatusViewModel : BaseViewModel
    {
        /// <summary>
        /// Null until InitializeAsync has awaited its first read; StopTimer tolerates that, but
        /// StartTimer and UpdateTimer need the timer to exist.
        /// </summary>
        private DispatcherTimer _Timer;
        private bool _Uninitialized;
        /// <summary>
        /// Poll period in milliseconds. The timer is stopped during each read, so the time between
        /// reads is 5 seconds plus however long a read takes.
        /// </summary>
        private const int POLLING_INTERVAL = 5000;
        private string _ConnectionLog;

        public ISymPROSite Site { get; private set; }

        public string Title { get; private set; }
        protected readonly IMessageLogger Messagelogger = new MessageLogger();

        /// <summary>
        /// The site must be non-null because it is dereferenced here for the name and the log;
        /// Uninitialize undoes the message registration made here.
        /// </summary>
        public ConnectionStatusViewModel(ISymPROSite site)
        {
            MessengerInstance.Register<ISymPROSite>(this, Belmeto.SymProCommon.MessengerType.ChangedDevicesInSite, HandleDeviceDisconnected);
            this.Site = site;
            this.Title = App.GetUIString("ConnectionStatusTitle");
            this.DisplayName = this.Site.GetDisplayName();
            this.ConnectionLog = this.Site.ConnectionLog.GetLog(Belmeto.LoggerApp.SymPro.Models.ConnectionLog.DeviceType.All);
        }

        /// <summary>
        /// The first statistics read finishes before the timer is created, so polling starts only
        /// after the initial values are shown.
        /// </summary>
        public async Task InitializeAsync()
        {
            await GetConnectionStatisticsAsync();
            InitializeTimer();
        }

        public override void Uninitialize()
        {
            base.Uninitialize();

            MessengerInstance.Unregister<ISymPROSite>(this, Belmeto.SymProCommon.MessengerType.ChangedDevicesInSite, HandleDeviceDisconnected);
            // The dialog can close while a statistics read is still pending (the first one before
            // InitializeTimer has run, so StopTimer has no timer to stop); StartTimer then starts
            // no timer once that read completes.
            _Uninitialized = true;
            StopTimer();
        }


        public string ConnectionLog
        {
            get { return _ConnectionLog; }
            set
            {
                _ConnectionLog = value;
                RaisePropertyChanged(nameof(ConnectionLog));
            }
        }
        /// <summary>
        /// Holds the USB resource string until the first statistics read replaces it with the
        /// site's own connection-type text.
        /// </summary>
        private string _ConnectionString = App.GetUIString(Belmeto.SymProCommon.Enums.ConnectionProtocol.Usb.GetResourceKeyID());

        public string ConnectionString
        {
            get { return _ConnectionString; }
            set
            {
                _ConnectionString = value;
                RaisePropertyChanged(nameof(ConnectionString));
            }
        }

        private Belmeto.SymProCommon.Enums.ConnectionProtocol _ConnectionType;

        public Belmeto.SymProCommon.Enums.ConnectionProtocol ConnectionType
        {
            get { return _ConnectionType; }
            set
            {
                _ConnectionType = value;
                RaisePropertyChanged(nameof(ConnectionType));
            }
        }

        /// <summary>
        /// Recomputed from ConnectionType on each read; DisconnectAsync uses it to choose between
        /// the tunnel path and the direct logger path.
        /// </summary>
        public bool IsTunnel
        {
            get
            {
                return _ConnectionType == Belmeto.SymProCommon.Enums.ConnectionProtocol.Tunnel;
            }
        }

        private string _Ipackmodel;

        public string IpackModel
        {
            get { return _Ipackmodel; }
            set
            {
                _Ipackmodel = value;
                RaisePropertyChanged(nameof(IpackModel));
            }
        }

        private string _Displayname;

        /// <summary>
        /// Unlike the other text properties, this one raises a change only when the value differs.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return _Displayname;
            }
            set
            {
                if (value == _Displayname)
                {
                    return;
                }

                _Displayname = value;

                RaisePropertyChanged(nameof(DisplayName));
            }
        }

        private string _Duration;

        public string Duration
        {
            get { return _Duration; }
            set
            {
                _Duration = value;
                RaisePropertyChanged(nameof(Duration));
            }
        }
        private string _SentBytes;

        public string SentBytes
        {
            get { return _SentBytes; }
            set
            {
                _SentBytes = value;
                RaisePropertyChanged(nameof(SentBytes));
            }
        }
        private string _ReceivedBytes;

        public string ReceivedBytes
        {
            get { return _ReceivedBytes; }
            set
            {
                _ReceivedBytes = value;
                RaisePropertyChanged(nameof(ReceivedBytes));
            }
        }

        #region DisconnectCommand
        private RelayCommand _DisconnectCommand;
        public ICommand DisconnectCommand
        {
            get
            {
                if (_DisconnectCommand == null)
                {
                    // The async lambda runs fire-and-forget, so DisconnectAsync catches its own
                    // exceptions instead of letting them escape the command.
                    _DisconnectCommand = new RelayCommand(async () => await DisconnectAsync());
                }
                return _DisconnectCommand;
            }
        }



        private async Task DisconnectAsync()
        {
            // Stopping first means no new tick starts a read while the link is torn down; after a
            // failure polling stays stopped and the dialog stays open with the error shown.
            StopTimer();
            try
            {
                if (IsTunnel)
                {
                    // Tunnel path: the app context drops the tunnel link, and then the first
                    // active tunnel connection, if there is one, is processed as a disconnection
                    // by its connection id. After that the site's descriptor-updated event is
                    // raised.
                    SymProAppContext.Instance.DisconnectFromTunnelLoggerConnection(this.Site);
                    
                    var deviceConnection = this.Site.ConnectedDevices.ActiveConnections.FirstOrDefault(c => c.Protocol == Belmeto.SymProCommon.Enums.ConnectionProtocol.Tunnel);

                    if (deviceConnection != null)
                    {
                        var connection = deviceConnection.SiteInfo;
                        await SymProAppContext.Instance.ProcessNewDisconnectionAsync(connection.Info.ConnectionId, true, this.Site);
                    }
                    
                    this.Site.RaiseCommonDescriptorUpdatedEvent();
                }
                else
                {
                    await this.Site.ConnectedDevices.Logger.DisconnectAsync();
                }

                // Reached only when disconnecting succeeded; any exception skips closing and goes
                // to the handlers below, communication errors through ShowCommError and others
                // through ShowError.
                SymProAppContext.Instance.CloseConnectionStatus();
            }
            catch (GppiException gppiExc)
            {
                SymProAppContext.Instance.ShowCommError(gppiExc);
            }
            catch (SymComException symComExc)
            {
                SymProAppContext.Instance.ShowCommError(symComExc);
            }
            catch (Exception excep)
            {
                SymProAppContext.Instance.ShowError(excep, string.Format(App.GetUIString("ErrorDisconnecting"), excep.Message),
                    App.GetUIString("ErrorCauseUnknown")
                    , App.GetUIString("ErrorSeeDetailsAndLog"));
            }
        }
        #endregion
        #region Polling Support

        /// <summary>
        /// Updates the active and cumulative statistics periodically
        /// </summary>
        /// <param name="sender">sender specifier.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private async void OnTimerAsync(object sender, EventArgs e)
        {
            try
            { 
                // An async void handler returns to the dispatcher at its first await, so the timer
                // is stopped here to keep it from firing again and starting a second read on top
                // of this one.
                StopTimer();

                // If the site is no longer connected, the timer stays stopped and polling ends
                // until StartTimer is called again.
                if (this.Site.IsConnected)
                {
                    await GetConnectionStatisticsAsync();
                    ConnectionLog = this.Site.ConnectionLog.GetLog(Belmeto.LoggerApp.SymPro.Models.ConnectionLog.DeviceType.All);
                    StartTimer();
                }
            }
            catch (Exception)
            {
                // Only failures outside the statistics read land here, such as reading IsConnected
                // or the log, because GetConnectionStatisticsAsync reports its own errors; polling
                // then stops.
                this.StopTimer();
            }
        }

        public event EventHandler CloseDialog;
        protected void OnCloseDialog()
        {
            var handler = CloseDialog;
            handler?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Creates the polling timer and starts it
        /// </summary>
        private void InitializeTimer()
        {
            _Timer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(POLLING_INTERVAL)
            };
            _Timer.Tick += OnTimerAsync;
            StartTimer();
        }

        public void StartTimer()
        {
            if (!_Uninitialized)
                _Timer.Start();
        }

        public void StopTimer()
        {
            _Timer?.Stop();
        }

        /// <summary>
        /// The interval is in milliseconds, like POLLING_INTERVAL; this call also needs
        /// InitializeTimer to have run.
        /// </summary>
        public void UpdateTimer(double interval)
        {
            _Timer.Interval = TimeSpan.FromMilliseconds(interval);
        }

        /// <summary>
        /// Gets the connection statistics.
        /// </summary>
        private async Task GetConnectionStatisticsAsync()
        {
            try
            {
                // Every exception is reported here and swallowed, so the tick handler still
                // restarts polling after a failed read and the next tick tries again.
                var statistics = await this.Site.ConnectedDevices.Logger.GetConnectionStatisticsAsync();

                ConnectionType = this.Site.ConnectedDevices.PrimaryConnectionType;
                ConnectionString = this.Site.GetDisplayConnectionType();

                ReceivedBytes = $"{statistics.RxByteCount.FormatBytes()}";
                SentBytes = $"{statistics.TxByteCount.FormatBytes()}";
                // Duration is taken as seconds and shown in TimeSpan's default form, e.g. 3725
                // becomes "01:02:05" and 90000 becomes "1.01:00:00".
                Duration = $"{TimeSpan.FromSeconds(statistics.Duration)}";
            }
            catch (GppiException gppiExc)
            {
                SymProAppContext.Instance.ShowCommError(gppiExc);
            }
            catch (SymComException symComExc)
            {
                SymProAppContext.Instance.ShowCommError(symComExc);
            }
            catch (Exception excep)
            {
                SymProAppContext.Instance.ShowError(excep, string.Format(App.GetUIString("ErrorReadingConnectionStatus"), excep.Message),
                    App.GetUIString("ErrorCauseUnknown")
                    , App.GetUIString("ErrorSeeDetailsAndLog"));
            }
        }

        #endregion

        private void HandleDeviceDisconnected(ISymPROSite site)
        {
            // Messages about other sites are ignored; the sites are compared by reference.
            if (this.Site == null || this.Site != site)
            {
                return;
            }

            // While the business context expects a firmware disconnect the dialog stays open;
            // otherwise CloseDialog asks the view to close it.
            if (!SymProAppContext.Instance.BusinessContext.ExpectingFirmwareDisconnect)
            {
                this.OnCloseDialog();
            }
        }
    }
}
