using GalaSoft.MvvmLight.Command;
using log4net;
using log4net.Appender;
using Belmeto.LoggerApp.Diagnostics;     // for MessageLogger
using Belmeto.LoggerApp.SymPro.Interfaces;            // for ISymPROSite
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;           // for BELMETOAdvancedMode
using Belmeto.LoggerApp.SymPro.Wpf.Models;             // for SymProAppContext
using Belmeto.Logger.Communication.SymphoniePro;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;  // for TestConnectionType
using Belmeto.PortalStrings;             // for Portalstrings
using Belmeto.SymProCommon;              // for MessengerType
using Utilities = Belmeto.SymProCommon.Utilities;
using static Belmeto.SymProCommon.Enums;        // for IPackModemRunMode, IPackModemRunState
using Belmeto.SymProCommon.Interfaces;   // for IMessageLogger
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;              // for Colors, SolidColorBrush
using System.Windows.Threading;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    /// <summary>
    /// This VM displays status for the connected IPACK Cellular Modem
    /// </summary>
    public class IPackStatusViewModel : BaseViewModel
    {
        #region Member Variables

        private static readonly StringsManager Portalstrings = StringsManager.GetInstance();      //  Used to get error strings
        private readonly ISymPROSite _Site;
        private readonly int _PollingInterval = 2000;
        private readonly IMessageLogger _IPackLogger = new MessageLogger(MessageLogMode.IPACK);
        private TestConnectionType _TestType;
        private string _Title = string.Empty;
        private string _LogFile = string.Empty;
        private DispatcherTimer _Timer;
        private IPackModemRunState _LastState;
        private IPackModemRunMode _LastMode;
        private ushort _LastError;
        private bool _TestSuccess;
        private bool _TestInProgress;
        private Belmeto.LoggerApp.SymPro.Wpf.Dialogs.IPackStatus _IPackStatusDialog;
        private bool _ShuttingDown;
        private int _ErrorCount;
        private ObservableCollection<LogItem> _LogItems;
        private bool _AdvancedMode;
        #endregion

        #region Constructor
        /// <summary>
        /// The constructor containing ISymPROSite as a parameter
        /// </summary>
        /// <param name="symProSite">A selected ISymPROSite object</param>
        public IPackStatusViewModel(ISymPROSite symProSite)
        {
            MessengerInstance.Register<ISymPROSite>(this, MessengerType.DeviceDisconnected, HandleDeviceDisconnected);
            _Site = symProSite;
            Title = App.GetUIString("IPackStatus");
            // Advanced mode is on only when the nrgbeta code is among the app's advanced modes.
            AdvancedMode = SymProAppContext.Instance.AdvancedModeCollection.Any(x => x.Code == BELMETOAdvancedMode.nrgbeta);
            LogItems = new ObservableCollection<LogItem>();

            // get log file name
            foreach (IAppender appender in LogManager.GetRepository().GetAppenders())
            {
                FileAppender fileAppender = appender as FileAppender;
                if (fileAppender != null)
                {
                    // LogFile is set from the appender named IPackLogFileAppender. It stays empty
                    // if no file appender has that name.
                    if (fileAppender.Name == "IPackLogFileAppender")      // Note: name must be unique, see log4net.config
                    {
                        this.LogFile = fileAppender.File;
                    }
                }
            }
        }

        /// <summary>
        /// This constructor has an additional (bool) because it is called by the "IPackStatusTest" test method, which creates the object and needs to reference it..
        /// </summary>
        /// <param name="symProSite">A selected ISymPROSite object</param>
        /// <param name="isTest">A boolean that indicates that this class is being tested</param>
        internal IPackStatusViewModel(ISymPROSite symProSite, bool isTest)
        {
            // This constructor sets only the site. It registers no disconnect handler, sets no
            // title, and leaves LogItems null.
            _Site = symProSite;
        }

        /// <summary>
        /// Unitializes an object
        /// </summary>
        public override void Uninitialize()
        {
            base.Uninitialize();
            // This removes the disconnect registration made in the public constructor.
            MessengerInstance.Unregister<ISymPROSite>(this, MessengerType.DeviceDisconnected, HandleDeviceDisconnected);
        }
        #endregion

        #region Observable Properties
        /// <summary>
        /// Gets or sets the log items
        /// </summary>
        public ObservableCollection<LogItem> LogItems
        {
            get { return _LogItems; }
            set
            {
                if (value != _LogItems)
                {
                    _LogItems = value;
                    RaisePropertyChanged("LogItems");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether Advanced Mode is enabled
        /// </summary>
        public bool AdvancedMode
        {
            get { return _AdvancedMode; }
            set
            {
                _AdvancedMode = value;
                RaisePropertyChanged("AdvancedMode");
            }
        }

        /// <summary>
        /// Gets or sets the title of the dlalog
        /// </summary>
        public string Title
        {
            get { return this._Title; }
            set
            {
                this._Title = value;
                this.RaisePropertyChanged("Title");
            }
        }

        /// <summary>
        /// Gets the file name of the log file
        /// </summary>
        public string LogFile
        {
            get { return this._LogFile; }
            private set
            {
                this._LogFile = value;
                this.RaisePropertyChanged("LogFile");
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Initializes a new DispatcherTimer (which is from System.Windows.Threading) and sets its Interval from the polling interval.
        /// </summary>
        private void InitializeTimer()
        {
            // TCP and HTTP links are polled half as often, at 4000 ms instead of 2000 ms.
            if( this._Site.ConnectedDevices.PrimaryConnectionType == Belmeto.SymProCommon.Enums.ConnectionProtocol.ViaTCP ||
                this._Site.ConnectedDevices.PrimaryConnectionType == Belmeto.SymProCommon.Enums.ConnectionProtocol.ViaHTTP )
            {
                // The interval is doubled for network links, giving 2 × 2000 = 4000 ms.
                this._Timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds( _PollingInterval * 2 ) };
            }
            else
            {
                this._Timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds( _PollingInterval ) };
            }

            // Attach the TickHandler event method to the Timer object
            _Timer.Tick += this.OnTimerAsync;
            this.StartTimer();
        }

        /// <summary>
        /// Accesses the StartTimer method.
        /// </summary>
        private void StartTimer()
        {
            this._Timer.Start();
        }

        /// <summary>
        /// Accesses the Stop method and stops the DispatcherTimer, once InitializeTimer has made it.
        /// </summary>
        public void StopTimer()
        {
            this._Timer?.Stop();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// This method called when window is closed.
        /// </summary>
        public void CloseWindow()
        {
            // The timer is stopped before the shutdown flag is set, so no new tick starts a query.
            // A poll already running is stopped by the flag checks in OnTimerAsync. Clearing the
            // dialog reference lets the next DisplayIPackStatusAsync or StartTestAsync build a new
            // dialog and timer.
            StopTimer();
            _ShuttingDown = true;
            _IPackStatusDialog = null;
            Belmeto.LoggerApp.SymPro.Wpf.Models.SymProAppContext.Instance.EndIPackTest(this._Site);
        }

        /// <summary>
        /// Displays/initializes the IPackStatus Dialog
        /// </summary>
        public async Task DisplayIPackStatusAsync()
        {
            //  just in case the current device is a SymphoniePort
            if (!this._Site.HasIPack())
            {
                return;
            }

            // A previous disconnect or close may have left _ShuttingDown set. It must be cleared
            // before the timer starts, or the first tick will stop polling.
            this._ShuttingDown = false;
            // If the dialog already exists, no new timer is created. The dialog is only restored
            // from minimized.
            if (this._IPackStatusDialog == null)
            {
                Belmeto.Logger.Communication.SymphoniePro.Payloads.IPackStatus IPackStatus = new Belmeto.Logger.Communication.SymphoniePro.Payloads.IPackStatus();
                this._IPackStatusDialog = new Belmeto.LoggerApp.SymPro.Wpf.Dialogs.IPackStatus(this);

                try
                {
                    // If this query throws, IPackStatus keeps the new empty instance created
                    // above, and its LastError is used as the baseline. The dialog is still shown
                    // and polling still starts.
                    IPackStatus = await this._Site.ConnectedDevices.Logger.QueryIPackStatusAsync();
                }
                catch (GppiException ex)
                {
                    SymProAppContext.Instance.ShowCommError(ex);
                }
                catch (SymComException ex)
                {
                    // Error 31003 is shown as the iPack timeout message box instead of the generic
                    // communication error.
                    if (ex.Error == 31003)
                    {
                        SymProAppContext.Instance.ShowMessageBox(App.GetUIString("IPackTimeoutMsg"), App.GetUIString("IPackTimeoutMsgTitle"));
                    }
                    else
                    {
                        SymProAppContext.Instance.ShowCommError(ex);
                    }
                }
                catch (Exception ex)
                {
                    SymProAppContext.Instance.ShowError(ex, string.Format(App.GetUIString("ErrorSendingTestCommand"), ex.Message), App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
                }

                this._LastError = IPackStatus.LastError;
                this._LastState = IPackModemRunState.Unknown;
                this._LastMode = IPackModemRunMode.Inactive;
                this._IPackStatusDialog.Show();
                this.InitializeTimer();
            }
            else if (this._IPackStatusDialog.WindowState == WindowState.Minimized)
            {
                this._IPackStatusDialog.WindowState = WindowState.Normal;
            }
        }

        /// <summary>
        /// Begin the test connection.
        /// </summary>
        /// <param name="test">The test type</param>
        public async Task StartTestAsync(TestConnectionType test)
        {
            //  just in case the current device is a SymphoniePort
            if (!this._Site.HasIPack())
            {
                return;
            }

            this._TestType = test;
            this._ShuttingDown = false;
            // _TestSuccess starts true. Only the catch blocks below clear it before the command
            // result is checked.
            this._TestSuccess = true;
            string testTitle = string.Empty; //  UI string
            string testTitleEng = string.Empty;  //  English string for logging
            // A test type not listed here leaves both titles empty. The test is still logged and
            // sent.
            switch (this._TestType)
            {
                case TestConnectionType.Diagnostic:
                    testTitle = App.GetUIString("TestDiagnostic");
                    testTitleEng = App.GetUIString("TestDiagnostic", true);
                    break;
                case TestConnectionType.StartRcpOutBackup:
                    testTitle = App.GetUIString("TestSecondary");
                    testTitleEng = App.GetUIString("TestSecondary", true);
                    break;
                case TestConnectionType.StartRcpOutMain:
                    testTitle = App.GetUIString("TestPrimary");
                    testTitleEng = App.GetUIString("TestPrimary", true);
                    break;
                case TestConnectionType.StartSmtp:
                    testTitle = App.GetUIString("TestEmail");
                    testTitleEng = App.GetUIString("TestEmail", true);
                    break;
                case TestConnectionType.StartSmtpNoFile:
                    testTitle = App.GetUIString("TestEmailNoFile");
                    testTitleEng = App.GetUIString("TestEmailNoFile", true);
                    break;
                case TestConnectionType.StartRcpIn:
                    testTitle = App.GetUIString("TestListening");
                    testTitleEng = App.GetUIString("TestListening", true);
                    break;
            }

            //  add a space line in there
            if (this._IPackStatusDialog != null)
            {
                LogItems.Add(new LogItem { Message = string.Empty, MessageColor = new SolidColorBrush(Colors.Black) });
            }
            else
            {
                LogItems = new ObservableCollection<LogItem>();
            }

            //  log a message that this test is beginning
            LogItems.Add(new LogItem { Message = string.Format("{0}: {1}", Utilities.GetFormattedDateString(), testTitle), MessageColor = new SolidColorBrush(Colors.Black) });
            // The file log always uses the English title, while the on-screen log uses the UI
            // language.
            this._IPackLogger.LogInfoMessage(testTitleEng);  //  always print in English

            try
            {
                //  just in case the dialog is null (because of not opening the dialog while it's still running)
                if (this._IPackStatusDialog == null)
                {
                    this._IPackStatusDialog = new Belmeto.LoggerApp.SymPro.Wpf.Dialogs.IPackStatus(this);
                    Belmeto.Logger.Communication.SymphoniePro.Payloads.IPackStatus iPackStatus = await this._Site.ConnectedDevices.Logger.QueryIPackStatusAsync();
                    this._LastState = IPackModemRunState.Unknown;
                    this._LastMode = IPackModemRunMode.Inactive;
                    this._LastError = iPackStatus.LastError;
                    this.InitializeTimer();
                }
                else if (this._IPackStatusDialog.WindowState == WindowState.Minimized)
                {
                    this._IPackStatusDialog.WindowState = WindowState.Normal;
                }

                //Send the test command to the logger
                await _Site.ConnectedDevices.Logger.TestConnectionAsync(_TestType);
            }
            catch (GppiException ex)
            {
                // If the firmware is disabled, continue with tests other than primary and secondary
                if (ex.InnerException?.Message.Contains(Belmeto.Logger.Communication.SymphoniePro.Constants.ErrorCodes.GetName(32106)) == true)
                {
                    LogItems.Add(new LogItem { Message = string.Format("{0}: {1}", Utilities.GetFormattedDateString(), App.GetUIString("TestDisabled")), MessageColor = new SolidColorBrush(Colors.Red) });
                    this._IPackLogger.LogInfoMessage(App.GetUIString("TestDisabled", true));  //  always print in English
                }
                else
                {
                    SymProAppContext.Instance.ShowCommError(ex);
                }

                this._TestSuccess = false;
            }
            catch (SymComException ex)
            {
                if (ex.Error == 31003)
                {
                    SymProAppContext.Instance.ShowMessageBox(App.GetUIString("IPackTimeoutMsg"), App.GetUIString("IPackTimeoutMsgTitle"));
                }
                else
                {
                    SymProAppContext.Instance.ShowCommError(ex);
                }

                this._TestSuccess = false;
            }
            catch (Exception ex)
            {
                SymProAppContext.Instance.ShowError(ex, string.Format(App.GetUIString("ErrorSendingTestCommand"), ex.Message), App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
                this._TestSuccess = false;
            }

            //  set the flag to true if the test command was sent successfully
            if (this._TestSuccess)
            {
                this._TestInProgress = true;
            }
            else
            {
                // A test whose command failed to send is ended at once, so the site is not left in
                // a test state.
                SymProAppContext.Instance.EndIPackTest(_Site);   //  if the test fails, we need to cancel
                this._TestInProgress = false;
            }

            //  bring the window to focus
            if ( this._IPackStatusDialog != null )
                this._IPackStatusDialog.Show();
        }

        /// <summary>
        /// Queries the modem, compares the current modem state, and then displays the IPackStatus window.
        /// </summary>
        /// <param name="forceShow">If true, the poll results will be displayed in the window</param>
        private async Task ShowIPackStatusAsync(bool forceShow)
        {
            // Nothing is queried after shutdown or when the site has no iPack. The error counter
            // is left unchanged in that case.
            if (this._ShuttingDown || !this._Site.HasIPack())
            {
                return;
            }

            bool exceptionOccurred = false;
            try
            {
                await this._Site.ConnectedDevices.QueryIPackStatusAsync();

                //  get the current mode/state
                IPackModemRunState state = this._Site.ConnectedDevices.IPack.Descriptor.RunState;
                IPackModemRunMode mode = this._Site.ConnectedDevices.IPack.Descriptor.ModemRunMode;
                // A log line is written only on a change of state or mode, unless forceShow is
                // set. _LastState starts as Unknown and _LastMode as Inactive, so the first poll
                // nearly always logs.
                if (forceShow || this._LastState != state || this._LastMode != mode)
                {
                    LogItems.Add(new LogItem { Message = string.Format("{0}: {1} - {2}", Utilities.GetFormattedDateString(), App.GetUIString(state.GetResourceKeyID()), App.GetUIString(mode.GetResourceKeyID())), MessageColor = new SolidColorBrush(Colors.Black) });
                    this._IPackLogger.LogInfoMessage(string.Format("{0} - {1} \r\n", App.GetUIString(state.GetResourceKeyID(), true), App.GetUIString(mode.GetResourceKeyID(), true)));  //  always print in English

                    //  test cancelled if connected to anything and found, then cancelled
                    //  skip if we're doing listen only test, listen only, no response is valid
                    if (this._TestInProgress && this._TestType != TestConnectionType.StartRcpIn && state == IPackModemRunState.Found && mode == IPackModemRunMode.UpdateFirmware)
                    {
                        LogItems.Add(new LogItem { Message = string.Format(App.GetUIString("TestSuccessful"), Utilities.GetFormattedDateString(), string.Empty), MessageColor = new SolidColorBrush(Colors.Green) });
                        SymProAppContext.Instance.EndIPackTest(_Site);
                        this._TestInProgress = false;
                    }
                    //  listen only, listen test success is when we get one valid packet from NIST and display "responded"
                    if( this._TestInProgress && this._TestType == TestConnectionType.StartRcpIn && state == IPackModemRunState.Responded && mode == IPackModemRunMode.NRGCOMListenRCPMode)
                    {
                        LogItems.Add(new LogItem { Message = string.Format(App.GetUIString("TestSuccessful"), Utilities.GetFormattedDateString(), string.Empty), MessageColor = new SolidColorBrush(Colors.Green) });
                        SymProAppContext.Instance.EndIPackTest(_Site);
                        this._TestInProgress = false;
                    }
                    //  get file exchange success is when we get the success code and response code and the mode is "Active"
                    if (this._TestInProgress && this._TestType == TestConnectionType.StartSmtpNoFile && state == IPackModemRunState.Success && mode == IPackModemRunMode.Active)
                    {
                        LogItems.Add(new LogItem { Message = string.Format(App.GetUIString("TestSuccessful"), Utilities.GetFormattedDateString(), string.Empty), MessageColor = new SolidColorBrush(Colors.Green) });
                        SymProAppContext.Instance.EndIPackTest(_Site);
                        this._TestInProgress = false;
                    }

                    // The last state and mode are updated only inside this branch. An unchanged
                    // poll therefore never re-logs or re-triggers a success.
                    this._LastState = state;
                    this._LastMode = mode;
                }

                //  log the last error code
                ushort errorCode = this._Site.ConnectedDevices.IPack.Descriptor.LastErrorCode.GetValueOrDefault();
                // An error code is reported only when it is non-zero and differs from the last one
                // seen. Repeats of the same code are ignored. A missing code is read as 0 and is
                // never reported. _LastError is seeded from the status query made when the dialog
                // opens, so an error that existed before the dialog opened is not reported as new.
                if (errorCode != this._LastError && errorCode != 0)
                {
                    // Any new error code clears _TestSuccess, even when no test is in progress.
                    this._TestSuccess = false;
                    string errorMessage = Portalstrings.CID("ErrorCodeT", errorCode).Printable;
                    string errorDescription = Portalstrings.CID("ErrorCodeT", errorCode).Summary;
                    LogItems.Add(new LogItem { Message = string.Format("{0}: {1} - {2}", Utilities.GetFormattedDateString(), errorMessage, errorDescription), MessageColor = new SolidColorBrush(Colors.Black) });
                    this._IPackLogger.LogInfoMessage(string.Format("{0} - {1} \r\n", errorMessage, errorDescription));    //  always print in English

                    this._LastError = errorCode;

                    //  test cancelled if connected to anything and found, then cancelled
                    if (this._TestInProgress)
                    {
                        LogItems.Add(new LogItem { Message = string.Format(App.GetUIString("TestFailed"), Utilities.GetFormattedDateString(), string.Empty), MessageColor = new SolidColorBrush(Colors.Red) });
                        SymProAppContext.Instance.EndIPackTest(_Site);
                        this._TestInProgress = false;
                    }
                }
            }
            catch (GppiException ex)
            {
                SymProAppContext.Instance.ShowCommError(ex);
                exceptionOccurred = true;
            }
            catch (SymComException ex)
            {
                if (ex.Error == 31003)
                {
                    SymProAppContext.Instance.ShowMessageBox(App.GetUIString("IPackTimeoutMsg"), App.GetUIString("IPackTimeoutMsgTitle"));
                }

                //  don't display this error if a device was disconnected
                if (!ex.Message.Contains("UTUSB_DEVICE_NOT_FOUND_ERR") &&
                    !ex.Message.Contains("NRGUSB_INVALID_RSP_ERR") &&
                     !ex.Message.Contains("NRGTCP_INVALID_RSP_ERR") &&
                    !this._ShuttingDown)
                {
                    SymProAppContext.Instance.ShowCommError(ex);
                }
                // Every caught exception counts toward _ErrorCount, whether or not it was shown to
                // the user.
                exceptionOccurred = true;
            }
            catch (Exception ex)
            {
                if (!this._ShuttingDown)
                {
                    SymProAppContext.Instance.ShowError(ex, string.Format(App.GetUIString("ErrorSendingTestCommand"), ex.Message), App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
                }
                exceptionOccurred = true;
            }

            //  keep track of how many errors occurred in a row while polling the modem status
            if (exceptionOccurred)
            {
                this._ErrorCount++;
            }
            else
            {
                this._ErrorCount = 0;
            }
        }

        /// <summary>
        /// This method is called when connection is severed, the idea is to close the
        /// dlalog before an exception is thrown from querying modem status on nonexistant device.
        /// </summary>
        /// <param name="site">The connected device. Will be null if connected device is a SymphoniePort</param>
        private void HandleDeviceDisconnected(ISymPROSite site)
        {
            // The flag is set even when there is no dialog, so any poll still running stops
            // quietly.
            this._ShuttingDown = true;
            if (site == null || this._IPackStatusDialog == null)
            {
                return;
            }

            // A disconnect that is expected during a firmware update leaves the dialog open.
            if (!SymProAppContext.Instance.BusinessContext.ExpectingFirmwareDisconnect)
            {
                this._IPackStatusDialog.Close();
            }
        }
        #endregion

        #region Commands
        private RelayCommand _OkCommand;
        /// <summary>
        /// Gets the OK Command.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                if (_OkCommand != null)
                {
                    return _OkCommand;
                }
                _OkCommand = new RelayCommand(this.OnOkCommand);
                return _OkCommand;
            }
        }

        /// <summary>
        /// This command closes dlalog and ends test
        /// </summary>
        public void OnOkCommand()
        {
            if (this._IPackStatusDialog != null)
            {
                // OK ends any test on the site and clears the in-progress flag before the dialog
                // is closed.
                Belmeto.LoggerApp.SymPro.Wpf.Models.SymProAppContext.Instance.EndIPackTest(this._Site);
                this._TestInProgress = false;
                this._IPackStatusDialog.Close();
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// This event is fired at each tick of the DispatcherTimer interval
        /// </summary>
        /// <param name="sender">DispatcherTimer object</param>
        /// <param name="e">EventArgs</param>
        internal async void OnTimerAsync(object sender, EventArgs e)
        {
            // Polling ends permanently once the site is disconnected or has no iPack. Nothing in
            // this class restarts the timer after that.
            if (!_Site.IsConnected || !_Site.HasIPack())
            {
                this.StopTimer();
                return;
            }

            try
            {
                // The timer is stopped before awaiting the poll so a slow query cannot be
                // overlapped by the next tick. It is restarted below only when the poll finished
                // and no shutdown was requested.
                StopTimer();
                await this.ShowIPackStatusAsync(false);
                // Two or more failed polls in a row close the dialog; a single failure is
                // tolerated. ShowIPackStatusAsync resets _ErrorCount to zero after any poll with
                // no exception, so only consecutive failures reach this limit.
                if (this._ErrorCount >= 2)
                {
                    //  closes window if we've encountered more than one error without returning to ShowIPackStatus
                    this._IPackStatusDialog.Close();
                    return;
                }

                // _ShuttingDown can be set while the poll is awaited, by a device disconnect or by
                // CloseWindow. In that case the timer stays stopped.
                if (!this._ShuttingDown)
                {
                    this.StartTimer();
                }
            }
            catch (Exception)
            {
                // Any exception that escapes ShowIPackStatusAsync leaves polling stopped. The
                // dialog stays open with its log intact.
                this.StopTimer();
            }
        }
        #endregion
    }

    /// <summary>
    /// This class is used for the IPackLogView to bind collections and view data.
    /// </summary>
    public class LogItem
    {
        /// <summary>
        /// Gets or sets the mesage content.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the color of the message content (red for errors).
        /// </summary>
        public System.Windows.Media.Brush MessageColor { get; set; }
    }
}
