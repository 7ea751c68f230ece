/*
 * Handles the site and logger operations behind the app's dialogs and views. These include saving
 * remote and call settings, opening TCP connections, creating site files, storing encryption keys
 * and PINs, loading sensor configuration, and saving site info and location. Most async operations
 * first await CheckForAdvancedModeDelayAsync. Long-running work is framed by a BusyIndicator
 * message and a matching BusyIndicatorDone message sent through the MVVM Light messenger. Failures
 * are routed to ShowError or ShowCommError rather than rethrown. The methods share state on this
 * context: SiteDescriptors, SensorViewModel, IPackStatusViewModel and the modal dialog properties.
 * Later calls reuse whatever earlier calls stored there.
 */
using GalaSoft.MvvmLight.Messaging;
using Belmeto.Logger.Communication;
using Belmeto.Logger.Communication.SymphoniePro;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using static Belmeto.LoggerApp.SymPro.Models.ConnectionLog;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Dialogs;
using Belmeto.LoggerApp.SymPro.Wpf.Properties;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Interfaces;
using Belmeto.SymProCommon.Objects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Task = System.Threading.Tasks.Task;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;
using ChannelRates = Belmeto.LoggerApp.SymPro.Models.ChannelRates;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    public sealed partial class SymProAppContext : INotifyPropertyChanged, IMessageBoxPresenter, IAdvancedModesContainer
    {
        /// <summary>
        /// Gets the channels in error. If rates are bad for serial inputs for dni while on older
        /// firmware it should clear the values on the control and load a message to be displayed.
        /// </summary>
        /// <returns>List of Channels in Error.</returns>
        private List<string> ClearAndReportAnySerialInputsForDniChannelsNotSupportedByFirmware()
        {
            // Returns an empty list when the site has no logger or its firmware supports serial
            // inputs for DNI channels; in those cases no channel values are touched.
            var symProSite = SiteViewModel.SymPROSite;
            var channelsInError = new List<string>();

            if (symProSite.HasLogger() && !symProSite.ConnectedDevices.Logger.FirmwareSupportsSerialInputsForDniChannels())
            {
                foreach (ChannelRates channel in this.GetSensorViewModel().ChannelRates)
                {
                    // Only calculated channels (numbered 100 and up) using the DNI function are
                    // checked; a source channel of 27 or higher counts as a serial input the
                    // firmware cannot use.
                    if (channel.ChannelNumber >= 100 && channel.CalculationType == CalculatedMathFunction.Dni)
                    {
                        var channelHasError = false;
                        if (channel.GhiSourceChannel >= 27)
                        {
                            channel.GhiSourceChannel = 0;
                            channelHasError = true;
                        }

                        // GhiSourceChannel has already been reset to 0 above if it was too high,
                        // so by this point the test depends on DifSourceChannel alone. For
                        // example, GHI 30 and DIF 5 gives GHI 0 with DIF left at 5, while GHI 5
                        // and DIF 28 gives DIF 0.
                        if (channel.GhiSourceChannel >= 27 || channel.DifSourceChannel >= 27)
                        {
                            channel.DifSourceChannel = 0;
                            channelHasError = true;
                        }

                        // At most one message is added per channel, even when both sources were
                        // reset.
                        if (channelHasError)
                        {
                            channelsInError.Add("Error in Channel " + channel.ChannelNumber + ". Logger firmware does not support serial channels for GHI or DIF Source. The value has not been imported.");
                        }
                    }
                }
            }

            return channelsInError;
        }

        internal NotifyPopupViewModel LoadNotifyPopupControl(ISymPROSite site)
        {
            return new NotifyPopupViewModel(site);
        }

        internal void SaveGZCommLog()
        {
            Logging.SaveGZCommLog();
        }

        /// <summary>
        /// Writes the remote settings to the site's data store and closes the modal dialog only if
        /// the write succeeds; on failure the error is shown and the dialog stays open.
        /// </summary>
        internal void SaveRemoteSettings(ISymPROSite symProSite, RemoteSettingsDescriptor remoteSettings)
        {
            try
            {
                symProSite.DataStore.UpdateSiteProperty(remoteSettings.DestinationHost,
                        remoteSettings.KeepAlive, remoteSettings.SkipDownload, remoteSettings.PhoneNumber, remoteSettings.RemoteMode, (int?)remoteSettings.Pin);
                CloseModalDialog();
            }
            catch (Exception ex)
            {
                this.ShowError(ex, String.Format(App.GetUIString("ErrorSavingRemoteSettings", false), ex.Message), App.GetUIString("ErrorCauseUnknown", false),
                    App.GetUIString("ErrorSeeDetailsAndLog", false));
            }
        }

        /// <summary>
        /// Persists the schedule only when a data store exists, but the in-memory descriptors below
        /// are updated either way, including after a store write failed and was reported.
        /// </summary>
        internal void SaveCallSettings(ISymPROSite symProSite, Belmeto.Logger.Communication.CallSchedule callSchedule)
        {
            if (symProSite.HasDataStore())
            {
                try
                {
                    // This overload takes the listen timeout plus the incoming-call (RcpInCall)
                    // fields; the next call stores the outgoing-call (RcpOutCall) fields.
                    symProSite.DataStore.UpdateSiteProperty(
                        (int)callSchedule.ListenTimeoutMin,
                        callSchedule.RcpInCall.Enabled,
                        (short)callSchedule.RcpInCall.Mode,
                        (int)callSchedule.RcpInCall.CallIntervalMin,
                        (int)callSchedule.RcpInCall.CallTimeOfDayInMin,
                        callSchedule.RcpInCall.CallDayOfWeek);

                    symProSite.DataStore.UpdateSiteProperty(
                        callSchedule.RcpOutCall.Enabled,
                        (short)callSchedule.RcpOutCall.Mode,
                        (int)callSchedule.RcpOutCall.CallIntervalMin,
                        (int)callSchedule.RcpOutCall.CallTimeOfDayInMin,
                        callSchedule.RcpOutCall.CallDayOfWeek);
                }
                catch (Exception ex)
                {
                    this.ShowError(ex, String.Format(App.GetUIString("ErrorSavingRemoteSettings", false), ex.Message), App.GetUIString("ErrorCauseUnknown", false),
                        App.GetUIString("ErrorSeeDetailsAndLog", false));

                }
            }

            // Outgoing calls map to the logger-initiated descriptor and incoming calls to the
            // listening descriptor; only the listening descriptor carries the timeout.
            symProSite.CommonDescriptor.LoggerInitiatedDescriptor.Enabled = callSchedule.RcpOutCall.Enabled;
            symProSite.CommonDescriptor.LoggerInitiatedDescriptor.Interval = (int)callSchedule.RcpOutCall.CallIntervalMin;
            symProSite.CommonDescriptor.LoggerInitiatedDescriptor.TimeOfDay = (int)callSchedule.RcpOutCall.CallTimeOfDayInMin;

            symProSite.CommonDescriptor.LoggerListeningDescriptor.Enabled = callSchedule.RcpInCall.Enabled;
            symProSite.CommonDescriptor.LoggerListeningDescriptor.Interval = (int)callSchedule.RcpInCall.CallIntervalMin;
            symProSite.CommonDescriptor.LoggerListeningDescriptor.TimeOfDay = (int)callSchedule.RcpInCall.CallTimeOfDayInMin;
            symProSite.CommonDescriptor.LoggerListeningDescriptor.Timeout = (uint)callSchedule.ListenTimeoutMin;
        }

        /// <summary>
        /// Sends BusyIndicatorDone from both the inner and the outer finally, so the indicator is
        /// cleared before logging and again on exit. Any connection failure surfaces only as a
        /// generic message box.
        /// </summary>
        internal async Task ConnectAsync(ISymPROSite symProSite, RemoteSettingsDescriptor remoteSettings, bool newConnection, bool saveSettings = false)
        {
            try
            {
                Messenger.Default.Send(App.GetUIString("Connecting"), MessengerType.BusyIndicator);

                await CheckForAdvancedModeDelayAsync();

                try
                {
                    // Any open modal dialog is closed before the connection attempt starts.
                    CloseModalDialog();

                    Messenger.Default.Send(App.GetUIString("TryingToConnect"), MessengerType.BusyIndicator);

                    // If this throws, the saving step below is skipped and control goes to the
                    // outer catch.
                    await SymPROSiteManager.NewOutgoingTCPDeviceConnectionAsync(remoteSettings.DestinationHost);

                    if (saveSettings)
                    {
                        // SaveRemoteSettings reports its own errors, so a failed save does not
                        // turn a successful connection into the "unable to connect" message.
                        SaveRemoteSettings(symProSite, remoteSettings);
                    }
                }
                finally
                {
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(true, MessengerType.BusyIndicatorDone);
                }

                if (newConnection == false)
                {
                    // Only logged when newConnection is false. The protocol name comes from
                    // RemoteMode in the data store descriptor, cast to ConnectionProtocol and
                    // looked up as a UI resource.
                    Messagelogger.LogActionMessage("Logger Connected. Connection Type: " + App.GetUIString((((ConnectionProtocol)symProSite.DataStore.Descriptor.RemoteSettings.RemoteMode).GetResourceKeyID()), true));
                }
            }
            catch (Exception)
            {
                // Only want the use to see this since they requested an explicit connection from our UI via the connection button near the tabs.
                ShowMessageBox(App.GetUIString("UnableToConnectDevice"));
            }
            finally
            {
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(true, MessengerType.BusyIndicatorDone);
            }
        }

        internal async Task CreateSitePromptAsync(ISymPROSite site)
        {
            // Any answer other than Yes returns before the busy indicator is shown.
            var response = ShowMessageBox(
                String.Format(App.GetUIString("CreateSiteFilePromptPart1") + " {0} " + App.GetUIString("CreateSiteFilePromptPart2"),
                    site.GetDisplayName()),
                App.GetUIString("SiteFileNotFound"),
                MessageBoxButton.YesNo);

            if (response != MessageBoxResult.Yes)
                return;

            try
            {
                Messenger.Default.Send(App.GetUIString("CreatingSiteFile"), MessengerType.BusyIndicator);

                // Nothing is created unless the site is connected and has a logger.
                if (site.IsConnected && site.HasLogger())
                {
                    if (site.AuthenticationRequired())
                        await AuthenticateLoggerAsync(site);

                    // Authentication is checked again because the attempt above can leave the
                    // logger locked, for example when the user dismisses the PIN prompt.
                    if (!site.AuthenticationRequired())
                    {
                        // The descriptors are queried from the logger first, then the site file is
                        // created, and then the site list is reloaded so the new file appears.
                        await site.ConnectedDevices.Logger.QuerySiteDescriptorsAsync();
                        await this.CreateSiteFileAsync(site);
                        await LoadSitesAsync(false);
                    }
                }
            }
            catch (GppiException err)
            {
                this.ShowCommError(err);
            }
            catch (Exception ex)
            {
                this.ShowError(ex,
                    String.Format(App.GetUIString("ErrorReadingSiteDesc"), ex.Message),
                    App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
            }
            finally
            {
                Messenger.Default.Send(true, MessengerType.BusyIndicatorDone);
            }
        }

        internal async Task SavePassPhraseAsync(string passphrase, ISymPROSite site)
        {
            await CheckForAdvancedModeDelayAsync();

            // An empty passphrase becomes a null key instead of a derived one; a null passphrase
            // is not matched here and goes to the conversion.
            var key = passphrase == string.Empty ? null : Belmeto.SymProCommon.Conversion.PassphraseToKeyBytes(passphrase);

            await this.SaveKeyAsync(key, site);

            Messagelogger.LogActionMessage(App.GetUIString("DataEncryptionPasswordSaved", true));
        }

        internal async Task SaveEncryptionKeyAsync(string encryptionKey, ISymPROSite site)
        {
            await CheckForAdvancedModeDelayAsync();

            // Unlike the passphrase path, there is no empty-string case: the hex text is always
            // converted.
            byte[] key = Belmeto.SymProCommon.Conversion.HexToBytes(encryptionKey);

            await this.SaveKeyAsync(key, site);

            Messagelogger.LogActionMessage(App.GetUIString("DataEncryptionKeySaved", true));
        }

        internal async Task SaveKeyAsync(byte[] key, ISymPROSite site)
        {
            // The data store update runs on a thread-pool thread so the calling UI thread is not
            // blocked.
            await Task.Run(()
                =>
            {
                site.DataStore.UpdateSitePropertyEncryptionKey(key);
            });
        }

        public async Task<Tuple<DeviceInfoDTO, DeviceLocationDTO>> ReloadSiteDescriptorsAsync(ISymPROSite site, bool loadSiteInfo, bool loadSiteLocation)
        {
            await CheckForAdvancedModeDelayAsync();

            // The logger is always queried, whichever flags are set; the flags only decide what is
            // copied out.
            var siteDescriptors = await site.ConnectedDevices.Logger.QuerySiteDescriptorsAsync();

            DeviceInfoDTO siteInfo = null;
            DeviceLocationDTO siteLocation = null;

            // The shared SiteDescriptors object is created on first use and then updated in place
            // on later reloads.
            if (SiteDescriptors == null)
                SiteDescriptors = new SiteDescriptors();

            // Each requested part produces a DTO and updates the shared descriptors; a part that
            // was not requested is returned as null in the tuple.
            if (loadSiteInfo)
            {
                siteInfo = new DeviceInfoDTO(siteDescriptors);
                SiteDescriptors.SetDeviceInfo(siteDescriptors);
            }

            if (loadSiteLocation)
            {
                siteLocation = new DeviceLocationDTO(siteDescriptors);
                SiteDescriptors.SetDeviceLocationInfo(siteDescriptors);
            }

            // The dirty flag is cleared only when both halves were refreshed; a partial reload
            // leaves it as it was.
            if (loadSiteInfo && loadSiteLocation)
                SiteDescriptors.IsDirty = false;

            return new Tuple<DeviceInfoDTO, DeviceLocationDTO>(siteInfo, siteLocation);
        }

        internal async Task AuthenticateLoggerAsync(ISymPROSite site)
        {
            // Tells the PIN prompt whether the stored PIN was just tried and rejected.
            var firstAttemptFailed = false;

            if (site.HasDataStore() && site.AuthenticationRequired())
            {
                var siteProperty = site.DataStore.GetSiteProperty();

                if (siteProperty.Pin != null)
                {
                    try
                    {
                        // Unlock failures are shown to the user but not rethrown, so the flow
                        // falls through to the check below.
                        site.ConnectedDevices.Logger.Unlock((uint)siteProperty.Pin);
                    }
                    catch (GppiException pinException)
                    {
                        this.ShowCommError(pinException);
                    }
                    catch (SymComException pinException)
                    {
                        this.ShowCommError(pinException);
                    }

                    // If the stored PIN did not unlock the logger, it is cleared from the data
                    // store so it is not retried on the next connection.
                    if (site.AuthenticationRequired())
                    {
                        firstAttemptFailed = true;

                        site.DataStore.UpdateSitePropertyPin(null);
                    }
                }
            }

            // Shows the modal PIN prompt, which blocks until closed; the checks below re-read the
            // authentication state afterwards.
            if (site.AuthenticationRequired())
                PinPrompt(firstAttemptFailed, site);

            // Cached logger data is loaded only once access is granted and it is not already
            // available.
            if (!site.AuthenticationRequired() && !site.ConnectedDevices.CachedData.Available)
                await site.ConnectedDevices.CachedData.LoadMissingDataFromLoggerAsync(site.ConnectedDevices.Logger, Belmeto.LoggerApp.SymPro.Wpf.Properties.Resources.RawFileSearch);

            // A site without a data store gets its call schedule read from the logger instead.
            if (!site.AuthenticationRequired() && !site.HasDataStore())
                await RefreshCallScheduleAsync(site);
        }

        internal void PinPrompt(bool firstAttemptFailed, ISymPROSite site)
        {
            // The view model receives firstAttemptFailed so the prompt can reflect that the saved
            // PIN was rejected.
            PinPromptModal = new Modal { PinPrompt = { DataContext = new PinPromptViewModel(firstAttemptFailed, site, Messagelogger) }, Title = App.GetUIString("LoggerPINAccess") };
            PinPromptModal.ShowDialog();
        }

        internal string T60SerialNumberPrompt()
        {
            T60SerialNumberPromptViewModel viewModel = new T60SerialNumberPromptViewModel();
            T60SerialNumberPromptModal = new Modal { T60SerialNumberPrompt = { DataContext = viewModel }, Title = viewModel.Title };
            T60SerialNumberPromptModal.ShowDialog();
            // Returns whatever SerialNumber the view model holds after the dialog closes.
            return viewModel.SerialNumber;
        }

        internal async Task StartIPackTestAsync(ISymPROSite site, TestConnectionType testType)
        {
            // The status view model is created once and then reused; the site argument only
            // matters on that first call.
            if (IPackStatusViewModel == null)
                IPackStatusViewModel = new IPackStatusViewModel(site);

            await IPackStatusViewModel.StartTestAsync(testType);
        }

        internal void EndIPackTest(ISymPROSite site)
        {
            // Only clears the test-in-progress flag on the communication settings view model.
            CommunicationSettingsViewModel.TestInProgress = false;
        }

        internal async Task WritePinToLoggerAsync(ISymPROSite site, uint pin)
        {
            // The busy text is sent again before each logger step, after the advanced-mode delay
            // and after the PIN write.
            Messenger.Default.Send(App.GetUIString("SavingToLogger"), MessengerType.BusyIndicator);

            try
            {
                await CheckForAdvancedModeDelayAsync();

                Messenger.Default.Send(App.GetUIString("SavingToLogger"), MessengerType.BusyIndicator);

                // After the PIN is set, security info is refreshed and the change is recorded in
                // both the action log and the site's connection log before the warning is shown.
                await site.ConnectedDevices.Logger.SetPINAsync(pin);

                Messenger.Default.Send(App.GetUIString("SavingToLogger"), MessengerType.BusyIndicator);

                await DeviceViewModel.UpdateSecurityInfoAsync(site);
                Messagelogger.LogActionMessage(App.GetUIString("LoggerPINAccessEnabled", true));
                site.ConnectionLog.Add(DeviceType.Logger, DateTime.Now, App.GetUIString("LoggerPINAccessEnabled"));
                this.ShowMessageBox(App.GetUIString("SecurityWarning"));
            }
            catch (GppiException err)
            {
                this.ShowCommError(err);
            }
            catch (Exception ex)
            {
                this.ShowError(ex,
                    String.Format(App.GetUIString("ErrorWritingPINToLogger"), ex.Message),
                    App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
            }
            finally
            {
                Messenger.Default.Send(true, MessengerType.BusyIndicatorDone);
            }
        }

        internal void SetLoggerPin(ISymPROSite site)
        {
            Messenger.Default.Send(App.GetUIString("SavingToLogger"), MessengerType.BusyIndicator);

            try
            {
                // Opens the PIN entry dialog modally; exceptions raised while building or showing
                // it are reported as PIN write errors.
                Modal = new Modal { PINSetEntry = { DataContext = new PINSetEntryViewModel(site) }, Title = App.GetUIString("LoggerAccessPIN") };
                Modal.ShowDialog();
            }
            catch (Exception ex)
            {
                this.ShowError(ex,
                    String.Format(App.GetUIString("ErrorWritingPINToLogger"), ex.Message),
                    App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
            }
        }

        internal async Task WritePasswordToLoggerAsync(ISymPROSite site, string password)
        {
            Messenger.Default.Send(App.GetUIString("SavingToLogger"), MessengerType.BusyIndicator);

            try
            {
                await CheckForAdvancedModeDelayAsync();

                Messenger.Default.Send(App.GetUIString("SavingToLogger"), MessengerType.BusyIndicator);

                // The password is turned into key bytes by the same conversion SavePassPhraseAsync
                // uses, so the same passphrase gives the same key on both paths.
                await site.ConnectedDevices.Logger.SetEncryptionKeyAsync(Belmeto.SymProCommon.Conversion.PassphraseToKeyBytes(password));

                Messenger.Default.Send(App.GetUIString("SavingToLogger"), MessengerType.BusyIndicator);

                await DeviceViewModel.UpdateSecurityInfoAsync(site);
                Messagelogger.LogActionMessage(App.GetUIString("LoggerEncryptionSet", true));
                site.ConnectionLog.Add(DeviceType.Logger, DateTime.Now, App.GetUIString("LoggerEncryptionSet"));

                this.ShowMessageBox(App.GetUIString("EncryptionPasswordSetWarning"));
            }
            catch (GppiException err)
            {
                this.ShowCommError(err);
            }
            catch (Exception ex)
            {
                this.ShowError(ex,
                    String.Format(App.GetUIString("ErrorWritingPassToLogger"), ex.Message),
                    App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
            }
            finally
            {
                Messenger.Default.Send(true, MessengerType.BusyIndicatorDone);
            }
        }

        internal async Task<SensorConfigurationViewModel> LoadSensorConfigAsync(ISymPROSite site, bool loadChannels = false)
        {
            // Each flag defaults to true, so without a logger the view model offers the full
            // feature set.
            var firmwareSupportsExtendedAnalog = true;
            var firmwareSupportsCalculationTypeInsolation = true;
            var firmwareSupportsCalculationTypeDailySum = true;
            var firmwareSupportsMathTypeTotal = true;
            var firmwareSupportLongControlStartAddr = true;

            if (site.HasLogger())
            {
                firmwareSupportsExtendedAnalog = site.ConnectedDevices.Logger.FirmwareSupportsExtendedAnalog();
                firmwareSupportsCalculationTypeInsolation = site.ConnectedDevices.Logger.FirmwareSupportsCalculationTypeInsolation();
                firmwareSupportsCalculationTypeDailySum = site.ConnectedDevices.Logger.FirmwareSupportsCalculationTypeDailySum();
                firmwareSupportsMathTypeTotal =
                    site.ConnectedDevices.Logger.FirmwareSupportsMathTypeTotal();
                firmwareSupportLongControlStartAddr =
                    site.ConnectedDevices.Logger.FirmwareSupportsLongControlStartAddress();
            }

            // A new view model is created only when channels are not being loaded. With
            // loadChannels set, the existing SensorViewModel is reused and must have been created
            // by an earlier call.
            if (!loadChannels)
                SensorViewModel = new SensorConfigurationViewModel(firmwareSupportsExtendedAnalog, firmwareSupportsCalculationTypeInsolation, firmwareSupportsCalculationTypeDailySum, firmwareSupportsMathTypeTotal, firmwareSupportLongControlStartAddr);

            SensorViewModel.InitializeViewModel(site);

            // Channel rates are loaded only after the view model has been initialized for the
            // site.
            if (loadChannels)
                await SensorViewModel.LoadChannelRatesFirstTimeAsync();

            return SensorViewModel;
        }

        internal async Task<bool> SaveSiteInfoToFileAsync(ISymPROSite symProSite,
            bool advancedMode, Belmeto.LoggerApp.SymPro.Models.InstrumentSetting siteNumberSetting, Belmeto.LoggerApp.SymPro.Models.InstrumentSetting siteDescriptionSetting,
            Belmeto.LoggerApp.SymPro.Models.InstrumentSetting projectSetting, Belmeto.LoggerApp.SymPro.Models.InstrumentSetting towerTypeSetting, Belmeto.LoggerApp.SymPro.Models.InstrumentSetting commissionDateSetting,
            Belmeto.LoggerApp.SymPro.Models.InstrumentSetting unitsSetting)
        {
            var cancelSaveSiteInfo = false;
            await CheckForAdvancedModeDelayAsync();

            // A blank site number is reset before parsing, so the reset value is parsed.
            if (string.IsNullOrWhiteSpace(siteNumberSetting.CurrentValue?.ToString()))
            {
                siteNumberSetting.Reset();
            }

            // uint.Parse runs outside the try block, so non-numeric text throws to the caller.
            var newSiteNumber = uint.Parse(siteNumberSetting.CurrentValue.ToString());
            // A site number change is applied only in advanced mode and only when the number
            // actually differs from the stored one.
            if (advancedMode && symProSite.DataStore.Descriptor.Identification.SiteNumber != newSiteNumber)
            {
                if (PromptForSiteNumberChange())
                {
                    symProSite.DataStore.UpdateSiteProperty(newSiteNumber);
                }
                else
                {
                    // Declining the change resets the setting, skips the rest of the save and
                    // makes the method return false.
                    cancelSaveSiteInfo = true;
                    siteNumberSetting.Reset();
                }
            }

            try
            {
                if (!cancelSaveSiteInfo)
                {
                    // The remaining fields are written on a background thread. Errors are logged
                    // and shown, and the method still returns true because only a declined site
                    // number change cancels.
                    await Task.Run(() => symProSite.DataStore.UpdateSiteProperty(
                    siteDescriptionSetting.CurrentValue as String,
                    projectSetting.CurrentValue as String, towerTypeSetting.CurrentValue as String,
                    (DateTime?)commissionDateSetting.CurrentValue, (SvUnits)unitsSetting.CurrentValue));
                }
            }
            catch (Exception ex)
            {
                Messagelogger.LogError($"Error updating Site Info for site {symProSite.DataStore.Descriptor.Identification.SiteNumber}");
                this.ShowError(ex, App.GetUIString("UnableToUpdateSiteInfo"),
                    String.Format(App.GetUIString("CannotWriteToSiteFile"), symProSite.DataStore.Descriptor.SiteFileIdentifier),
                    App.GetUIString("ReloadSites"));
            }

            return !cancelSaveSiteInfo;
        }

        /// <summary>
        /// Returns true only for OK; Cancel or closing the box counts as declining.
        /// </summary>
        private bool PromptForSiteNumberChange()
        {
            var response = ShowMessageBox(App.GetUIString("SiteNumberChangeConfirm"),
                    App.GetUIString("SiteNumberChange"),
                    MessageBoxButton.OKCancel);

            if (response != MessageBoxResult.OK)
            {
                return false;
            }

            return true;
        }

        internal async Task SaveSiteLocationAsync(ISymPROSite symProSite, Belmeto.LoggerApp.SymPro.Models.InstrumentSetting siteDescriptionSetting, Belmeto.LoggerApp.SymPro.Models.InstrumentSetting lockLocationInfo, Belmeto.LoggerApp.SymPro.Models.InstrumentSetting siteLatitudeSetting,
            Belmeto.LoggerApp.SymPro.Models.InstrumentSetting siteLongitudeSetting, Belmeto.LoggerApp.SymPro.Models.InstrumentSetting siteElevationSetting, Belmeto.LoggerApp.SymPro.Models.InstrumentSetting siteTimeZoneSetting)
        {
            await CheckForAdvancedModeDelayAsync();
            await CheckForAdvancedModeDelayAsync();

            // Text that does not parse leaves the value at 0, so for example a latitude of "abc"
            // is stored as 0.0.
            Double.TryParse(siteLatitudeSetting.CurrentValue.ToString(), out double siteLatitude);
            Double.TryParse(siteLongitudeSetting.CurrentValue.ToString(), out double siteLongitude);
            Double.TryParse(siteElevationSetting.CurrentValue.ToString(), out double siteElevation);

            // There is no try block here, so data store errors and failed casts of the lock flag
            // or time zone go to the caller.
            symProSite.DataStore.UpdateSiteProperty((String)siteDescriptionSetting.CurrentValue,
                (bool)lockLocationInfo.CurrentValue, siteLatitude, siteLongitude, siteElevation,
                (decimal)siteTimeZoneSetting.CurrentValue);
        }
    }
}
