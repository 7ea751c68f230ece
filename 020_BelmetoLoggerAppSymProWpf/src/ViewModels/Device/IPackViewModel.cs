/*
 * Drives the iPack page of the WPF app. It reads the iPack's firmware, model, network, Modbus,
 * modem and GPS values through the site's connected devices, shows them, and writes edited
 * settings back. Construction checks firmware compatibility and decides whether Modbus access is
 * turned on. InitializeAsync then powers the modem up when needed, polls its run state, loads
 * settings and can start a 10-second status timer. The edit fields keep OldValue/CurrentValue
 * pairs that the reload, discard and save paths keep in step. Two System.Timers timers poll status
 * and GPS on pool threads, and long operations show a busy message through the messenger and hide
 * it when they finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belmeto.SymProCommon;
using GalaSoft.MvvmLight.Ioc;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using static Belmeto.SymProCommon.Enums;
using Belmeto.Logger.Communication.SymphoniePro;
using System.Timers;
using Belmeto.LoggerApp.SymPro.Models;
using System.Threading.Tasks;
using Belmeto.Logger.Communication;
using Belmeto.SymProCommon.Objects;
using Belmeto.LoggerApp.SymPro.Interfaces;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device
{
    /// <summary>
    /// Inherits the IPack descriptor, the edit fields (IspUsername, Pin, IPAddress and the rest),
    /// the dirty flags, the visibility flags and InitializeControls from BaseIPackViewModel, since
    /// none of them are declared here.
    /// </summary>
    public class IPackViewModel : BaseIPackViewModel
    {
        #region private class members

        /// <summary>
        /// Fires every 10 s once ToggleGpsOnAsync starts it. Elapsed runs on a thread-pool thread
        /// because no SynchronizingObject is set.
        /// </summary>
        private readonly System.Timers.Timer _GPSRefreshTimer = new System.Timers.Timer();
        /// <summary>
        /// Polls the iPack status every 10 s while ToggleStatusTimerOn has it running. It is
        /// stopped during reboots, firmware upgrades and the carrier dialog so that its queries do
        /// not overlap theirs.
        /// </summary>
        private readonly System.Timers.Timer _StatusRefreshTimer = new System.Timers.Timer();
        /// <summary>
        /// Set by CheckCompatibleFW and read by both constructors and the firmware-upgrade close
        /// handler to decide whether Modbus access is turned on.
        /// </summary>
        private bool _CompatibleEquipment;
        /// <summary>
        /// Copied from InitializeAsync's parameter. While it is true, the early HideBusy after the
        /// power-up sequence is skipped.
        /// </summary>
        private bool _IsLoadingConfigFile;
        string _CompatibleEquipmentMessage = string.Empty;
        string _CompatibleEquipmentTitle = string.Empty;
        /// <summary>
        /// Snapshot of IPack.Model taken in InitializeAsync. LoadIPackModemOrEthernetStatusAsync
        /// branches on it, so calls made before any InitializeAsync see the enum's default value.
        /// </summary>
        IPackModel _Model;

        // sendToLogger check
        private bool _IsTurningModemOn;

        //Firmware upgrade check
        private bool _IsUpgradeAllowed;

        // Handling old firmware error
        private bool _IsHandlingOldFirmware;

        // Set while the single nested re-run for modules without a modem is in progress
        private bool _IsRerunningWithoutModem;

        /// <summary>
        /// One descriptor reused for every Modbus save. UpdateIPackSettingsAsync overwrites its
        /// enable, address, port, security and ten secure-list slots before each send.
        /// </summary>
        ModbusDescriptor _ModbusDescriptor = new ModbusDescriptor();
        string _StatusBusyMessage = string.Empty;
        private string _ModemSpeed;

        /// <summary>
        /// Starts as the "Start" label and flips between Start and Stop with the GPS timer.
        /// </summary>
        string _GpsButtonText = App.GetUIString("Start");
        /// <summary>
        /// Read by ToggleGpsAsync to choose between starting and stopping GPS polling.
        /// </summary>
        private bool _IsGPSRunning;

        #endregion


        /// <summary>
        /// Marks this constructor as the one the MvvmLight SimpleIoc container uses. It wires both
        /// timer handlers and gives Modbus a view model with no site.
        /// </summary>
        [PreferredConstructor]
        public IPackViewModel() : base()
        {
            // Removing each handler before adding it keeps at most one subscription per timer, so
            // every Elapsed tick runs each handler once.
            this._GPSRefreshTimer.Elapsed -= new System.Timers.ElapsedEventHandler(this.GPSTimerEventProcessorAsync);
            this._StatusRefreshTimer.Elapsed -= new ElapsedEventHandler(this.StatusTimerEventProcessorAsync);
            this._StatusRefreshTimer.Elapsed += new ElapsedEventHandler(this.StatusTimerEventProcessorAsync);
            this._GPSRefreshTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.GPSTimerEventProcessorAsync);
            // Placeholder Modbus view model. The site constructor replaces it only for compatible
            // Flex, iPackEthernet and iPackWiFiGsm units.
            Modbus = new ModbusViewModel();
        }

        /// <summary>
        /// Binds the view model to a site, listens for common-descriptor updates and runs the
        /// firmware check before deciding on Modbus access.
        /// </summary>
        public IPackViewModel(ISymPROSite site) : this()
        {
            this.SymPROSite = site;
            this.SymPROSite.CommonDescriptorUpdatedEvent += new EventHandler(CommonDescriptorUpdatedHandler);
            // Must run after SymPROSite is set because it reads the site's iPack descriptor. It
            // also sets CompatibleEquipment, which the block below tests.
            CheckCompatibleFW();


            if (site.HasIPack())
            {
                if ((site.ConnectedDevices.IPack.Descriptor.Model == IPackModel.Flex)
                    || (site.ConnectedDevices.IPack.Descriptor.Model == IPackModel.iPackEthernet)
                    || (site.ConnectedDevices.IPack.Descriptor.Model == IPackModel.iPackWiFiGsm)
                    )
                {
                    // An incompatible unit keeps IsIPackAccess unset and the site-less Modbus view
                    // model. CheckCompatibleFW has already switched the page into the old-firmware
                    // layout for it.
                    if (CompatibleEquipment)
                    {
                        this.IsIPackAccess = true;
                        Modbus = new ModbusViewModel(this.SymPROSite);
                    }
                }
            }
        }

        /// <summary>
        /// Classifies the connected iPack from its model and the integer form of its firmware
        /// version, then fills the compatibility flags, title and message. With no iPack, both
        /// flags stay true and nothing else changes. Trace for a non-Flex unit at fw 5000: below
        /// 9900 and at least 60, so it becomes incompatible with the out-of-date message and
        /// upgrades stay allowed. The same unit at fw 40 also loses IsUpgradeAllowed.
        /// </summary>
        private void CheckCompatibleFW()
        {
            CompatibleEquipment = true;
            IsUpgradeAllowed = true;
            if (this.SymPROSite.HasIPack())
            {
                // A missing firmware string is replaced with "0.0.0" before conversion so the
                // converter is never handed null.
                int fw = Utilities.ConvertFWStringToInt(this.SymPROSite.ConnectedDevices.IPack.Descriptor.FirmwareVersion ?? "0.0.0");
                // Any one of three conditions marks the equipment unsupported: the legacy Veriteq
                // model, a model absent from IPackModelList, or a firmware value of 0.
                if ((this.SymPROSite.ConnectedDevices.IPack.Descriptor.Model == IPackModel.LegacyVeriteq)
                    || (IPackModelList.All(m => (IPackModel)m.Value != this.SymPROSite.ConnectedDevices.IPack.Descriptor.Model))
                    || (fw == 0)
                    )
                {
                    CompatibleEquipmentTitle = App.GetUIString("EquipmentWarningTitle");
                    CompatibleEquipmentMessage = App.GetUIString("UnsupportedIPackMessage");
                    CompatibleEquipment = false;
                    IsUpgradeAllowed = false;

                    if (fw == 0)
                    {
                        // When the firmware read back as 0, the display label is forced to the
                        // LegacyVeriteq model name whatever model the descriptor reported.
                        this.IPack.DisplayModelAndNumber = App.GetUIString(IPackModel.LegacyVeriteq.GetResourceKeyID());
                    }
                }
                else
                {
                    // Flex units use their own thresholds. Trace at fw 80: below 100, so it is
                    // incompatible with the firmware title. Since 80 ≥ 6 the message is the
                    // updatable one and IsUpgradeAllowed stays true. At fw 4 the not-updatable
                    // message is shown and upgrades are blocked.
                    if (this.SymPROSite.ConnectedDevices.IPack.Descriptor.Model == IPackModel.Flex)
                    {
                        // Must have version 1.0.0 or higher
                        if (fw < 100)
                        {
                            CompatibleEquipment = false;
                            CompatibleEquipmentTitle = App.GetUIString("IPackFirmwareNotCompatible");
                        }

                        if (fw >= 6)
                        {
                            CompatibleEquipmentMessage = App.GetUIString("FirmwareOutOfDateMessage");
                        }
                        else
                        {
                            CompatibleEquipmentMessage = App.GetUIString("FirmwareOutOfDateNotUpdatableMessage");
                            IsUpgradeAllowed = false;
                        }
                    }
                    else
                    {
                        // Every non-Flex supported model below 9900 is incompatible. The 60
                        // threshold only decides whether the firmware can still be upgraded from
                        // here.
                        if (fw < 9900)
                        {
                            if (fw >= 60)
                            {
                                CompatibleEquipmentMessage = App.GetUIString("FirmwareOutOfDateMessage");
                                CompatibleEquipment = false;
                            }
                            else
                            {
                                CompatibleEquipmentMessage = App.GetUIString("FirmwareOutOfDateNotUpdatableMessage");
                                CompatibleEquipment = false;
                                IsUpgradeAllowed = false;
                            }
                            CompatibleEquipmentTitle = App.GetUIString("IPackFirmwareNotCompatible");
                        }
                    }
                }

            }

            // Any incompatible outcome, from either branch, locks the page into the
            // firmware-update layout.
            if (!CompatibleEquipment)
            {
                HandleOldFirmwareError();
            }
        }

        /// <summary>
        /// The setter raises change notification on every assignment, even when the value has not
        /// changed.
        /// </summary>
        public bool CompatibleEquipment
        {
            get { return _CompatibleEquipment; }
            set
            {
                _CompatibleEquipment = value;
                this.RaisePropertyChanged("CompatibleFW");
            }
        }

        public string CompatibleEquipmentMessage
        {
            get { return _CompatibleEquipmentMessage; }
            set
            {
                _CompatibleEquipmentMessage = value;
                this.RaisePropertyChanged("CompatibleFWMessage");
            }
        }

        public string CompatibleEquipmentTitle
        {
            get { return _CompatibleEquipmentTitle; }
            set
            {
                _CompatibleEquipmentTitle = value;
                this.RaisePropertyChanged("CompatibleEquipmentTitle");
            }
        }

        /// <summary>
        /// Main load sequence. It refreshes site info, then takes one of three paths by model and
        /// modem state: power up and wait, read an already-running modem, or reboot a modem-less
        /// unit and run once more. It finishes with ModemSpeed, InitializeControls and a property
        /// refresh. startTimers decides whether the 10-second status poll starts.
        /// isLoadingFromSiteView skips reloading the network and Modbus edit fields.
        /// </summary>
        public async Task InitializeAsync(bool startTimers, bool isLoadingFromSiteView = false, bool isLoadingConfigFile = false)
        {
            this._IsLoadingConfigFile = isLoadingConfigFile;
            // Reset at the start so a previous old-firmware state does not carry over.
            // IsUpgradeAllowed stays false until one of the modem paths sets it back to true.
            IsHandlingOldFirmware = false;
            IsUpgradeAllowed = false;
            this.IPack.Status = App.GetUIString("Inactive");

            try
            {
                this.ShowLoadingMessageWhenNotEmptyOrWhitespace(App.GetUIString("ReadingFromIPack"));

                // Applies the app-wide advanced-mode setting before any device query.
                HandleAdvancedModeChange(Models.SymProAppContext.Instance.AdvancedModeCollection);
                // Raised around UpdateInfoAsync so bindings on IsTurningModemOn show activity
                // while the site refreshes.
                this.IsTurningModemOn = true;
                await this.SymPROSite.UpdateInfoAsync(true);
                this.IsTurningModemOn = false;

                // Taken after UpdateInfoAsync so later status loads branch on the freshly read
                // model.
                _Model = IPack.Model;
                this.RaisePropertyChanged("IsIPackAccessWithModem");
                // Legacy Veriteq and NonModem units go to the reboot-and-rerun branch further
                // down. All other models take one of the two modem paths.
                if ((IPack.Model != IPackModel.LegacyVeriteq) && (IPack.Model != IPackModel.NonModem))
                {
                    // Power-up path. It runs when the modem is not connected and the unit is not
                    // already in SystemStarting.
                    if (!IPack.IsModemConnected() && (IPack.RunState != IPackModemRunState.SystemStarting))
                    {
                        this.IsTurningModemOn = true;
                        StatusBusyMessage = App.GetUIString("IPackInitializing");
                        IPack.ModemId = App.GetUIString("IPackInitializing");
                        this.ShowLoadingMessageWhenNotEmptyOrWhitespace(App.GetUIString("IPackInitializing"));
                        await this.SymPROSite.ConnectedDevices.IPack.QueryEquipInfoAsync();
                        await TurnOnIPackAsync();

                        // Blocks while the unit is shut down or the modem is still initializing.
                        // Re-sends turn-on every ten polls, and throws InvalidOperationException
                        // if the iPack reports a firmware error code.
                        await WaitForModemAndAttemptTurnOnAsync(App.GetUIString("IPackInitializing"),
                            () => (IPack.RunState == IPackModemRunState.NRGCOMShutdownState)
                            || (IPack.ModemRunMode == IPackModemRunMode.NRGCOMInitialization));
                        IsUpgradeAllowed = true;
                        if (!isLoadingFromSiteView)
                        {
                            // Network and Modbus edit fields are reloaded only when the caller is
                            // not the site view. Modbus settings load only when Modbus access was
                            // turned on at construction.
                            await LoadIPackNetworkSettingsAsync();
                            if (IsIPackAccess)
                            {
                                await LoadIPackModbusSettingsAsync();
                            }
                        }

                        await this.LoadIPackMfgValuesAsync();

                        // Hides the busy overlay early unless a config file is loading. The
                        // finally blocks below send HideBusy again in any case.
                        if (!this._IsLoadingConfigFile)
                            MessengerInstance.Send<bool>(true, MessengerType.HideBusy);

                        this.RaisePropertyChanged("IPack");
                        
                        try
                        {
                            var tasks = new List<Task>();

                            // Wait for either possible IPack ModemIRunState to trigger, then query IPack Status
                            await WaitForModemAndAttemptTurnOnAsync(string.Empty,
                                () => RunStateIsShutdownOrWakeup());

                            // Flex units skip the carrier, modem-id and SymCheck-id queries. Every
                            // other model runs them alongside the modem/Ethernet status load.
                            if (IPack.Model != IPackModel.Flex)
                            {
                                tasks.Add(SymPROSite.ConnectedDevices.IPack.QueryCarrierValuesAsync());
                                tasks.Add(SymPROSite.ConnectedDevices.IPack.QueryModemIdAsync());
                                tasks.Add(SymPROSite.ConnectedDevices.IPack.QuerySymCheckIdAsync());
                            }
                            tasks.Add(LoadIPackModemOrEthernetStatusAsync());

                            // Runs the queries concurrently. Awaiting Task.WhenAll rethrows the
                            // first faulted task's exception into the catch blocks below.
                            await Task.WhenAll(tasks);

                            ModemSpeed = IPack.ModemSpeed;

                            // Starts the 10-second status poll only when the caller asked for
                            // timers.
                            ToggleStatusTimerOn(startTimers);
                            this.RaisePropertyChanged("IPack");
                        }
                        finally
                        {
                            this.IsTurningModemOn = false;
                            StatusBusyMessage = string.Empty;
                            MessengerInstance.Send<bool>(true, MessengerType.HideBusy);
                        }
                    }
                    else
                    {
                        // Already-running path. Upgrades become allowed at once, and no wait loop
                        // is needed.
                        IsUpgradeAllowed = true;
                        // Already on and connected to the modem
                        await this.SymPROSite.ConnectedDevices.IPack.QueryEquipInfoAsync();
                        await this.LoadIPackMfgValuesAsync();


                        // Carrier values are skipped for Flex units and when the iPack is reached
                        // through a modem.
                        if ((IPack.Model != IPackModel.Flex) && (!IsIPackAccessWithModem))
                        {
                            await this.SymPROSite.ConnectedDevices.IPack.QueryCarrierValuesAsync();
                        }

                        await LoadIPackModemOrEthernetStatusAsync();
                        if (!isLoadingFromSiteView)
                        {
                            await LoadIPackNetworkSettingsAsync();
                            if (IsIPackAccess)
                            {
                                await LoadIPackModbusSettingsAsync();
                            }
                        }

                        // update modem speed
                        ModemSpeed = IPack.ModemSpeed;

                        // Any failure of the id queries, including the SymCheck one, leaves the
                        // modem id showing the "unavailable while connected" text instead of
                        // stopping the load.
                        try
                        {
                            // QueryModemIdAsync will return an error 10007 if connected to a Modem
                            if (!IsIPackAccessWithModem)
                                await this.SymPROSite.ConnectedDevices.IPack.QueryModemIdAsync();

                            await this.SymPROSite.ConnectedDevices.IPack.QuerySymCheckIdAsync();
                        }
                        catch (Exception)
                        {
                            IPack.ModemId = App.GetUIString("UnavailableWhileConnected");
                        }

                        ToggleStatusTimerOn(startTimers);
                        this.RaisePropertyChanged("IPack");   
                    }
                }
                else if (!_IsRerunningWithoutModem) // NO MODEM!
                {
                    this.IsTurningModemOn = true;
                    // A unit that is not shut down is power-cycled through RebootIPackAsync. A
                    // shut-down unit is only turned on and then polled until it leaves the
                    // shutdown and wakeup states.
                    if (IPack.RunState != IPackModemRunState.NRGCOMShutdownState)
                    {
                        await RebootIPackAsync();
                    }
                    else
                    {
                        await TurnOnIPackAsync();
                        await WaitForModemAndAttemptTurnOnAsync(App.GetUIString("TurningOnIPack"),
                            () => RunStateIsShutdownOrWakeup());                        
                    }
                    _IsRerunningWithoutModem = true;
                    try
                    {
                        // The nested call passes no config-file flag, so it runs with
                        // isLoadingConfigFile false. Its own catch and finally blocks handle its
                        // errors and busy message.
                        await InitializeAsync(startTimers, isLoadingFromSiteView);
                    }
                    finally
                    {
                        // Cleared in finally so a failed nested run does not leave the guard set
                        // and block the next initialization.
                        _IsRerunningWithoutModem = false;
                    }

                    IsTurningModemOn = false;
                }

                // Reached after every branch, including the nested rerun, so speed and control
                // state always reflect the last descriptor read.
                ModemSpeed = IPack.ModemSpeed;

                InitializeControls();
                this.RaisePropertyChanged("IPack");
            }
            catch (GppiException communicationException)
            {
                // A communication error is silent when its inner SymCom code means the USB cable
                // was unplugged, the unit powered off, or a receive timeout. Other inner codes,
                // and errors with no SymCom inner exception, show the comm-error dialog.
                if ((communicationException.InnerException != null)
                    && (communicationException.InnerException is SymComException))
                {
                    SymComException inner = (SymComException)communicationException.InnerException;

                    if (inner.IsUSBUnpluggedError() || (inner.Error == (uint)SymComError.ERROR_RCV_POWERED_OFF_CUSTOM_MFG) || (inner.Error == (uint)SymComError.RCV_TIME_OUT))
                    {
                        // ignore
                    }
                    else
                    {
                        Models.SymProAppContext.Instance.ShowCommError(communicationException);
                    }
                }
                else
                {
                    Models.SymProAppContext.Instance.ShowCommError(communicationException);
                }
            }
            catch (SymComException symComEx)
            {
                HandleSymComExceptionForInitialize(symComEx);
            }
            catch (InvalidOperationException e)
            {
                // The firmware error codes are matched against the message text because the wait
                // loop reports them only inside the exception message.
                string check = e.Message;
                // Matches the InvalidOperationException thrown by
                // WaitForModemAndAttemptTurnOnAsync, whose message includes one of these numeric codes.
                // Other InvalidOperationExceptions are rethrown unless they are the STA threading
                // message.
                if (check.Contains(((ushort)ErrorStatus.IPackFirmwareNewer).ToString())
                    || check.Contains(((ushort)ErrorStatus.DeviceFwNotSupported).ToString()))
                {
                    HandleOldFirmwareError();
                }
                else if (e.Message.Contains(@"The calling thread must be STA"))
                {
                    // Accept exception and continue processing 
                }
                else
                {
                    throw;
                }
            }
            catch (AggregateException ex)
            {
                // Only an AggregateException wrapping a SymComException is handled like a direct
                // one. Anything else is logged and rethrown to the caller.
                SymComException symComEx = ex.InnerException as SymComException;

                if (symComEx == null)
                {
                    MessageLogger.LogException(ex);
                    throw;
                }

                HandleSymComExceptionForInitialize(symComEx);
            }
            catch (Exception e)
            {
                // Any other failure is reported with the network-settings reading text and the
                // exception message inserted.
                Models.SymProAppContext.Instance.ShowError(e,
                    string.Format(App.GetUIString("ErrorReadingIpackNetSettings"), e.Message),
                    App.GetUIString("ErrorCauseUnknown"),
                    App.GetUIString("ErrorSeeDetailsAndLog"));
            }
            finally
            {
                // Runs on every exit path, so the busy overlay is hidden even after a rethrow.
                MessengerInstance.Send<bool>(true, MessengerType.HideBusy);
            }
        }

        /// <summary>
        /// Shared SymCom handling for InitializeAsync. Every exception is logged first. Unplugged,
        /// powered-off, receive-timeout and plain timeout codes then stop there. An extended
        /// timeout, or an inner receive timeout, shows the timeout box. Everything else shows the
        /// comm-error dialog.
        /// </summary>
        private void HandleSymComExceptionForInitialize(SymComException exception)
        {
            MessageLogger.LogException(exception);

            // Exceptions to ignore
            if (exception.IsUSBUnpluggedError() || (exception.Error == (uint)SymComError.ERROR_RCV_POWERED_OFF_CUSTOM_MFG)
                || (exception.Error == (uint)SymComError.RCV_TIME_OUT)
                || (exception.Error == (uint)SymComError.TIME_OUT))
            {
                // Accept exception and continue processing - ignore these messages for 
                // scenarios where we are trying to read data from the iPack while iPack is shutting down
                // This was happening when logger battery is low and trying to read certain data from iPack was 
                // triggering these exceptions. 
            }
            else if (exception.Error == (uint)SymComError.TIME_OUT_EX || (exception.InnerException is SymComException && ((SymComException)exception.InnerException).Error == (uint)SymComError.RCV_TIME_OUT))
            {
                Models.SymProAppContext.Instance.ShowMessageBox(App.GetUIString("IPackTimeoutMsg"), App.GetUIString("IPackTimeoutMsgTitle"));
            }
            else
            {
                Models.SymProAppContext.Instance.ShowCommError(exception);
            }
        }

        /// <summary>
        /// Runs the base teardown, then detaches both timer handlers. The timers themselves are not
        /// stopped here, so a running timer keeps firing with no handler attached.
        /// </summary>
        public override void Uninitialize()
        {
            base.Uninitialize();
            this._GPSRefreshTimer.Elapsed -= new System.Timers.ElapsedEventHandler(this.GPSTimerEventProcessorAsync);
            this._StatusRefreshTimer.Elapsed -= new ElapsedEventHandler(this.StatusTimerEventProcessorAsync);
        }

        #region properties

        /// <summary>
        /// Bound by the view to show modem activity. It is set around power-up, reboot and
        /// site-refresh steps and cleared afterwards.
        /// </summary>
        public bool IsTurningModemOn
        {
            get { return _IsTurningModemOn; }
            set
            {
                _IsTurningModemOn = value;
                RaisePropertyChanged("IsTurningModemOn");
            }
        }

        /// <summary>
        /// Stays false during a load until a modem path sets it true. CheckCompatibleFW clears it
        /// for firmware that cannot be upgraded from the app.
        /// </summary>
        public bool IsUpgradeAllowed
        {
            get { return _IsUpgradeAllowed; }
            set
            {
                _IsUpgradeAllowed = value;
                RaisePropertyChanged("IsUpgradeAllowed");
            }
        }

        /// <summary>
        /// Set only by HandleOldFirmwareError. The firmware-upgrade close handler reads it to
        /// choose between a full reinitialization and a plain logger refresh.
        /// </summary>
        public bool IsHandlingOldFirmware
        {
            get { return _IsHandlingOldFirmware; }
            set
            {
                _IsHandlingOldFirmware = value;
                RaisePropertyChanged("IsHandlingOldFirmware");
            }
        }

        /// <summary>
        /// True from FwUpgrade until the firmware dialog's closed event arrives.
        /// </summary>
        public bool IsUpgradingFW { get; set; }

        /// <summary>
        /// Shown while the modem is powering up and cleared in the power-up path's finally block.
        /// </summary>
        public string StatusBusyMessage
        {
            get { return _StatusBusyMessage; }
            set
            {
                _StatusBusyMessage = value;
                RaisePropertyChanged("StatusBusyMessage");
            }
        }

        public string GpsButtonText
        {
            get { return _GpsButtonText; }
            set
            {
                _GpsButtonText = value;
                this.RaisePropertyChanged("GpsButtonText");
            }
        }

        /// <summary>
        /// Flex speeds get the megabit-per-second abbreviation appended at read time. A stored
        /// "100" reads back as "100" plus a space and the abbreviation. Other models read the
        /// stored text unchanged.
        /// </summary>
        public string ModemSpeed
        {
            get
            {
                if (SymPROSite != null)
                {
                    if (SymPROSite.ConnectedDevices.IPack.Descriptor.Model == IPackModel.Flex)
                    {
                        return string.Format("{0} {1}", _ModemSpeed, App.GetUIString("AbbrMegabitPerSec"));
                    }
                }
                return _ModemSpeed;
            }
            set
            {
                _ModemSpeed = value;
                RaisePropertyChanged("ModemSpeed");
            }
        }

        /// <summary>
        /// Returns null when no site is bound. CommonDescriptorUpdatedHandler raises change
        /// notification for it whenever the site reports an update.
        /// </summary>
        public CommonDescriptor CommonDescriptor
        {
            get
            {
                if (SymPROSite != null)
                    return (CommonDescriptor)SymPROSite.CommonDescriptor;
                else
                    return null;
            }
        }

        #endregion

        #region Read IPack ICommand Implementation

        private RelayCommand _ReadIPackSettings;
        public ICommand ReadIPackSettings
        {
            get
            {
                // Created once on first access and reused on every later access.
                return _ReadIPackSettings ?? (_ReadIPackSettings = new RelayCommand(
                                    async () => await ReadIPackSettingsAsync()));
            }
        }

        /// <summary>
        /// Querys the iPack for network settings and updates the iPack with current network settings.
        /// </summary>
        /// <returns></returns>
        public async Task ReadIPackSettingsAsync()
        {
            // Defaults to OK so a clean page reloads without prompting. When edits are pending,
            // the user must confirm that they will be discarded.
            MessageBoxResult result = MessageBoxResult.OK;

            if (IPackIsDirty)
            {
                result = SymProAppContext.Instance.ShowMessageBox(
                    App.GetUIString("LoadFromLoggerChangesPrompt"),
                    App.GetUIString("WarningUnsavedChanges"), MessageBoxButton.OKCancel);
            }

            if (result == MessageBoxResult.OK)
            {
                try
                {
                    this.ShowLoadingMessageWhenNotEmptyOrWhitespace(App.GetUIString("ReadingFromIPack"));

                    // Reloading the network settings rewrites both OldValue and CurrentValue of
                    // every field, which is how pending edits are discarded.
                    await LoadIPackNetworkSettingsAsync();
                    if (IsIPackAccess)
                    {
                        await LoadIPackModbusSettingsAsync();
                    }

                }
                catch (GppiException communicationException)
                {
                    // The inner exception is checked only when it is a SymComException. Only a
                    // receive time-out gets the dedicated time-out box.
                    if ((communicationException.InnerException is SymComException) && (((SymComException)communicationException.InnerException).Error == (uint)SymComError.RCV_TIME_OUT))
                    {
                        SymProAppContext.Instance.ShowMessageBox(App.GetUIString("IPackTimeoutMsg"), App.GetUIString("IPackTimeoutMsgTitle"));
                    }
                    else
                    {
                        SymProAppContext.Instance.ShowCommError(communicationException);
                    }
                }
                catch (SymComException symComEx)
                {
                    // A SymComException is checked for an inner receive timeout. Any other code
                    // shows the comm-error dialog.
                    if ((symComEx.InnerException is SymComException) && (((SymComException)symComEx.InnerException).Error == (uint)SymComError.RCV_TIME_OUT))
                    {
                        SymProAppContext.Instance.ShowMessageBox(App.GetUIString("IPackTimeoutMsg"), App.GetUIString("IPackTimeoutMsgTitle"));
                    }
                    else
                    {
                        SymProAppContext.Instance.ShowCommError(symComEx);
                    }
                }
                catch (Exception e)
                {
                    SymProAppContext.Instance.ShowError(e,
                        string.Format(App.GetUIString("ErrorReadingIpackNetSettings"), e.Message),
                        App.GetUIString("ErrorCauseUnknown"),
                        App.GetUIString("ErrorSeeDetailsAndLog"));
                }
                finally
                {
                    MessengerInstance.Send<bool>(true, MessengerType.HideBusy);
                }
            }
        }

        #endregion

        #region Update IPack ICommand Implementation

        private RelayCommand _UpdateIPackSettings;
        public ICommand UpdateIPackSettings
        {
            get
            {
                return _UpdateIPackSettings ?? (_UpdateIPackSettings = new RelayCommand(
                                    async () => await UpdateIPackSettingsAsync()));
            }
        }

        /// <summary>
        /// Saves edited settings to the iPack. A change to the Modbus enable flag alone is applied
        /// directly with no reboot. Otherwise the user confirms a reboot, the Modbus state and
        /// network settings are validated and sent, and the iPack is rebooted and reinitialized
        /// when it is reached directly or its network controls are enabled. Every exit path hides
        /// the busy overlay.
        /// </summary>
        public async Task UpdateIPackSettingsAsync()
        {
            try
            {
                this.ShowLoadingMessageWhenNotEmptyOrWhitespace(App.GetUIString("SavingToIPack"));
                App.AnalyticsMonitor.TrackFeature("iPack.UpdateNetworkSettings");
                // Shortcut path: when only the enable flag changed, it is saved at once and the
                // method returns before the reboot prompt.
                if (OnlyEnableModbusIsDirty())
                {
                    if ((bool)Modbus.EnableModbus.CurrentValue){
                        Models.SymProAppContext.Instance.ShowMessageBox(App.GetUIString("Warning") + " " + App.GetUIString("ModbusPowerWarning"));
                    }
                    await SaveModbusState();
                    return;
                }

                // A "No" on the reboot prompt cancels the save before anything is written.
                if (!DisplayRebootPrompt())
                {
                    return;
                }

                if (Modbus.EnableModbus.IsDirty)
                {
                    await SaveModbusState();
                }

                // Network fields are copied from the edit controls into the descriptor only when
                // some iPack setting is dirty. The validator checks that copy, not the controls.
                if (IPackIsDirty)
                {
                    await Models.SymProAppContext.Instance.CheckForAdvancedModeDelayAsync();
                    // update remaining network settings
                    IPack.IspUsername = IspUsername.CurrentValue as string;
                    IPack.IspPassword = IspPassword.CurrentValue as string;
                    IPack.Pin = Pin.CurrentValue as string;
                    IPack.GsmApn = GsmApn.CurrentValue as string;
                    IPack.DialString = DialString.CurrentValue as string;
                    IPack.PrimaryDNSServer = PrimaryDNSServer.CurrentValue as string;
                    IPack.SecondaryDNSServer = SecondaryDNSServer.CurrentValue as string;
                    IPack.IPAddress = IPAddress.CurrentValue as string;
                    IPack.Gateway = Gateway.CurrentValue as string;
                    IPack.SubnetMask = SubnetMask.CurrentValue as string;
                    // These casts require EnableDHCP and BGAN to hold a bool. A null CurrentValue
                    // would throw here and land in the general catch.
                    IPack.EnableDHCP = (bool)EnableDHCP.CurrentValue;
                    IPack.BGAN = (bool)BGAN.CurrentValue;

                    // ShowDnsFields is passed so the validator can treat DNS and address fields
                    // that are not shown differently. Hidden blanks are filled only after
                    // validation.
                    var errors = IPackValidator.Validator.Validate(IPack, ShowDnsFields);

                    if (errors.Count > 0)
                    {
                        string errorString = App.GetUIString("UnableToSave") + "\r\n\r\n";
                        // Joins all messages into one box, each followed by a line break, under
                        // the "unable to save" heading.
                        errorString += errors.Aggregate<string, string>(string.Empty, (current, str) => current + str + "\r\n");

                        Models.SymProAppContext.Instance.ShowMessageBox(errorString, App.GetUIString("ConfigurationErrors"), MessageBoxButton.OK);
                        return;
                    }

                    // Runs after validation so hidden blank Flex fields are sent as default
                    // addresses rather than empty strings.
                    FillEmptyDnsFieldsWhenNotShown();

                    // update ethernet settings
                    await SymPROSite.ConnectedDevices.IPack.UpdateIPackEthernetNetworkSettingsAsync(this.IPack);

                    // update gsm settings
                    if (SymPROSite.ConnectedDevices.IPack.Descriptor.Model != IPackModel.Flex)
                    {
                        await SymPROSite.ConnectedDevices.IPack.UpdateIPackGSMNetworkSettingsAsync(this.IPack);
                    }

                    if ((SymPROSite.ConnectedDevices != null) && (SymPROSite.ConnectedDevices.IPack != null))
                    {
                        if (IsIPackAccess)
                        {
                            // The Modbus descriptor is written only over Ethernet or TCP primary
                            // connections. Other connection types save network settings but never
                            // call SetIPackModbusDescriptorAsync.
                            if ((SymPROSite.ConnectedDevices.PrimaryConnectionType == Belmeto.SymProCommon.Enums.ConnectionProtocol.ETHERNET) || (SymPROSite.ConnectedDevices.PrimaryConnectionType == Belmeto.SymProCommon.Enums.ConnectionProtocol.TCP))
                            {
                                SetIPackProperties(this.IPack, this.Modbus);

                                _ModbusDescriptor.PowerOnEnable = IPack.EnableModbus;
                                // Parsing throws when the text is not a number in range. A slave
                                // address of "300" overflows Byte and a port above 65535 overflows
                                // UInt16. The exception lands in the general catch, after the
                                // network settings have already been sent.
                                _ModbusDescriptor.SlaveAddress = Byte.Parse(IPack.ModbusSlaveAddress);
                                _ModbusDescriptor.ServerPort = UInt16.Parse(IPack.ModbusPort);
                                _ModbusDescriptor.SecurityEnable = IPack.EnableModbusSecurity;
                                // Fills secure-list slots 0 through 9 from the ten address fields
                                // in order. Null addresses are copied as null.
                                _ModbusDescriptor.SecureList[0] = IPack.IpAddress1;
                                _ModbusDescriptor.SecureList[1] = IPack.IpAddress2;
                                _ModbusDescriptor.SecureList[2] = IPack.IpAddress3;
                                _ModbusDescriptor.SecureList[3] = IPack.IpAddress4;
                                _ModbusDescriptor.SecureList[4] = IPack.IpAddress5;
                                _ModbusDescriptor.SecureList[5] = IPack.IpAddress6;
                                _ModbusDescriptor.SecureList[6] = IPack.IpAddress7;
                                _ModbusDescriptor.SecureList[7] = IPack.IpAddress8;
                                _ModbusDescriptor.SecureList[8] = IPack.IpAddress9;
                                _ModbusDescriptor.SecureList[9] = IPack.IpAddress10;

                                await SymPROSite.ConnectedDevices.IPack.SetIPackModbusDescriptorAsync(_ModbusDescriptor);
                            }
                        }
                    }
                    this.Saved();
                    // The reboot runs when the iPack is reached directly or its network controls
                    // are enabled. Otherwise the settings wait on the logger as the comment below
                    // says.
                    if (!this.IsIPackAccessWithModem || this.EnableNetworkControls)
                    {
                        // otherwise it is being saved to the logger and will restart when connected
                        ToggleStatusTimerOff();
                        SymProAppContext.Instance.ShowMessageBox(App.GetUIString("IPackRebootMessage"), App.GetUIString("IPackRebootMessageTitle"), MessageBoxButton.OK);
                        this.IsTurningModemOn = true;
                        // Waits 5 s before the reboot and 10 s after it, then reinitializes with
                        // timers on and the site-view flag set, so the freshly saved edit fields
                        // are not reloaded.
                        await Task.Delay(5000);
                        await RebootIPackAsync();
                        await Task.Delay(10000);
                        await InitializeAsync(true, true);
                        this.IsTurningModemOn = false;
                    }
                }
            }
            catch (GppiException communicationException)
            {
                if ((communicationException.InnerException is SymComException) && (((SymComException)communicationException.InnerException).Error == (uint)SymComError.RCV_TIME_OUT))
                {
                    SymProAppContext.Instance.ShowMessageBox(App.GetUIString("IPackTimeoutMsg"), App.GetUIString("IPackTimeoutMsgTitle"));
                }
                else
                {
                    SymProAppContext.Instance.ShowCommError(communicationException);
                }
            }
            catch (SymComException symComEx)
            {
                // Logged first. Unplugged and powered-off codes are then swallowed, an inner
                // receive timeout shows the timeout box, and anything else shows the comm-error
                // dialog.
                MessageLogger.LogException(symComEx);

                // Exceptions to ignore
                if (symComEx.IsUSBUnpluggedError() || (symComEx.Error == (uint)SymComError.ERROR_RCV_POWERED_OFF_CUSTOM_MFG))
                {
                    // Accept exception and continue processing - ignore these messages for 
                    // scenarios where we are trying to read data from the iPack while iPack is shutting down
                    // This was happening when logger battery is low and trying to read certain data from iPack was 
                    // triggering these exceptions. 
                }
                else if ((symComEx.InnerException is SymComException) && (((SymComException)symComEx.InnerException).Error == (uint)SymComError.RCV_TIME_OUT))
                {
                    SymProAppContext.Instance.ShowMessageBox(App.GetUIString("IPackTimeoutMsg"), App.GetUIString("IPackTimeoutMsgTitle"));
                }
                else
                {
                    SymProAppContext.Instance.ShowCommError(symComEx);
                }
            }
            catch (Exception ex)
            {
                SymProAppContext.Instance.ShowError(ex,
                    string.Format(App.GetUIString("ErrorReadingIpackNetSettings"), ex.Message),
                    App.GetUIString("ErrorCauseUnknown"),
                    App.GetUIString("ErrorSeeDetailsAndLog"));
            }
            finally
            {
                MessengerInstance.Send<bool>(true, MessengerType.HideBusy);
            }
        }

        /// <summary>
        /// Returns whether the save may go on. Without Modbus access it returns true with no
        /// prompt. With Modbus enabled it adds a power warning: a Yes/No reboot question when the
        /// iPack is reached directly or the modem network controls are enabled, otherwise a plain
        /// warning that always continues. With Modbus disabled it asks the reboot question only in
        /// the first case.
        /// </summary>
        internal bool DisplayRebootPrompt()
        {
            if(!IsIPackAccess)
            {
                return true;
            }
            bool canContinue = true;
            if ((bool)Modbus.EnableModbus.CurrentValue)
            {
                if (!IsIPackAccessWithModem || this.EnableModemNetworkControls)
                {
                    if (Models.SymProAppContext.Instance.ShowMessageBox(App.GetUIString("Warning") + " " + App.GetUIString("ModbusPowerWarning") + "\r\n\r\n " + App.GetUIString("RebootiPackWarning")
                        , App.GetUIString("RebootiPackWarningTitle"), MessageBoxButton.YesNo) == MessageBoxResult.No)
                    {
                        canContinue = false;
                    }
                }
                else
                {
                    Models.SymProAppContext.Instance.ShowMessageBox(App.GetUIString("Warning") + " " + App.GetUIString("ModbusPowerWarning"));
                }
            }
            else
            {
                if (!IsIPackAccessWithModem || this.EnableModemNetworkControls)
                {
                    if (Models.SymProAppContext.Instance.ShowMessageBox(App.GetUIString("Warning") + " " + App.GetUIString("RebootiPackWarning"),
                            App.GetUIString("RebootiPackWarningTitle"), MessageBoxButton.YesNo) == MessageBoxResult.No)
                    {
                        canContinue = false;
                    }
                }
            }
            return canContinue;
        }

        /// <summary>
        /// Disables the Modbus button, sets the descriptor's server state ahead of the device call,
        /// and then enables or disables the Modbus server on the iPack.
        /// </summary>
        private async Task SaveModbusState()
        {
            ((ModbusViewModel)Modbus).EnableModbusButton = false;
            if ((bool)Modbus.EnableModbus.CurrentValue)
            {   // this will force a reset
                // Setting Ok_Off before EnableModbusAsync is what the inline comment calls forcing
                // a reset. The property notification lets the Modbus view show the new state at
                // once.
                SymPROSite.ConnectedDevices.IPack.Descriptor.ModbusServerState = ModbusServerState.Ok_Off;
                this.RaisePropertyChanged("Modbus");
                await SymPROSite.ConnectedDevices.IPack.EnableModbusAsync();
            }
            else // Modbus.EnableModbus.CurrentValue == false 
            {
                SymPROSite.ConnectedDevices.IPack.Descriptor.ModbusServerState = ModbusServerState.Disabled_Off;
                this.RaisePropertyChanged("Modbus");
                await SymPROSite.ConnectedDevices.IPack.DisableModbusAsync();
            }
            // Copies CurrentValue into OldValue, the same pairing the status timer writes, so the
            // saved value becomes the new baseline.
            Modbus.EnableModbus.OldValue = Modbus.EnableModbus.CurrentValue;
        }

        /// <summary>
        /// True only when the Modbus enable flag is dirty and no other Modbus, network, security or
        /// GSM field is.
        /// </summary>
        private bool OnlyEnableModbusIsDirty()
        {
            return Modbus.EnableModbus.IsDirty && !Modbus.ModbusSlaveAddress.IsDirty && !Modbus.ModbusPort.IsDirty && !Modbus.UseSecureIP.IsDirty && !IPackNetworkIsDirty && !IPackModbusSecurityIsDirty && !IPackGsmNetworkIsDirty;
        }

        private void FillEmptyDnsFieldsWhenNotShown()
        {
            if (IPack.Model.Equals(IPackModel.Flex) && (this.ShowDnsFields == false))
            {
                if (string.IsNullOrWhiteSpace(IPack.IPAddress))
                {
                    IPack.IPAddress = "0.0.0.0";
                }

                if (string.IsNullOrWhiteSpace(IPack.SubnetMask))
                {
                    IPack.SubnetMask = "255.255.255.0";
                }

                if (string.IsNullOrWhiteSpace(IPack.Gateway))
                {
                    IPack.Gateway = "0.0.0.0";
                }

                if (string.IsNullOrWhiteSpace(IPack.PrimaryDNSServer))
                {
                    IPack.PrimaryDNSServer = "0.0.0.0";
                }

                if (string.IsNullOrWhiteSpace(IPack.SecondaryDNSServer))
                {
                    IPack.SecondaryDNSServer = "0.0.0.0";
                }
            }
        }

        /// <summary>
        /// Copies the Modbus edit values into the given descriptor. The slave address goes through
        /// Convert.ToString, which gives an empty string for null, while the port uses ToString and
        /// throws on null. Secure addresses that are not strings become null.
        /// </summary>
        internal void SetIPackProperties(IPackDescriptor ipack, BaseModbusViewModel modbus)
        {
            ipack.EnableModbus = (bool)modbus.EnableModbus.CurrentValue;
            ipack.ModbusSlaveAddress = Convert.ToString(modbus.ModbusSlaveAddress.CurrentValue);
            ipack.ModbusPort = modbus.ModbusPort.CurrentValue.ToString();
            ipack.EnableModbusSecurity = (bool)modbus.UseSecureIP.CurrentValue;

            ipack.IpAddress1 = modbus.Address1.CurrentValue as string;
            ipack.IpAddress2 = modbus.Address2.CurrentValue as string;
            ipack.IpAddress3 = modbus.Address3.CurrentValue as string;
            ipack.IpAddress4 = modbus.Address4.CurrentValue as string;
            ipack.IpAddress5 = modbus.Address5.CurrentValue as string;
            ipack.IpAddress6 = modbus.Address6.CurrentValue as string;
            ipack.IpAddress7 = modbus.Address7.CurrentValue as string;
            ipack.IpAddress8 = modbus.Address8.CurrentValue as string;
            ipack.IpAddress9 = modbus.Address9.CurrentValue as string;
            ipack.IpAddress10 = modbus.Address10.CurrentValue as string;
        }
        #endregion

        #region Discard IPack Network Settings Command

        /// <summary>
        /// Sets all controls to match the IPack polled values and clears the IsDirtyFlags
        /// </summary>
        public void OnDiscardIPackNetworkSettings()
        {
            // Restores only the twelve network fields. Modbus fields and the selected model keep
            // any pending edits.
            this.IspUsername.CurrentValue = this.IspUsername.OldValue;
            this.IspPassword.CurrentValue = this.IspPassword.OldValue;
            this.Pin.CurrentValue = this.Pin.OldValue;
            this.GsmApn.CurrentValue = this.GsmApn.OldValue;
            this.DialString.CurrentValue = this.DialString.OldValue;
            this.PrimaryDNSServer.CurrentValue = this.PrimaryDNSServer.OldValue;
            this.SecondaryDNSServer.CurrentValue = this.SecondaryDNSServer.OldValue;
            this.IPAddress.CurrentValue = this.IPAddress.OldValue;
            this.Gateway.CurrentValue = this.Gateway.OldValue;
            this.SubnetMask.CurrentValue = this.SubnetMask.OldValue;
            this.EnableDHCP.CurrentValue = this.EnableDHCP.OldValue;
            this.BGAN.CurrentValue = this.BGAN.OldValue;
        }
        #endregion

        #region Upgrade Firmware

        private RelayCommand _UpdateFirmareCommand;
        public ICommand UpgradeFirmwareCommand
        {
            get
            {
                // Built once and cached, as the other commands in this class are.
                if (_UpdateFirmareCommand != null) return _UpdateFirmareCommand;
                _UpdateFirmareCommand = new RelayCommand(OnUpdateFirmware);
                return _UpdateFirmareCommand;
            }
        }

        /// <summary>
        /// Any exception from starting the upgrade is shown in an error box rather than passed back
        /// to the command.
        /// </summary>
        private void OnUpdateFirmware()
        {
            try
            {
                FwUpgrade();
                this.RaisePropertyChanged("IPack");

                // Tells the site its properties changed so other views can refresh after the
                // firmware dialog opens.
                SymPROSite.RaiseSitePropertiesChanged();
            }
            catch (Exception e)
            {
                SymProAppContext.Instance.ShowError(e,
                    "Error upgrading firmware: " + e.Message,
                    "Cause is unknown",
                    "See the Details and exception log for additional information.");
            }
        }
        #endregion

        #region Select Carrier/Band Command
        private RelayCommand _SelectCellularBand;
        public ICommand SelectCellularBandCommand
        {
            get
            {
                if (_SelectCellularBand != null) return _SelectCellularBand;
                _SelectCellularBand = new RelayCommand(OnSelectCellularBand);
                return _SelectCellularBand;
            }
        }

        private void OnSelectCellularBand()
        {
            // A new dialog view model each time. The handler is detached before it is attached so
            // one dialog never calls it twice. Unlike the carrier dialog, the band dialog leaves
            // the status timer running.
            var word = new SelectBandViewModel(SymPROSite);
            word.BandSelected -= this.vm_BandSelectedAsync;
            word.BandSelected += this.vm_BandSelectedAsync;

            SymProAppContext.Instance.ShowSelectBandWindow(word);
        }

        private RelayCommand _SelectCarrier;
        public ICommand SelectCarrierCommand
        {
            get
            {
                if (_SelectCarrier != null) return _SelectCarrier;
                _SelectCarrier = new RelayCommand(OnSelectCarrier);
                return _SelectCarrier;
            }
        }

        private void OnSelectCarrier()
        {
            var carrier = new SelectCarrierViewModel(SymPROSite);
            carrier.SelectCarrierClosed -= this.vm_SelectCarrierClosedAsync;
            carrier.SelectCarrierClosed += this.vm_SelectCarrierClosedAsync;
            // The status poll is paused while the carrier dialog is open and restarted in
            // vm_SelectCarrierClosedAsync.
            ToggleStatusTimerOff();

            SymProAppContext.Instance.ShowSelectCarrierWindow(carrier);
        }
        #endregion

        #region ToggleGPS

        private RelayCommand _ToggleGPS;
        public ICommand ToggleGPSCommand
        {
            get
            {
                return _ToggleGPS ?? (_ToggleGPS = new RelayCommand(
                    async () => await ToggleGpsAsync()));
            }
        }


        /// <summary>
        /// Chooses the direction from _IsGPSRunning rather than from the timer's Enabled state.
        /// </summary>
        private async Task ToggleGpsAsync()
        {
            if (_IsGPSRunning)
            {
                ToggleGPSOff();
            }
            else
            {
                await ToggleGpsOnAsync();
            }
        }

        /// <summary>
        /// Does nothing unless the GPS timer is enabled. Otherwise it stops the timer, resets the
        /// button text, marks the status inactive and clears the running flag.
        /// </summary>
        public void ToggleGPSOff()
        {
            if (_GPSRefreshTimer.Enabled)
            {
                _GPSRefreshTimer.Stop();
                _GPSRefreshTimer.Enabled = false;
                GpsButtonText = App.GetUIString("Start");


                if (IPack != null)
                    IPack.Status = App.GetUIString("Inactive");

                _IsGPSRunning = false;
                this.RaisePropertyChanged("IPack");
            }
        }

        #endregion

        #region ToggleDisplayStatus

        private RelayCommand _DisplayStatusCommand;
        public ICommand DisplayStatusCommand
        {
            get
            {
                if (_DisplayStatusCommand != null) return _DisplayStatusCommand;
                _DisplayStatusCommand = new RelayCommand(
                    async () => await SymProAppContext.Instance.DisplayIPackStatusAsync(SymPROSite));
                return _DisplayStatusCommand;
            }
        }
        #endregion

        #region ProvisionCDMA
        private RelayCommand _ProvisionCDMACommand;
        public ICommand ProvisionCDMACommand
        {
            get
            {
                if (_ProvisionCDMACommand != null) return _ProvisionCDMACommand;
                _ProvisionCDMACommand = new RelayCommand(On_ProvisionCDMA);
                return _ProvisionCDMACommand;
            }
        }

        private void On_ProvisionCDMA()
        {
            SymProAppContext.Instance.ShowIPackCdmaProvision(SymPROSite);
        }
        #endregion

        #region Reboot

        private RelayCommand _RebootiPack;
        public ICommand RebootiPackCommand
        {
            get
            {
                return _RebootiPack ?? (_RebootiPack = new RelayCommand(
                    async () => await RebootiPackAsync()));
            }
        }

        /// <summary>
        /// User-triggered reboot, separate from the private RebootIPackAsync. Both polls stop, the
        /// device reboot is sent, and the method waits 10 s. Only over an Ethernet primary
        /// connection does it then poll for up to about 30 s.
        /// </summary>
        private async Task RebootiPackAsync()
        {
            ToggleGPSOff();
            ToggleStatusTimerOff();
            IsTurningModemOn = true;

            this.ShowLoadingMessageWhenNotEmptyOrWhitespace(App.GetUIString("ResettingIPack"));

            await SymPROSite.ConnectedDevices.IPack.RebootIPackAsync();
            await Task.Delay(10000);

            if (SymPROSite.ConnectedDevices.PrimaryConnectionType == ConnectionProtocol.ETHERNET)
            {
                // WaitForModemAsync returns true when it timed out still in shutdown or wakeup.
                // Then only the view refreshes. A false result means the modem came up, and
                // InitializeAsync(false) reloads everything without starting timers.
                if (await WaitForModemAsync(App.GetUIString("ResettingIPack"), () => (RunStateIsShutdownOrWakeup())))
                {
                    RaisePropertyChanged("IPack");
                }
                else
                {
                    await InitializeAsync(false);
                }
            }

            IsTurningModemOn = false;
            MessengerInstance.Send<bool>(true, MessengerType.HideBusy);
        }

        private void CommonDescriptorUpdatedHandler(object sender, EventArgs e)
        {
            RaisePropertyChanged("CommonDescriptor");
        }
        #endregion

        #region private methods

        /// <summary>
        /// Clears the live device values and returns the run mode to NotInstalled. The network edit
        /// fields are reset to empty, with empty baselines, only when the call does not come from
        /// the site view.
        /// </summary>
        public void ClearIPackValues(bool isLoadingFromSiteView)
        {
            IPack.SerialNumber = null;
            IPack.FirmwareVersion = null;
            IPack.Carrier = string.Empty;
            IPack.CellularBand = string.Empty;
            IPack.Crossover = string.Empty;
            IPack.FullDuplex = string.Empty;
            IPack.HardwareVersion = string.Empty;
            IPack.Location.Latitude = null;
            IPack.Location.Longitude = null;
            IPack.Location.Elevation = null;
            IPack.MacAddress = string.Empty;
            IPack.ManufactureDate = null;
            IPack.ModemId = string.Empty;
            IPack.ModemSpeed = string.Empty;
            IPack.Registration = string.Empty;
            IPack.Satellites = null;
            IPack.SerialWithModel = string.Empty;
            IPack.SignalStrength = null;
            IPack.ModemRunMode = IPackModemRunMode.NotInstalled;
            IPack.Status = string.Empty;

            if (!isLoadingFromSiteView)
            {
                this.DialString.SetInstrumentSetting(string.Empty, string.Empty, true, "DialString");
                this.EnableDHCP.SetInstrumentSetting(false, false, true, "EnableDHCP");
                this.Gateway.SetInstrumentSetting(string.Empty, string.Empty, true, "Gateway");
                this.GsmApn.SetInstrumentSetting(string.Empty, string.Empty, true, "GsmApn");
                this.IPAddress.SetInstrumentSetting(string.Empty, string.Empty, true, "IPAddress");
                this.IspPassword.SetInstrumentSetting(string.Empty, string.Empty, true, "IspPassword");
                this.IspUsername.SetInstrumentSetting(string.Empty, string.Empty, true, "IspUsername");
                this.Pin.SetInstrumentSetting(string.Empty, string.Empty, true, "Pin");
                this.PrimaryDNSServer.SetInstrumentSetting(string.Empty, string.Empty, true, "PrimaryDNSServer");
                this.SecondaryDNSServer.SetInstrumentSetting(string.Empty, string.Empty, true, "SecondaryDNSServer");
                this.SubnetMask.SetInstrumentSetting(string.Empty, string.Empty, true, "SubnetMask");
            }

            this.RaisePropertyChanged("IPack");
        }

        /// <summary>
        /// Shows the message, queries status, and loops while the condition holds. Each pass waits
        /// 2 s, re-queries and refreshes the view. Every tenth pass, about every 20 s, it re-sends
        /// turn-on. There is no pass limit, so the loop ends only when the condition clears, a
        /// query throws, or a firmware error code appears.
        /// </summary>
        private async Task WaitForModemAndAttemptTurnOnAsync(string loadingMessage, Func<bool> waitConditionFunc)
        {
            this.ShowLoadingMessageWhenNotEmptyOrWhitespace(loadingMessage);

            await SymPROSite.ConnectedDevices.QueryIPackStatusAsync();
            var count = 0;

            while (waitConditionFunc.Invoke())
            {
                this.ShowLoadingMessageWhenNotEmptyOrWhitespace(loadingMessage);

                if (count == 10)
                {
                    await SymPROSite.ConnectedDevices.IPack.TurnOnIPackAsync(false);
                    count = 0;
                }

                // On either firmware error code it hides the busy overlay and throws
                // InvalidOperationException carrying the code in its message. InitializeAsync's
                // catch matches that text to switch to the old-firmware layout.
                if ((IPack.LastErrorCode == (ushort)ErrorStatus.IPackFirmwareNewer)
                    || (IPack.LastErrorCode == (ushort)ErrorStatus.DeviceFwNotSupported))
                {
                    MessengerInstance.Send<bool>(true, MessengerType.HideBusy);
                    throw new InvalidOperationException("Error Code: " + IPack.LastErrorCode + " - iPack Firmware is out of date");
                }

                count++;

                await Task.Delay(2000);
                await SymPROSite.ConnectedDevices.QueryIPackStatusAsync();
                RaisePropertyChanged("IPack");
            }
        }

        /// <summary>
        /// Bounded variant. seconds rises by 2 per pass and the loop runs while seconds ≤
        /// timeoutSeconds. With the default 30 a unit that never leaves the state exits at 32 and
        /// returns true. A unit that leaves the state earlier returns false.
        /// </summary>
        private async Task<bool> WaitForModemAsync(string loadingMessage, Func<bool> waitConditionFunc, int timeoutSeconds = 30)
        {
            var seconds = 0;
            this.ShowLoadingMessageWhenNotEmptyOrWhitespace(loadingMessage);
            await SymPROSite.ConnectedDevices.QueryIPackStatusAsync();
            while (waitConditionFunc.Invoke() && seconds <= timeoutSeconds)
            {
                this.ShowLoadingMessageWhenNotEmptyOrWhitespace(loadingMessage);
                await Task.Delay(2000);
                seconds = seconds + 2;
                await SymPROSite.ConnectedDevices.QueryIPackStatusAsync();
            }
            return (seconds > timeoutSeconds);
        }

        /// <summary>
        /// Null, empty or whitespace messages send nothing, which lets callers poll without
        /// changing the overlay.
        /// </summary>
        private void ShowLoadingMessageWhenNotEmptyOrWhitespace(string loadingMessage)
        {
            if (!string.IsNullOrWhiteSpace(loadingMessage))
            {
                MessengerInstance.Send<string>(loadingMessage, MessengerType.ShowBusy);
            }
        }

        /// <summary>
        /// Used as the wait condition: true while the modem is in either the shutdown or the wakeup
        /// run state.
        /// </summary>
        private bool RunStateIsShutdownOrWakeup()
        {
            return (IPack.RunState == IPackModemRunState.NRGCOMShutdownState) || (IPack.RunState == IPackModemRunState.NRGCOMWakeupState);
        }

        /// <summary>
        /// Disables almost all controls to allow the user to update their firmware
        /// </summary>
        private void HandleOldFirmwareError()
        {
            // Called from CheckCompatibleFW and when InitializeAsync sees a firmware error. The
            // flag set here later decides how the firmware dialog's close is handled.
            IsHandlingOldFirmware = true;
            ShowCarrierAndBands = false;
            EnableIPackStatusCommands = false;
            ShowModemStatusControls = false;
            EnableNetworkControls = false;
            IsTurningModemOn = false;
            ShowDHCP = false;
            ShowISPUsername = true;
            ShowISPPassword = true;
            ShowGSMAPN = true;
            ShowPin = true;
            ShowDialString = false;
            ShowModemID = false;
            this.RaisePropertyChanged("IPack");
        }

        /// <summary>
        /// Applied when the iPack reports it is powered off or times out. Live GPS, signal and
        /// registration values are cleared and the run mode is marked as initializing.
        /// </summary>
        private void InitializeIPackShutdownControls()
        {
            if (IPack != null)
            {
                IPack.ModemRunMode = IPackModemRunMode.NRGCOMInitialization;
                IPack.Status = string.Empty;
                IPack.Satellites = null;
                IPack.Location.Elevation = null;
                IPack.Location.Latitude = null;
                IPack.Location.Longitude = null;
                IPack.SignalStrength = 0;
                IPack.Registration = App.GetUIString(IPackModemRegState.NotRegistered.GetResourceKeyID());
            }

            this.RaisePropertyChanged("IPack");
            InitializeControls();
            // Set after InitializeControls so status commands and network controls stay disabled
            // whatever InitializeControls chose for them.
            EnableIPackStatusCommands = false;
            EnableNetworkControls = false;
        }

        /// <summary>
        /// Sends turn-on only when the site reaches the iPack through the logger. Otherwise it does
        /// nothing. The busy text switches back to "reading" afterwards.
        /// </summary>
        public async Task TurnOnIPackAsync()
        {
            if (SymPROSite.IsConnectedToIPackThroughLogger())
            {
                this.ShowLoadingMessageWhenNotEmptyOrWhitespace(App.GetUIString("TurningOnIPack"));
                await SymPROSite.ConnectedDevices.TurnOnIPackAsync(true);
                this.ShowLoadingMessageWhenNotEmptyOrWhitespace(App.GetUIString("ReadingFromIPack"));
            }
        }

        /// <summary>
        /// Power-cycles through the logger, then waits until the modem leaves the shutdown and
        /// wakeup states. Used by the modem-less path of InitializeAsync and by the save-and-reboot
        /// path.
        /// </summary>
        private async Task RebootIPackAsync()
        {
            await TurnIPackOffAsync();
            await TurnOnIPackAsync();
            await WaitForModemAndAttemptTurnOnAsync(App.GetUIString("TurningOnIPack"),
                        () => RunStateIsShutdownOrWakeup());
            return;
        }

        private async Task TurnIPackOffAsync()
        {
            // The handler is attached only for the turn-off call, so the "turning off" message
            // appears only while this method runs.
            SymPROSite.ConnectedDevices.Logger.TurningIPackOff += this.MessageTurningIPackOff;
            await SymPROSite.ConnectedDevices.Logger.TurnOffIPackAsync();
            SymPROSite.ConnectedDevices.Logger.TurningIPackOff -= this.MessageTurningIPackOff;
        }

        private void MessageTurningIPackOff(object sender, EventArgs eventArgs)
        {
            this.ShowLoadingMessageWhenNotEmptyOrWhitespace(App.GetUIString("TurningOffIPack"));
        }

        /// <summary>
        /// Reads manufacturing info. A powered-off response, direct or as the inner SymCom code,
        /// switches to the shutdown layout instead of an error. Other errors are reported here and
        /// not passed to the caller.
        /// </summary>
        private async Task LoadIPackMfgValuesAsync()
        {
            try
            {
                try
                {
                    await this.SymPROSite.ConnectedDevices.IPack.QueryDeviceMfgInfoAsync();
                }
                catch (GppiException e)
                {
                    if (
                         (e.Error == (uint)SymComError.ERROR_RCV_POWERED_OFF_CUSTOM_MFG)
                         ||
                         ((e.InnerException is SymComException) && ((SymComException)e.InnerException).Error == (uint)SymComError.ERROR_RCV_POWERED_OFF_CUSTOM_MFG)
                        )
                    {
                        InitializeIPackShutdownControls();
                    }
                    else
                    {
                        // A rethrow from the inner catch reaches the outer GppiException catch and
                        // shows the comm-error dialog.
                        throw;
                    }
                }
            }
            catch (GppiException communicationException)
            {
                SymProAppContext.Instance.ShowCommError(communicationException);
            }
            catch (SymComException symComEx)
            {
                // An extended timeout, or an inner receive timeout, shows the timeout box. Other
                // SymCom codes show the comm-error dialog.
                if ((symComEx.Error == (uint)SymComError.TIME_OUT_EX) || ((symComEx.InnerException is SymComException) && ((SymComException)symComEx.InnerException).Error == (uint)SymComError.RCV_TIME_OUT))
                {
                    SymProAppContext.Instance.ShowMessageBox(App.GetUIString("IPackTimeoutMsg"), App.GetUIString("IPackTimeoutMsgTitle"));
                }
                else
                {
                    SymProAppContext.Instance.ShowCommError(symComEx);
                }
            }
            catch (Exception e)
            {
                SymProAppContext.Instance.ShowError(e,
                    string.Format(App.GetUIString("ErrorReadingIpackNetSettings"), e.Message),
                    App.GetUIString("ErrorCauseUnknown"),
                    App.GetUIString("ErrorSeeDetailsAndLog"));
            }
        }

        private async Task LoadIPackModemOrEthernetStatusAsync()
        {
            try
            {
                try
                {
                    // Models other than Flex, iPackEthernet and LegacyVeriteq query carrier
                    // values. Those three query Ethernet status instead, and only when a device
                    // exists and is neither shut down nor still starting.
                    if (_Model != IPackModel.Flex && _Model != IPackModel.iPackEthernet &&
                        _Model != IPackModel.LegacyVeriteq)
                        await SymPROSite.ConnectedDevices.IPack.QueryCarrierValuesAsync();
                    else if (SymPROSite.ConnectedDevices.IPack != null &&
                             SymPROSite.ConnectedDevices.IPack.Descriptor.RunState != IPackModemRunState.NRGCOMShutdownState &&
                             SymPROSite.ConnectedDevices.IPack.Descriptor.RunState !=
                             IPackModemRunState.SystemStarting)
                        await this.SymPROSite.ConnectedDevices.IPack.QueryIPackEthernetStatusAsync();

                    this.RaisePropertyChanged("IPack");
                }
                catch (GppiException e)
                {
                    if (
                        (e.Error == (uint)SymComError.ERROR_RCV_POWERED_OFF_CUSTOM_MFG)
                        ||
                        ((e.InnerException is SymComException) && ((SymComException)e.InnerException).Error == (uint)SymComError.ERROR_RCV_POWERED_OFF_CUSTOM_MFG)
                       )
                    {
                        InitializeIPackShutdownControls();
                    }
                    else
                    {
                        throw;
                    }
                }
                catch (SymComException e)
                {
                    // A plain timeout is treated like a powered-off unit. Other SymCom codes go on
                    // to the outer handler.
                    if ((uint)SymComError.TIME_OUT == e.Error)
                    {
                        InitializeIPackShutdownControls();
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            catch (GppiException communicationException)
            {
                SymProAppContext.Instance.ShowCommError(communicationException);
            }
            catch (SymComException symComEx)
            {
                if ((symComEx.InnerException is SymComException) && (((SymComException)symComEx.InnerException).Error == (uint)SymComError.RCV_TIME_OUT))
                {
                    SymProAppContext.Instance.ShowMessageBox(App.GetUIString("IPackTimeoutMsg"), App.GetUIString("IPackTimeoutMsgTitle"));
                }
                else
                {
                    SymProAppContext.Instance.ShowCommError(symComEx);
                }
            }
            catch (Exception e)
            {
                SymProAppContext.Instance.ShowError(e,
                    string.Format(App.GetUIString("ErrorReadingIpackNetSettings"), e.Message),
                    App.GetUIString("ErrorCauseUnknown"),
                    App.GetUIString("ErrorSeeDetailsAndLog"));
            }
        }

        /// <summary>
        /// Builds a fresh descriptor from the edit fields' current values without touching the
        /// device. DHCP and BGAN are copied only when non-null, so null leaves the descriptor
        /// defaults. Modbus values are added only with Modbus access, and a missing slave address
        /// or port becomes an empty string.
        /// </summary>
        public IPackDescriptor GetUpdatediPackDescriptors()
        {
            IPackDescriptor ipack = new IPackDescriptor()
            {
                IspUsername = this.IspUsername.CurrentValue as string,
                IspPassword = this.IspPassword.CurrentValue as string,
                Pin = this.Pin.CurrentValue as string,
                GsmApn = this.GsmApn.CurrentValue as string,
                DialString = this.DialString.CurrentValue as string,

                PrimaryDNSServer = this.PrimaryDNSServer.CurrentValue as string,
                SecondaryDNSServer = this.SecondaryDNSServer.CurrentValue as string,
                IPAddress = this.IPAddress.CurrentValue as string,
                Gateway = this.Gateway.CurrentValue as string,
                SubnetMask = this.SubnetMask.CurrentValue as string
            };
            if (this.EnableDHCP.CurrentValue != null)
            {
                ipack.EnableDHCP = (bool)this.EnableDHCP.CurrentValue;
            }

            if (this.BGAN.CurrentValue != null)
            {
                ipack.BGAN = (bool)this.BGAN.CurrentValue;
            }

            // Assumes SelectedIPackModel holds an EnumMemberCultureViewModel. A null selection
            // throws here.
            ipack.Model = (IPackModel)((EnumMemberCultureViewModel)this.SelectedIPackModel.CurrentValue).Value;

            if (this.IsIPackAccess)
            {
                ipack.EnableModbus = (bool)this.Modbus.EnableModbus.CurrentValue;
                if ((this.Modbus.ModbusSlaveAddress != null) && (this.Modbus.ModbusSlaveAddress.CurrentValue != null))
                {
                    ipack.ModbusSlaveAddress = this.Modbus.ModbusSlaveAddress.CurrentValue.ToString();
                }
                else
                {
                    ipack.ModbusSlaveAddress = string.Empty;
                }

                if ((this.Modbus.ModbusPort != null) && (this.Modbus.ModbusPort.CurrentValue != null))
                {
                    ipack.ModbusPort = this.Modbus.ModbusPort.CurrentValue.ToString();
                }
                else
                {
                    ipack.ModbusPort = string.Empty;
                }

                ipack.EnableModbusSecurity = (bool)this.Modbus.UseSecureIP.CurrentValue;

                ipack.IpAddress1 = this.Modbus.Address1.CurrentValue as string;
                ipack.IpAddress2 = this.Modbus.Address2.CurrentValue as string;
                ipack.IpAddress3 = this.Modbus.Address3.CurrentValue as string;
                ipack.IpAddress4 = this.Modbus.Address4.CurrentValue as string;
                ipack.IpAddress5 = this.Modbus.Address5.CurrentValue as string;
                ipack.IpAddress6 = this.Modbus.Address6.CurrentValue as string;
                ipack.IpAddress7 = this.Modbus.Address7.CurrentValue as string;
                ipack.IpAddress8 = this.Modbus.Address8.CurrentValue as string;
                ipack.IpAddress9 = this.Modbus.Address9.CurrentValue as string;
                ipack.IpAddress10 = this.Modbus.Address10.CurrentValue as string;
            }

            return ipack;
        }

        private void FwUpgrade()
        {
            //Ask if you want to continue if there are unsaved changes
            if (SymProAppContext.Instance.GetSiteViewModel().IPackChanged
                && (SymProAppContext.Instance.ShowMessageBox(App.GetUIString("FWUnsavedChanges"), App.GetUIString("WarningUnsavedChanges"), MessageBoxButton.YesNo) != MessageBoxResult.Yes))
            {
                return;
            }

            SymProAppContext.Instance.CloseIPackStatus();

            // The close command passed in closes the modal dialog through the app context. The
            // closed handler is detached before it is attached so it runs once per dialog.
            var word = new FirmwareUpgradingViewModel(this.SymPROSite, true, new RelayCommand(SymProAppContext.Instance.CloseModalDialog));
            word.FirmwareUpgradingViewModelClosed -= this.vm_FirmwareUpgradingViewModelClosedAsync;
            word.FirmwareUpgradingViewModelClosed += this.vm_FirmwareUpgradingViewModelClosedAsync;

            // The status poll is paused during the upgrade. The closed handler restarts it on the
            // logger path or through InitializeAsync(true) on the old-firmware path.
            ToggleStatusTimerOff();
            IsUpgradingFW = true;

            SymProAppContext.Instance.ShowFirmwareWindow(true, word);
        }

        /// <summary>
        /// Discads unsaved changes, resets FW version, reloads network settings on the iPack
        /// </summary>
        private void ReloadIPackNetworkSettings()
        {
            // handle Veriteq ISP returning "?" when value is empty
            if (IPack.Pin == null)
            {
                // A null PIN becomes empty so the SetInstrumentSetting calls below receive a
                // string.
                IPack.Pin = string.Empty;
            }
            else if (IPack.Pin.Trim() == "?")
            {
                IPack.Pin = string.Empty;
            }

            // reset all fields
            this.IspUsername.SetInstrumentSetting(IPack.IspUsername, IPack.IspUsername, true, "IspUsername");
            this.IspPassword.SetInstrumentSetting(IPack.IspPassword, IPack.IspPassword, true, "IspPassword");
            this.GsmApn.SetInstrumentSetting(IPack.GsmApn, IPack.GsmApn, true, "GsmApn");
            this.Pin.SetInstrumentSetting(IPack.Pin, IPack.Pin, true, "Pin");
            this.DialString.SetInstrumentSetting(IPack.DialString, IPack.DialString, true, "DialString");
            this.IPAddress.SetInstrumentSetting(IPack.IPAddress, IPack.IPAddress, true, "IPAddress");
            this.Gateway.SetInstrumentSetting(IPack.Gateway, IPack.Gateway, true, "Gateway");
            this.PrimaryDNSServer.SetInstrumentSetting(IPack.PrimaryDNSServer, IPack.PrimaryDNSServer, true, "PrimaryDNSServer");
            this.SecondaryDNSServer.SetInstrumentSetting(IPack.SecondaryDNSServer, IPack.SecondaryDNSServer, true, "SecondaryDNSServer");
            this.SubnetMask.SetInstrumentSetting(IPack.SubnetMask, IPack.SubnetMask, true, "SubnetMask");
            this.EnableDHCP.SetInstrumentSetting(IPack.EnableDHCP, IPack.EnableDHCP, true, "EnableDHCP");
            this.BGAN.SetInstrumentSetting(IPack.BGAN, IPack.BGAN, true, "BGAN");

            // FirstOrDefault gives null when the model is not in IPackModelList, and that null is
            // stored as both the old and the current selection.
            EnumMemberCultureViewModel model = (IPackModelList.FirstOrDefault(m => (IPackModel)m.Value == IPack.Model));
            this.SelectedIPackModel.SetInstrumentSetting(model, model, true, "SelectedIPackModel");
        }

        /// <summary>
        /// Queries Ethernet settings, plus GSM settings for non-Flex units, then hooks the field
        /// handlers and copies the values into the edit fields. A SymComException is reported here,
        /// so callers continue with whatever values were loaded.
        /// </summary>
        private async Task LoadIPackNetworkSettingsAsync()
        {
            App.AnalyticsMonitor.TrackFeature("iPack.LoadNetworkSettings");
            try
            {
                await Models.SymProAppContext.Instance.CheckForAdvancedModeDelayAsync();
                await SymPROSite.ConnectedDevices.IPack.QueryIPackNetworkEthernetSettingsAsync();
                if (SymPROSite.ConnectedDevices.IPack.Descriptor.Model != IPackModel.Flex)
                {
                    await SymPROSite.ConnectedDevices.IPack.QueryIPackNetworkGSMSettingsAsync();
                }
                SetIPackNetworkSettingsHandlers();
                ReloadIPackNetworkSettings(); // load after setting handlers to set dirty flags correctly
            }
            catch (SymComException communicationException)
            {
                if ((communicationException.InnerException is SymComException) && (((SymComException)communicationException.InnerException).Error == (uint)SymComError.RCV_TIME_OUT))
                {
                    SymProAppContext.Instance.ShowMessageBox(App.GetUIString("IPackTimeoutMsg"), App.GetUIString("IPackTimeoutMsgTitle"));
                }
                else
                {
                    SymProAppContext.Instance.ShowCommError(communicationException);
                }
            }
            this.RaisePropertyChanged("IPack");
        }

        /// <summary>
        /// Reloads the Modbus view model's settings from the device and hooks its config and
        /// security handlers. SymCom errors are shown here rather than passed to the caller.
        /// </summary>
        private async Task LoadIPackModbusSettingsAsync()
        {
            await Task.Delay(0);
            App.AnalyticsMonitor.TrackFeature("iPack.LoadModbusSettings");
            try
            {
                await Modbus.ReloadIPackModbusSettingsAsync();
                SetModbusConfigHandlers();
                SetModbusSecurityHandlers();
            }
            catch (SymComException communicationException)
            {
                if ((communicationException.InnerException is SymComException) && (((SymComException)communicationException.InnerException).Error == (uint)SymComError.RCV_TIME_OUT))
                {
                    SymProAppContext.Instance.ShowMessageBox(App.GetUIString("IPackTimeoutMsg"), App.GetUIString("IPackTimeoutMsgTitle"));
                }
                else
                {
                    SymProAppContext.Instance.ShowCommError(communicationException);
                }
            }
            this.RaisePropertyChanged("IPack");
        }

        /// <summary>
        /// Starts the 10-second GPS timer and sets the running state before the first query, so the
        /// first reading appears without waiting for a tick. With no IPack it turns polling off
        /// again at once.
        /// </summary>
        public async Task ToggleGpsOnAsync()
        {
            _GPSRefreshTimer.Interval = 10000;
            _GPSRefreshTimer.Start();
            _GPSRefreshTimer.Enabled = true;
            GpsButtonText = App.GetUIString("Stop");
            _IsGPSRunning = true;

            try
            {
                if (IPack != null)
                    SetGpsResults(await SymPROSite.ConnectedDevices.IPack.QueryIPackGpsDataAsync());
                else
                    ToggleGPSOff();
            }
            catch (SymComException communicationException)
            {
                // The timeout box appears for an extended timeout. Processing then falls through
                // to logging and the branches below, which show nothing more for that code when it
                // reaches the last branch.
                if (communicationException.Error == (uint)SymComError.TIME_OUT_EX)
                {
                    SymProAppContext.Instance.ShowMessageBox(App.GetUIString("IPackTimeoutMsg"), App.GetUIString("IPackTimeoutMsgTitle"));
                }
                MessageLogger.LogException(communicationException);

                // Exceptions to ignore
                if (communicationException.IsUSBUnpluggedError() || (communicationException.Error == (uint)SymComError.ERROR_RCV_POWERED_OFF_CUSTOM_MFG))
                {
                    // Accept exception and continue processing - ignore these messages for 
                    // scenarios where we are trying to read data from the iPack while iPack is shutting down
                    // This was happening when logger battery is low and trying to read certain data from iPack was 
                    // triggering these exceptions. 
                }
                else if (communicationException.Error == (uint)SymComError.PORT_READ_TIMEOUT)
                {
                    if (IPack != null)
                        IPack.Status = App.GetUIString("NoGPSSignal");
                    RaisePropertyChanged("IPack");
                }
                else if ((communicationException.Error == (uint)SymComError.ERROR_RCV_POWERED_OFF_CUSTOM_MFG)
                    || ((communicationException.InnerException is SymComException) && ((SymComException)communicationException.InnerException).Error == (uint)SymComError.ERROR_RCV_POWERED_OFF_CUSTOM_MFG)
                    )
                {
                    InitializeIPackShutdownControls();
                    ToggleGPSOff();
                }
                else
                {
                    if (IPack != null)
                    {
                        IPack.Status = string.Empty;
                        IPack.Satellites = null;
                        IPack.Location.Elevation = null;
                        IPack.Location.Latitude = null;
                        IPack.Location.Longitude = null;

                    }
                    // Clears the location display before rethrowing. A throw inside this catch is
                    // not caught by the bare catch below, which handles only non-SymCom
                    // exceptions.
                    throw;
                }
            }
            catch
            {
                if (IPack != null)
                {
                    IPack.Status = string.Empty;
                    IPack.Satellites = null;
                    IPack.Location.Elevation = null;
                    IPack.Location.Latitude = null;
                    IPack.Location.Longitude = null;
                }
                throw;
            }
        }

        /// <summary>
        /// Timer tick on a pool thread. It skips work while the site is disconnected or the import
        /// dialog is open, and leaves the timer running in both cases. A missing IPack stops GPS
        /// polling.
        /// </summary>
        private async void GPSTimerEventProcessorAsync(Object myObject, ElapsedEventArgs myEventArgs)
        {
            if (!SymPROSite.IsConnected)
            {
                return;
            }

            if (!SymProAppContext.Instance.IsShowingImportDialog)
            {
                try
                {

                    if (IPack != null)
                        SetGpsResults(await SymPROSite.ConnectedDevices.IPack.QueryIPackGpsDataAsync());
                    else
                        ToggleGPSOff();
                }
                catch (SymComException communicationException)
                {
                    MessageLogger.LogException(communicationException);
                    // A read timeout means no fix is available yet. The status text says so and
                    // polling continues.
                    if (communicationException.Error == (uint)SymComError.PORT_READ_TIMEOUT)
                    {
                        if (IPack != null)
                            IPack.Status = App.GetUIString("NoGPSSignal");
                        RaisePropertyChanged("IPack");
                    }
                    else if ((communicationException.Error == (uint)SymComError.ERROR_RCV_POWERED_OFF_CUSTOM_MFG)
                        || ((communicationException.InnerException is SymComException) && ((SymComException)communicationException.InnerException).Error == (uint)SymComError.ERROR_RCV_POWERED_OFF_CUSTOM_MFG)
                        )
                    {
                        InitializeIPackShutdownControls();
                        ToggleGPSOff();
                    }
                    else
                    {
                        if (IPack != null)
                        {
                            IPack.Status = string.Empty;
                            IPack.Satellites = null;
                            IPack.Location.Elevation = null;
                            IPack.Location.Latitude = null;
                            IPack.Location.Longitude = null;
                        }
                        // Other SymCom errors clear the location. An inner receive timeout shows
                        // the timeout box and anything else the comm-error dialog, with polling
                        // still running.
                        if ((communicationException.InnerException is SymComException) && (((SymComException)communicationException.InnerException).Error == (uint)SymComError.RCV_TIME_OUT))
                        {
                            SymProAppContext.Instance.ShowMessageBox(App.GetUIString("IPackTimeoutMsg"), App.GetUIString("IPackTimeoutMsgTitle"));
                        }
                        else
                        {
                            SymProAppContext.Instance.ShowCommError(communicationException);
                        }
                    }
                }
                catch (Exception)
                {
                    if (IPack != null)
                    {
                        IPack.Status = string.Empty;
                        IPack.Satellites = null;
                        IPack.Location.Elevation = null;
                        IPack.Location.Latitude = null;
                        IPack.Location.Longitude = null;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// A fix that is not valid, or a signal-lost utility code, clears satellites and location
        /// and shows "no signal". Otherwise raw coordinates are divided by 10,000,000, so a raw
        /// latitude of 515000000 becomes 51.5, and altitude is copied directly.
        /// </summary>
        private void SetGpsResults(RealTimeGpsData results)
        {
            if (!results.IsFixValid || results.UtilityErrorCode == (uint)UtilityError.GPS_SIGNAL_LOST) //GPS signal lost.
            {
                if (IPack != null)
                {
                    IPack.Status = App.GetUIString("NoGPSSignal");
                    this.RaisePropertyChanged("IPack");
                    IPack.Satellites = null;
                    IPack.Location.Elevation = null;
                    IPack.Location.Latitude = null;
                    IPack.Location.Longitude = null;
                }
            }
            else
            {
                if (IPack != null)
                {
                    IPack.Satellites = (int)results.NumberOfSatellites;
                    IPack.Location.Latitude = ((double)results.DegreesLatitude / 10000000);
                    IPack.Location.Longitude = ((double)results.DegreesLongitude / 10000000);
                    IPack.Status = App.GetUIString("GPSPositionFixed");
                    IPack.Location.Elevation = results.AltitudeInMeters;
                }
            }
            RaisePropertyChanged("IPack");
        }

        /// <summary>
        /// Does nothing when the timer is already stopped, so it is safe to call repeatedly from
        /// the reboot, upgrade and dialog paths.
        /// </summary>
        public void ToggleStatusTimerOff()
        {
            if (_StatusRefreshTimer.Enabled)
            {
                _StatusRefreshTimer.Stop();
                _StatusRefreshTimer.Enabled = false;
            }
        }

        /// <summary>
        /// Status poll on a pool thread. It stops its own timer once the site disconnects or loses
        /// its iPack. Each tick refreshes status, syncs the Modbus flag, reloads modem or Ethernet
        /// status and re-applies controls. Ticks are skipped while the import dialog is open or no
        /// IPack exists.
        /// </summary>
        private async void StatusTimerEventProcessorAsync(Object sender, ElapsedEventArgs args)
        {
            if (!SymPROSite.IsConnected || !SymPROSite.HasIPack())
            {
                ToggleStatusTimerOff();
                return;
            }

            if (!SymProAppContext.Instance.IsShowingImportDialog && IPack != null)
            {
                try
                {
                    await SymPROSite.ConnectedDevices.QueryIPackStatusAsync();

                    // The device's Modbus flag overwrites the control only when the user has no
                    // pending edit, and both values are set so the refreshed value becomes the
                    // baseline.
                    if (!Modbus.EnableModbus.IsDirty)
                    {
                        Modbus.EnableModbus.CurrentValue = IPack.EnableModbus;
                        Modbus.EnableModbus.OldValue = Modbus.EnableModbus.CurrentValue;
                    }

                    await LoadIPackModemOrEthernetStatusAsync();

                    if (IsIPackACCESSOnlineMode)
                    {
                        ((ModbusViewModel)Modbus).InitializeModbusButton();
                    }

                    InitializeControls();
                    RaisePropertyChanged("IPack");
                }
                catch (GppiException ex)
                {
                    if ((ex.Error == (uint)SymComError.ERROR_RCV_POWERED_OFF_CUSTOM_MFG)
                        || ((ex.InnerException is SymComException) && ((SymComException)ex.InnerException).Error == (uint)SymComError.ERROR_RCV_POWERED_OFF_CUSTOM_MFG)
                        )
                    {
                        InitializeIPackShutdownControls();
                    }
                    else
                    {
                        if ((ex.InnerException is SymComException) &&
                            (((SymComException)ex.InnerException).Error == (uint)SymComError.RCV_TIME_OUT))
                            SymProAppContext.Instance.ShowMessageBox(App.GetUIString("IPackTimeoutMsg"), App.GetUIString("IPackTimeoutMsgTitle"));
                        else
                            Application.Current.Dispatcher.Invoke(() => Models.SymProAppContext.Instance.ShowCommError(ex));
                    }
                }
                catch (SymComException symComEx)
                {
                    HandleSymComExceptionForStatusTimerEventProcessor(symComEx);
                }
                catch (AggregateException ex)
                {
                    SymComException symComEx = ex.InnerException as SymComException;

                    if (symComEx == null)
                    {
                        MessageLogger.LogException(ex);
                        throw;
                    }

                    HandleSymComExceptionForStatusTimerEventProcessor(symComEx);
                }
            }
        }

        /// <summary>
        /// Timer-side SymCom handling. Every exception is logged first. Unplugged, powered-off,
        /// receive-timeout and no-ack codes are ignored. A plain timeout switches to the shutdown
        /// layout. An extended timeout shows the timeout box. Any other code is thrown again out of
        /// the timer handler.
        /// </summary>
        private void HandleSymComExceptionForStatusTimerEventProcessor(SymComException exception)
        {
            MessageLogger.LogException(exception);

            // Exceptions to ignore
            if (exception.IsUSBUnpluggedError() || (exception.Error == (uint)SymComError.ERROR_RCV_POWERED_OFF_CUSTOM_MFG)
                || (exception.Error == (uint)SymComError.RCV_TIME_OUT) || (exception.Error == (uint)SymComError.NO_ACK))
            {
                // Accept exception and continue processing - ignore these messages for 
                // scenarios where we are trying to read data from the iPack while iPack is shutting down
                // This was happening when logger battery is low and trying to read certain data from iPack was 
                // triggering these exceptions. 
            }
            else if (exception.Error == (uint)SymComError.TIME_OUT)
            {
                InitializeIPackShutdownControls();
            }
            else if (exception.Error == (uint)SymComError.TIME_OUT_EX)
            {
                SymProAppContext.Instance.ShowMessageBox(App.GetUIString("IPackTimeoutMsg"), App.GetUIString("IPackTimeoutMsgTitle"));
            }
            else
            {
                throw exception;
            }
        }

        /// <summary>
        /// Refreshes status after a band or carrier change. Manufacturing and modem values are
        /// reloaded only when the unit is not shut down. Controls and the view are refreshed either
        /// way.
        /// </summary>
        private async Task LoadStatusInfoAsync()
        {
            await SymPROSite.ConnectedDevices.QueryIPackStatusAsync();

            if ((IPack != null) && (IPack.RunState != IPackModemRunState.NRGCOMShutdownState))
            {
                await LoadIPackMfgValuesAsync();
                await LoadIPackModemOrEthernetStatusAsync();
                InitializeControls();
                this.RaisePropertyChanged("IPack");
            }
            else
            {
                InitializeControls();
                this.RaisePropertyChanged("IPack");
            }
        }

        /// <summary>
        /// Passing false leaves the timer untouched, which is how InitializeAsync(startTimers:
        /// false) keeps polling off.
        /// </summary>
        public void ToggleStatusTimerOn(bool startTimers = true)
        {
            if (startTimers)
            {
                _StatusRefreshTimer.Interval = 10000;
                _StatusRefreshTimer.Enabled = true;
                _StatusRefreshTimer.Start();
            }
        }
        #endregion

        #region private vm event handling

        /// <summary>
        /// Runs when the firmware dialog closes. After old-firmware handling it turns the iPack on,
        /// repeats the compatibility check, turns on Modbus access for a compatible Flex unit, and
        /// fully reinitializes with timers. Otherwise, when a logger is present, it refreshes site
        /// info, repeats the check and restarts the status poll. In both cases it then detaches
        /// itself from the dialog.
        /// </summary>
        private async void vm_FirmwareUpgradingViewModelClosedAsync(object sender, EventArgs e)
        {
            IsUpgradingFW = false;

            if (IsHandlingOldFirmware)
            {
                if (IPack != null)
                {
                    await this.SymPROSite.ConnectedDevices.TurnOnIPackAsync(true);
                    this.CheckCompatibleFW();
                    if (this.SymPROSite.HasIPack() && (this.SymPROSite.ConnectedDevices.IPack.Descriptor.Model == IPackModel.Flex) && this.CompatibleEquipment)
                    {
                        this.IsIPackAccess = true;
                        Modbus = new ModbusViewModel(this.SymPROSite);
                    }
                    await InitializeAsync(true);

                }
            }
            else
            {
                if (SymPROSite.HasLogger())
                {
                    await SymPROSite.UpdateInfoAsync(false);
                    CheckCompatibleFW();
                    ToggleStatusTimerOn();
                    RaisePropertyChanged("IPack");
                }
            }

            FirmwareUpgradingViewModel word = sender as FirmwareUpgradingViewModel;
            if (word != null)
            {
                word.FirmwareUpgradingViewModelClosed -= this.vm_FirmwareUpgradingViewModelClosedAsync;
            }
        }

        /// <summary>
        /// Reloads status once the carrier dialog closes, detaches from that dialog, and restarts
        /// the status poll that OnSelectCarrier paused.
        /// </summary>
        private async void vm_SelectCarrierClosedAsync(object sender, EventArgs e)
        {
            await LoadStatusInfoAsync();

            SelectCarrierViewModel selectCarrierViewModel = sender as SelectCarrierViewModel;
            if (selectCarrierViewModel != null)
            {
                selectCarrierViewModel.SelectCarrierClosed -= this.vm_SelectCarrierClosedAsync;
            }

            ToggleStatusTimerOn(true);
        }

        /// <summary>
        /// Reloads status after a band is chosen. The subscription stays on that dialog's view
        /// model.
        /// </summary>
        private async void vm_BandSelectedAsync(object sender, EventArgs e)
        {
            await LoadStatusInfoAsync();
        }

        #endregion
    }
}
