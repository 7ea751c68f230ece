/*
 * Lets the user view, edit, save and test a data logger's communication settings: the e-mail,
 * logger-initiated and listening call schedules, primary and secondary server addresses, the SMTP
 * account, and the SNTP/GPS time options. Each setting is an inherited instrument-setting object
 * that holds a current (edited) value and an old value. InitializeAsync or LoadFromLoggerAsync
 * queries the logger, and then LoadSettingsProperties copies the logger descriptor into both
 * values. UpdateCommSettingsAsync validates a snapshot of the current values and writes only the
 * groups with dirty settings to the device. It copies current to old values only after that
 * group's writes succeed. The test commands rely on this: they offer to save first, give up if the
 * relevant settings are still dirty afterwards, and then start a connection test through the
 * application context.
 */
namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using GalaSoft.MvvmLight.Command;
    using Models;
    using Belmeto.Logger.Communication.SymphoniePro;
    using Belmeto.Logger.Communication.SymphoniePro.Constants;
    using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
    using Belmeto.LoggerApp.SymPro.Models;
    using Belmeto.LoggerApp.SymPro.Models.Logger;
    using Interfaces;
    using SymProCommon;
    using System.Windows;
    using Belmeto.SymProCommon.Objects;
    using Belmeto.LoggerApp.SymPro.Wpf.Models;
    using static Belmeto.LoggerApp.SymPro.Models.ConnectionLog;
    using CommSettingsValidator = Models.CommSettingsValidator;
    using Duration = Belmeto.SymProCommon.Duration;

    /// <summary>
    /// Works on the descriptor of the site's connected logger, exposed through Logger, and keeps
    /// edited values in inherited instrument settings. Nothing is sent to the device until
    /// UpdateCommSettingsAsync runs.
    /// </summary>
    public class CommunicationSettingsViewModel : BaseCommSettingsViewModel
    {
        // Fields
        private bool _TestInProgress;

        /// <summary>
        /// Backing fields for the commands. Each getter creates its RelayCommand on first access
        /// and returns that same instance afterwards, so bindings always see one object.
        /// </summary>
        private RelayCommand _LoadFromLoggerCommand;
        private RelayCommand _SaveCommunicationSettingsCommand;
        private RelayCommand _TestEmailSettingsCommand;
        private RelayCommand _EmailNowCommand;
        private RelayCommand _ListenNowCommand;
        private RelayCommand _TestBackupNowCommand;
        private RelayCommand _TestPrimaryCommand;
        private RelayCommand _TestSecondaryCommand;
        private RelayCommand _DisplayStatusCommand;

        /// <summary>
        /// Instantiates a new instance of the <see cref="CommunicationSettingsViewModel"/> class.
        /// </summary>
        public CommunicationSettingsViewModel() : base()
        {
            // We are in site only view mode
            this.IsSiteViewMode = true;
            // Both flags start false here. The site constructor chains to this one and then
            // overwrites them from the connected logger's state.
            this.IsConnected = false;
            this.IsCached = false;
        }
        
        /// <summary>
        /// Instantiates a new instance of the <see cref="CommunicationSettingsViewModel"/> class.
        /// </summary>
        public CommunicationSettingsViewModel(Belmeto.LoggerApp.SymPro.Interfaces.ISymPROSite site) : this()
        {
            // The site must be assigned first, because the connection-state reads below and
            // CheckGPSCompatibility all go through SymPROSite. The site argument must not be null.
            this.SymPROSite = site;

            // Get device connection states
            this.IsConnected = site.ConnectedDevices.Logger.IsConnected;
            // IsCached is read from the same logger object, but the Logger property checks
            // CachedData.Available instead of this flag.
            this.IsCached = site.ConnectedDevices.Logger.IsCached;

            // This class calls the check only here, once, at construction.
            this.CheckGPSCompatibility();
        }

        /// <summary>
        /// Checks to see if the selected Logger is able to use the GPS functionality.
        /// </summary>
        public void CheckGPSCompatibility()
        {
            // If we are connected to a Logger get the value from the Logger...
            if (this.SymPROSite.HasLogger() &&
                Utilities.ConvertFWStringToInt(this.SymPROSite.ConnectedDevices.Logger.Descriptor.FirmwareVersion) <= 10000)
            {
                // This only ever clears the flag. A converted firmware value of 9000 or exactly
                // 10000 sets it false, while 10001, or no logger at all, leaves whatever value it
                // already had.
                this.HasFirmwareVersionGreaterThan1 = false;
            }
        }

        /// <summary>
        /// Attempts to load communication settings from the connected Logger. Then 
        /// populates the settings on the Communication view
        /// </summary>
        public async Task InitializeAsync(bool loadLoggerVals = false)
        {
            // Base initialisation always runs. When logger values are not requested, this is the
            // only step: no settings are loaded and no change handlers are attached.
            this.Initialize();


            // The whole block is skipped while the site still requires authentication, so such a
            // site shows no logger values and gets no change handlers.
            if (loadLoggerVals && !this.SymPROSite.AuthenticationRequired())
            {
                // No point in getting the message passed out as it is not displayed any
                // where and since this is done on initilization of the view.
                try
                {
                    // Communications
                    if (this.SymPROSite.HasLogger() || this.SymPROSite.ConnectedDevices.CachedData.Available)
                    {
                        // Shows a busy text in the UI. The finally block always clears it, whether
                        // the reads succeed or throw.
                        this.MessengerInstance.Send(App.GetUIString("ReadingFromLogger"),
                        MessengerType.InformationDisplay);

                        // The returned call schedule is also stored through the application
                        // context. The later queries return nothing that is kept here, so the
                        // values shown afterwards are read from the descriptor.
                        var currentCallSchedule = await this.SymPROSite.ConnectedDevices.Logger.QueryCallScheduleAsync();
                        SymProAppContext.Instance.SaveCallSettings(this.SymPROSite, currentCallSchedule);

                        // The queries run one after another. If one throws, the remaining ones are
                        // skipped and the catch blocks below decide whether to report the failure.
                        await this.SymPROSite.ConnectedDevices.Logger.QuerySmtpDescriptorsAsync();

                        await this.SymPROSite.ConnectedDevices.Logger.QueryRcpDescriptorAsync();

                        await this.SymPROSite.ConnectedDevices.Logger.QueryTimeServiceConfigAsync();
                    }

                }
                // Expected issue showing up after after clear from memory
                catch (GppiException GPex)
                {
                    // error as value and not found: hack to determine logger doesn't have these values set
                    if (!(GPex.InnerException is SymComException) || (((SymComException)GPex.InnerException).Error != 0x77f0))
                    {
                        // Reached only when the inner exception is not a SymComException, or
                        // carries a code other than 0x77f0. That one code is swallowed without any
                        // message.
                        SymProAppContext.Instance.ShowCommError(GPex);
                    }
                }
                catch (Exception ex)
                {
                    // Any other failure is shown with its message formatted into the read-error
                    // text. Execution then goes on to load whatever the descriptor holds.
                    SymProAppContext.Instance.ShowError(ex, string.Format(App.GetUIString("ErrorReadingLogCommSettings"), ex.Message), App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
                }
                finally
                {
                    this.MessengerInstance.Send(true, MessengerType.InformationDisplayClear);
                }

                // Logger is re-evaluated on every access and is null when there is neither a live
                // logger nor available cached data, so Location is read only behind this check.
                if (this.Logger != null)
                {
                    // The offset is updated before LoadSettingsProperties runs, so it is in place
                    // before the schedule times and next-connection dates are computed there.
                    this.UpdateTimeZoneOffset((decimal)this.Logger.Location.TimeZoneOffset);
                }

                // The values are loaded before the change handlers are attached, so the first load
                // does not fire them. This runs even after a failed read and shows whatever the
                // descriptor holds. It is skipped when Logger is null.
                if (this.Logger != null)
                {
                    this.LoadSettingsProperties();
                }
                // Runs on every pass through this branch, whether or not values were loaded above.
                this.SetUpSettingsPropertiesHandlers();

                // Update related values
                this.RaisePropertyChanged(nameof(SymPROSite));
                // Raised so bindings re-read the site and the descriptor, which the reads may have
                // changed.
                this.RaisePropertyChanged(nameof(Logger));
            }
        }

        /// <summary>
        /// Gets or sets the TestInProgress property. Changes to that property's value raise the PropertyChanged
        /// event. 
        /// </summary>
        public bool TestInProgress
        {
            get
            {
                return this._TestInProgress;
            }
            set
            {
                this._TestInProgress = value;
                // This class only ever sets the flag to true, just before starting a test, and
                // never clears it.
                this.RaisePropertyChanged("TestInProgress");
            }
        }

        /// <summary>
        /// Retrieves the Settings descriptor from the connected site
        /// </summary>
        public LoggerDescriptor Logger
        {
            get
            {
               // True for a live logger, or for a logger object whose cached data is available.
               // The cached case checks for nulls first. SymPROSite itself must be set before this
               // property is read.
               if (this.SymPROSite.HasLogger() ||
                   (this.SymPROSite.ConnectedDevices != null && this.SymPROSite.ConnectedDevices.Logger != null && this.SymPROSite.ConnectedDevices.CachedData.Available))
                    return this.SymPROSite.ConnectedDevices.Logger.Descriptor;
                else
                    return null;
            }
        }

        /// <summary>
        /// Gets the LoadFromLoggerCommand.
        /// Loads settings from the connected logger
        /// </summary>
        public ICommand LoadFromLoggerCommand
        {
            get
            {
                if (this._LoadFromLoggerCommand == null)
                {
                    // The async lambda becomes an async void delegate, so RelayCommand does not
                    // wait for it. LoadFromLoggerAsync catches its own exceptions.
                    this._LoadFromLoggerCommand = new RelayCommand(async () => await this.LoadFromLoggerAsync());
                }

                return this._LoadFromLoggerCommand;
            }
        }

        /// <summary>
        /// Called when the LoadFromLoggerCommand command is executed.
        /// </summary>
        public async Task LoadFromLoggerAsync()
        {
            // Defaults to OK so that, when there are no unsaved changes, the reload goes ahead
            // without a prompt.
            var resultOK = MessageBoxResult.OK;

            // Check to see if any of the settings are dirty
            if (this.CommSettingIsDirty)
            {
                // Prompt for user confirmation
                resultOK = SymProAppContext.Instance.ShowMessageBox(App.GetUIString("LoadFromLoggerChangesPrompt"), App.GetUIString("WarningUnsavedChanges"), MessageBoxButton.OKCancel);
            }

            // Cancel leaves every setting and the descriptor untouched.
            if (resultOK == MessageBoxResult.OK)
            {
                try
                {
                    // Unlike InitializeAsync, this path checks neither authentication nor whether
                    // a logger or cached data exists before querying.
                    this.MessengerInstance.Send(App.GetUIString("ReadingFromLogger"), MessengerType.InformationDisplay);

                    // Get the Logger's values
                    await this.SymPROSite.ConnectedDevices.Logger.QueryCallScheduleAsync();

                    // The queries run in the same order as in InitializeAsync, but the call
                    // schedule returned here is not passed to SaveCallSettings.
                    await this.SymPROSite.ConnectedDevices.Logger.QuerySmtpDescriptorsAsync();

                    await this.SymPROSite.ConnectedDevices.Logger.QueryRcpDescriptorAsync();

                    await this.SymPROSite.ConnectedDevices.Logger.QueryTimeServiceConfigAsync();
                }
                catch (GppiException ex)
                {
                    // Every GppiException is reported here, including the 0x77f0 case that
                    // InitializeAsync swallows.
                    SymProAppContext.Instance.ShowCommError(ex);
                }
                catch (Exception ex)
                {
                    SymProAppContext.Instance.ShowError(ex, string.Format(App.GetUIString("ErrorReadingLogCommSettings"), ex.Message), App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
                }
                finally
                {
                    this.MessengerInstance.Send(true, MessengerType.InformationDisplayClear);
                }

                // update values to reflect to the user; skipped when Logger is null (no live or
                // cached logger), as LoadSettingsProperties dereferences it
                if (this.Logger != null)
                {
                    // Replaces both the current and old values with the descriptor's, dropping the
                    // unsaved edits the user agreed to lose. This runs even after a failed read.
                    this.LoadSettingsProperties();
                }
            }

        }

        /// <summary>
        /// Gets the SaveCommunicationSettingsCommand.
        /// Will save communication settings on the form and apply them to the connected site if applicable
        /// </summary>
        public ICommand SaveCommunicationSettingsCommand
        {
            get
            {
                // Always saves with forceUpdate false, so only groups containing dirty settings
                // are written.
                return this._SaveCommunicationSettingsCommand
                       ?? (this._SaveCommunicationSettingsCommand = new RelayCommand(async () => { await this.UpdateCommSettingsAsync(false); }));
            }
        }

        /// <summary>
        /// Reverts every setting's current value to its old value, including the derived next and
        /// end connection times. The descriptor and the device are not touched, and this class
        /// binds no command to it.
        /// </summary>
        public void OnDiscardCommSettingsCommand()
        {
            this.EmailFrequencyInstrumentSetting.CurrentValue = this.EmailFrequencyInstrumentSetting.OldValue;
            this.EmailTimeInstrumentSetting.CurrentValue = this.EmailTimeInstrumentSetting.OldValue;
            this.NextEmailInstrumentSetting.CurrentValue = this.NextEmailInstrumentSetting.OldValue;
            this.LoggerInitiatedFrequencyInstrumentSetting.CurrentValue = this.LoggerInitiatedFrequencyInstrumentSetting.OldValue;
            this.LoggerInitiatedTimeInstrumentSetting.CurrentValue = this.LoggerInitiatedTimeInstrumentSetting.OldValue;
            this.NextLoggerInitiatedInstrumentSetting.CurrentValue = this.NextLoggerInitiatedInstrumentSetting.OldValue;
            this.LoggerListeningFrequencyInstrumentSetting.CurrentValue = this.LoggerListeningFrequencyInstrumentSetting.OldValue;
            this.LoggerListeningTimeInstrumentSetting.CurrentValue = this.LoggerListeningTimeInstrumentSetting.OldValue;
            this.NextLoggerListeningInstrumentSetting.CurrentValue = this.NextLoggerListeningInstrumentSetting.OldValue;
            this.EndLoggerListeningInstrumentSetting.CurrentValue = this.EndLoggerListeningInstrumentSetting.OldValue;
            this.LoggerListeningDurationInstrumentSetting.CurrentValue = this.LoggerListeningDurationInstrumentSetting.OldValue;
            this.EnableBackupInstrumentSetting.CurrentValue = this.EnableBackupInstrumentSetting.OldValue;
            this.HostName1InstrumentSetting.CurrentValue = this.HostName1InstrumentSetting.OldValue;
            this.Port1InstrumentSetting.CurrentValue = this.Port1InstrumentSetting.OldValue;
            this.HostName2InstrumentSetting.CurrentValue = this.HostName2InstrumentSetting.OldValue;
            this.Port2InstrumentSetting.CurrentValue = this.Port2InstrumentSetting.OldValue;
            this.SmtpServerInstrumentSetting.CurrentValue = this.SmtpServerInstrumentSetting.OldValue;
            this.SmtpPortInstrumentSetting.CurrentValue = this.SmtpPortInstrumentSetting.OldValue;
            this.UserNameInstrumentSetting.CurrentValue = this.UserNameInstrumentSetting.OldValue;
            this.PasswordInstrumentSetting.CurrentValue = this.PasswordInstrumentSetting.OldValue;
            this.SendersEmailInstrumentSetting.CurrentValue = this.SendersEmailInstrumentSetting.OldValue;
            this.SendersNameInstrumentSetting.CurrentValue = this.SendersNameInstrumentSetting.OldValue;
            this.RecipientsEmailInstrumentSetting.CurrentValue = this.RecipientsEmailInstrumentSetting.OldValue;
            this.RecipientsNameInstrumentSetting.CurrentValue = this.RecipientsNameInstrumentSetting.OldValue;
            this.CcEmailInstrumentSetting.CurrentValue = this.CcEmailInstrumentSetting.OldValue;
            this.CcEmailSecondaryInstrumentSetting.CurrentValue = this.CcEmailSecondaryInstrumentSetting.OldValue;
            this.SubjectLineInstrumentSetting.CurrentValue = this.SubjectLineInstrumentSetting.OldValue;

            this.EnableSntpInstrumentSetting.CurrentValue = this.EnableSntpInstrumentSetting.OldValue;
            this.EnableGpsInstrumentSetting.CurrentValue = this.EnableGpsInstrumentSetting.OldValue;
            this.SntpServerInstrumentSetting.CurrentValue = this.SntpServerInstrumentSetting.OldValue;
        }

        /// <summary>
        /// Called when the SaveCommunicationSettingsCommand command is executed.
        /// </summary>
        public async Task UpdateCommSettingsAsync(bool forceUpdate = false)
        {
            // Builds a snapshot of the edited values with schedule times converted to UTC. Nothing
            // is written to the descriptor or the device until validation passes.
            var currentCommSettings = this.GetUpdatedCommSettingsDescriptors();
            var validationMessages = CommSettingsValidator.Validator.ValidateCommunicationSettings(currentCommSettings);

            // Any validation message aborts the save and leaves all settings dirty. The test
            // methods use that to detect that nothing was saved.
            if (validationMessages.Count > 0)
            {
                string msg = App.GetUIString("UnableToSave") + "\r\n\r\n";
                // Joins the messages with CRLF. For messages "A" and "B", the text becomes the
                // heading, a blank line, then "A\r\nB\r\n".
                msg += validationMessages.Aggregate(string.Empty, (current, str) => current + (str + "\r\n"));

                SymProAppContext.Instance.ShowMessageBox(msg, App.GetUIString("ConfigurationErrors"), MessageBoxButton.OK);
                return;
            }
            else if (
                ((FrequencyInterval)LoggerInitiatedFrequencyInstrumentSetting.CurrentValue == FrequencyInterval.Disabled &&
                (FrequencyInterval)LoggerListeningFrequencyInstrumentSetting.CurrentValue == FrequencyInterval.Disabled) &&
                SymProAppContext.Instance.ShowMessageBox(App.GetUIString("CommunicationsDisabledWarning"), App.GetUIString("Warning"), MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                // The warning appears only when both the logger-initiated and listening
                // frequencies are Disabled. Answering No cancels the save, and Yes carries on.
                return;
            }
            else
            {
                try
                {
                    // From here on, success and failure alike end with the busy text cleared and
                    // RaiseSitePropertiesChanged called. The two early returns above skip both.
                    this.MessengerInstance.Send(App.GetUIString("SavingToLogger"), MessengerType.InformationDisplay);

                    // Check for Advanced Mode
                    await SymProAppContext.Instance.CheckForAdvancedModeDelayAsync();

                    // Analytics start
                    App.AnalyticsMonitor.TrackFeature("CommunicationSettings.SaveAllCommunicationSettings");

                    // Server addresses
                    if (this.HostName1InstrumentSetting.IsDirty || this.HostName2InstrumentSetting.IsDirty || this.Port1InstrumentSetting.IsDirty || this.Port2InstrumentSetting.IsDirty)
                    {
                        // The descriptor is changed before the device write. If the write fails,
                        // the descriptor holds unsaved values while the settings still show as
                        // dirty.
                        this.Logger.PrimaryHostName = ((string)this.HostName1InstrumentSetting.CurrentValue).Trim();
                        this.Logger.SecondaryHostName = ((string)this.HostName2InstrumentSetting.CurrentValue).Trim();
                        ushort temp;
                        // TryParse leaves 0 on failure. "5000" gives 5000, while "" or "70000"
                        // give 0, which PortToString later shows as an empty field.
                        ushort.TryParse(this.Port1InstrumentSetting.CurrentValue.ToString(), out temp);
                        this.Logger.PrimaryPort = temp;
                        ushort.TryParse(this.Port2InstrumentSetting.CurrentValue.ToString(), out temp);
                        this.Logger.SecondaryPort = temp;

                        // This block does not mark the server settings as saved. Their old values
                        // are updated only by the call-schedule block below, which any dirty host
                        // or port also triggers.
                        await this.SymPROSite.ConnectedDevices.Logger.SetRcpDescriptorsAsync(this.Logger);
                    }

                    // forceUpdate forces this block and the SMTP block, but not the server-address
                    // or time-service blocks.
                    if (forceUpdate || this.EmailFrequencyInstrumentSetting.IsDirty
                        || this.EmailTimeInstrumentSetting.IsDirty || this.LoggerInitiatedFrequencyInstrumentSetting.IsDirty
                        || this.LoggerInitiatedTimeInstrumentSetting.IsDirty || this.LoggerListeningFrequencyInstrumentSetting.IsDirty
                        || this.LoggerListeningTimeInstrumentSetting.IsDirty || this.LoggerListeningDurationInstrumentSetting.IsDirty
                        || this.EnableBackupInstrumentSetting.IsDirty
                        || this.HostName1InstrumentSetting.IsDirty || this.HostName2InstrumentSetting.IsDirty || this.Port1InstrumentSetting.IsDirty || this.Port2InstrumentSetting.IsDirty)
                    {
                        // Every schedule field is copied from its current value, not only the
                        // dirty ones.
                        this.Logger.EmailFrequency = (FrequencyInterval)this.EmailFrequencyInstrumentSetting.CurrentValue;
                        // Times are converted back to UTC before being stored, matching
                        // LoadSettingsProperties, which treats the descriptor's times as UTC.
                        this.Logger.EmailTime = this.GetUtcTimeSpan(this.EmailTimeInstrumentSetting.CurrentValue);
                        this.Logger.LoggerInitiatedFrequency = (FrequencyInterval)this.LoggerInitiatedFrequencyInstrumentSetting.CurrentValue;
                        this.Logger.LoggerInitiatedTime = this.GetUtcTimeSpan(this.LoggerInitiatedTimeInstrumentSetting.CurrentValue);
                        this.Logger.LoggerListeningFrequency = (FrequencyInterval)this.LoggerListeningFrequencyInstrumentSetting.CurrentValue;
                        this.Logger.LoggerListeningTime = this.GetUtcTimeSpan(this.LoggerListeningTimeInstrumentSetting.CurrentValue);
                        this.Logger.LoggerListeningDuration = (Duration)this.LoggerListeningDurationInstrumentSetting.CurrentValue;
                        this.Logger.BackupEnabled = (bool)this.EnableBackupInstrumentSetting.CurrentValue;

                        // Set values to Logger
                        await this.SymPROSite.ConnectedDevices.Logger.SetCallScheduleAsync(this.Logger);

                        // Backup - save for instant review as well

                        SymProAppContext.Instance.SaveCallSettings(this.SymPROSite, this.Logger.ToCallSchedule());

                        // The site's connection descriptor is refreshed before the old values are
                        // updated, so a failure here also leaves this group dirty.
                        await this.SymPROSite.GetConnectionDescriptorAsync();

                        // Save values in InstrumentSettings
                        this.EmailFrequencyInstrumentSetting.OldValue = this.EmailFrequencyInstrumentSetting.CurrentValue;
                        // Values are marked as saved only after every await above has succeeded.
                        // The computed next and end connection times are copied too, so a later
                        // discard returns to them.
                        this.EmailTimeInstrumentSetting.OldValue = this.EmailTimeInstrumentSetting.CurrentValue;
                        this.NextEmailInstrumentSetting.OldValue = this.NextEmailInstrumentSetting.CurrentValue;
                        this.LoggerInitiatedFrequencyInstrumentSetting.OldValue = this.LoggerInitiatedFrequencyInstrumentSetting.CurrentValue;
                        this.LoggerInitiatedTimeInstrumentSetting.OldValue = this.LoggerInitiatedTimeInstrumentSetting.CurrentValue;
                        this.NextLoggerInitiatedInstrumentSetting.OldValue = this.NextLoggerInitiatedInstrumentSetting.CurrentValue;
                        this.LoggerListeningFrequencyInstrumentSetting.OldValue = this.LoggerListeningFrequencyInstrumentSetting.CurrentValue;
                        this.LoggerListeningTimeInstrumentSetting.OldValue = this.LoggerListeningTimeInstrumentSetting.CurrentValue;
                        this.NextLoggerListeningInstrumentSetting.OldValue = this.NextLoggerListeningInstrumentSetting.CurrentValue;
                        this.EndLoggerListeningInstrumentSetting.OldValue = this.EndLoggerListeningInstrumentSetting.CurrentValue;
                        this.LoggerListeningDurationInstrumentSetting.OldValue = this.LoggerListeningDurationInstrumentSetting.CurrentValue;
                        this.EnableBackupInstrumentSetting.OldValue = this.EnableBackupInstrumentSetting.CurrentValue;
                        this.HostName1InstrumentSetting.OldValue = this.HostName1InstrumentSetting.CurrentValue;
                        this.Port1InstrumentSetting.OldValue = this.Port1InstrumentSetting.CurrentValue;
                        this.HostName2InstrumentSetting.OldValue = this.HostName2InstrumentSetting.CurrentValue;
                        this.Port2InstrumentSetting.OldValue = this.Port2InstrumentSetting.CurrentValue;
                    }

                    if (forceUpdate || this.SmtpServerInstrumentSetting.IsDirty || this.SmtpPortInstrumentSetting.IsDirty || this.UserNameInstrumentSetting.IsDirty || this.PasswordInstrumentSetting.IsDirty || this.SendersEmailInstrumentSetting.IsDirty || this.SendersNameInstrumentSetting.IsDirty || this.RecipientsEmailInstrumentSetting.IsDirty || this.RecipientsNameInstrumentSetting.IsDirty || this.CcEmailInstrumentSetting.IsDirty || this.CcEmailSecondaryInstrumentSetting.IsDirty || this.SubjectLineInstrumentSetting.IsDirty)
                    {
                        // Text fields are trimmed only on their way to the descriptor. The
                        // settings' old and current values keep the text exactly as typed.
                        this.Logger.SmtpServer = ((string)this.SmtpServerInstrumentSetting.CurrentValue).Trim();
                        this.Logger.UserName = ((string)this.UserNameInstrumentSetting.CurrentValue).Trim();
                        this.Logger.Password = ((string)this.PasswordInstrumentSetting.CurrentValue).Trim();
                        this.Logger.SendersEmail = ((string)this.SendersEmailInstrumentSetting.CurrentValue).Trim();
                        this.Logger.SendersName = ((string)this.SendersNameInstrumentSetting.CurrentValue).Trim();
                        this.Logger.RecipientsEmail = ((string)this.RecipientsEmailInstrumentSetting.CurrentValue).Trim();
                        this.Logger.RecipientsName = ((string)this.RecipientsNameInstrumentSetting.CurrentValue).Trim();
                        this.Logger.CcEmail = ((string)this.CcEmailInstrumentSetting.CurrentValue).Trim();
                        this.Logger.CcEmailSecondary = ((string)this.CcEmailSecondaryInstrumentSetting.CurrentValue).Trim();
                        this.Logger.SubjectLine = ((string)this.SubjectLineInstrumentSetting.CurrentValue).Trim();
                        ushort temp;
                        // Same parsing as the server ports: an empty or out-of-range text is
                        // written as 0.
                        ushort.TryParse(this.SmtpPortInstrumentSetting.CurrentValue.ToString(), out temp);
                        this.Logger.SmtpPort = temp;

                        // Set values to Logger
                        await this.SymPROSite.ConnectedDevices.Logger.SetSmtpDescriptorsAsync(this.Logger);

                        // Save values in InstrumentSettings
                        this.SmtpServerInstrumentSetting.OldValue = this.SmtpServerInstrumentSetting.CurrentValue;
                        this.SmtpPortInstrumentSetting.OldValue = this.SmtpPortInstrumentSetting.CurrentValue;
                        this.UserNameInstrumentSetting.OldValue = this.UserNameInstrumentSetting.CurrentValue;
                        this.PasswordInstrumentSetting.OldValue = this.PasswordInstrumentSetting.CurrentValue;
                        this.SendersEmailInstrumentSetting.OldValue = this.SendersEmailInstrumentSetting.CurrentValue;
                        this.SendersNameInstrumentSetting.OldValue = this.SendersNameInstrumentSetting.CurrentValue;
                        this.RecipientsEmailInstrumentSetting.OldValue = this.RecipientsEmailInstrumentSetting.CurrentValue;
                        this.RecipientsNameInstrumentSetting.OldValue = this.RecipientsNameInstrumentSetting.CurrentValue;
                        this.CcEmailInstrumentSetting.OldValue = this.CcEmailInstrumentSetting.CurrentValue;
                        this.CcEmailSecondaryInstrumentSetting.OldValue = this.CcEmailSecondaryInstrumentSetting.CurrentValue;
                        this.SubjectLineInstrumentSetting.OldValue = this.SubjectLineInstrumentSetting.CurrentValue;
                    }

                    // forceUpdate does not affect this block; only dirty time-service settings
                    // trigger this write.
                    if (this.EnableSntpInstrumentSetting.IsDirty || this.EnableGpsInstrumentSetting.IsDirty || this.SntpServerInstrumentSetting.IsDirty)
                    {
                        this.Logger.SntpEnabled = (bool)this.EnableSntpInstrumentSetting.CurrentValue;
                        this.Logger.GpsEnabled = (bool)this.EnableGpsInstrumentSetting.CurrentValue;
                        this.Logger.SntpServer = ((string)this.SntpServerInstrumentSetting.CurrentValue).Trim();

                        // Set values to Logger
                        await this.SymPROSite.ConnectedDevices.Logger.SetTimeServiceConfigAsync(this.Logger);

                        // Save values in InstrumentSettings
                        this.EnableSntpInstrumentSetting.OldValue = this.EnableSntpInstrumentSetting.CurrentValue;
                        this.EnableGpsInstrumentSetting.OldValue = this.EnableGpsInstrumentSetting.CurrentValue;
                        this.SntpServerInstrumentSetting.OldValue = this.SntpServerInstrumentSetting.CurrentValue;
                    }
                    // Both the action log and the site's connection log record the save only when
                    // every attempted write succeeded, since any exception jumps past these lines.
                    Messagelogger.LogActionMessage(App.GetUIString("CommSettingsSaved", true));
                    this.SymPROSite.ConnectionLog.Add(DeviceType.Logger, DateTime.Now, App.GetUIString("CommSettingsSaved"));
                }
                catch (GppiException ex)
                {
                    // GppiException and SymComException both get the communication-error display.
                    // Everything else gets the generic error dialog with its message.
                    SymProAppContext.Instance.ShowCommError(ex);
                }
                catch (SymComException ex)
                {
                    SymProAppContext.Instance.ShowCommError(ex);
                }
                catch (Exception ex)
                {
                    SymProAppContext.Instance.ShowError(ex, string.Format(App.GetUIString("ErrorUpdatingCommSettings"), ex.Message), App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
                }
                finally
                {
                    this.MessengerInstance.Send(true, MessengerType.InformationDisplayClear);
                }
            }

            // Lets site-level listeners refresh after a save attempt, whether it succeeded or
            // failed.
            this.SymPROSite.RaiseSitePropertiesChanged();
        }

        /// <summary>
        /// Gets the TestEmailSettingsCommand.
        /// </summary>
        public ICommand TestEmailSettingsCommand
        {
            get
            {
                return this._TestEmailSettingsCommand
                       ?? (this._TestEmailSettingsCommand = new RelayCommand(async () => { await this.TestEmailSettingsAsync(); }));
            }
        }

        /// <summary>
        /// Called when the TestEmailSettingsCommand command is executed.
        /// </summary>
        public async Task TestEmailSettingsAsync()
        {
            // Prompts only when e-mail settings are dirty. Answering No runs the test against what
            // is already stored on the logger.
            if (this.EmailIsDirty && SymProAppContext.Instance.ShowMessageBox(App.GetUIString("SaveBeforeTestPrompt"), App.GetUIString("WarningUnsavedChanges"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                await this.UpdateCommSettingsAsync();

                // Still dirty means the save did not complete: validation failed, the user
                // cancelled the warning, or a write threw. In that case the test is abandoned.
                if (this.EmailIsDirty)
                {
                    return;
                }

            }

            App.AnalyticsMonitor.TrackFeature("CommunicationSettings.TestEmailSettings");

            this.TestInProgress = true;

            // Differs from EmailNowAsync only in the test type, StartSmtpNoFile instead of
            // StartSmtp.
            await SymProAppContext.Instance.StartIPackTestAsync(this.SymPROSite, TestConnectionType.StartSmtpNoFile);
        }

        /// <summary>
        /// Gets the EmailNowCommand.
        /// </summary>
        public ICommand EmailNowCommand
        {
            get
            {
                return this._EmailNowCommand
                       ?? (this._EmailNowCommand =
                                new RelayCommand(async () => { await this.EmailNowAsync(); }));
            }
        }

        /// <summary>
        /// Called when the EmailNowCommand command is executed.
        /// </summary>
        public async Task EmailNowAsync()
        {
            // Same save-first pattern as TestEmailSettingsAsync, guarded by the e-mail dirty flag.
            if (this.EmailIsDirty &&
                SymProAppContext.Instance.ShowMessageBox(App.GetUIString("SaveBeforeTestPrompt"), App.GetUIString("WarningUnsavedChanges"),
                                                 MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                await this.UpdateCommSettingsAsync();

                if (this.EmailIsDirty)
                {
                    return;
                }
            }

            App.AnalyticsMonitor.TrackFeature("CommunicationSettings.EmailNow");

            this.TestInProgress = true;

            await SymProAppContext.Instance.StartIPackTestAsync(this.SymPROSite, TestConnectionType.StartSmtp);
        }

        /// <summary>
        /// Gets the ListenNowCommand.
        /// </summary>
        public ICommand ListenNowCommand
        {
            get
            {
                return this._ListenNowCommand
                       ?? (this._ListenNowCommand =
                                new RelayCommand(async () => { await this.ListenNowAsync(); }));
            }
        }

        /// <summary>
        /// Called when the ListenNowCommand command is executed.
        /// </summary>
        public async Task ListenNowAsync()
        {
            // Uses the listening group's dirty flag instead of the e-mail one; otherwise it
            // follows the same save-first pattern.
            if (this.LoggerListeningIsDirty
                && SymProAppContext.Instance.ShowMessageBox(App.GetUIString("SaveBeforeTestPrompt"), App.GetUIString("WarningUnsavedChanges"), MessageBoxButton.YesNo) ==
                MessageBoxResult.Yes)
            {
                await this.UpdateCommSettingsAsync();

                if (this.LoggerListeningIsDirty)
                {
                    return;
                }
            }

            App.AnalyticsMonitor.TrackFeature("CommunicationSettings.ListenNow");

            this.TestInProgress = true;

            await SymProAppContext.Instance.StartIPackTestAsync(this.SymPROSite, TestConnectionType.StartRcpIn);
        }

        /// <summary>
        /// Gets the TestBackupNowCommand.
        /// </summary>
        public ICommand TestBackupNowCommand
        {
            get
            {
                return this._TestBackupNowCommand
                       ?? (this._TestBackupNowCommand =
                                new RelayCommand(async () => { await this.TestBackupNowAsync(); }));
            }
        }

        /// <summary>
        /// Called when the TestBackupNowCommand command is executed.
        /// </summary>
        public async Task TestBackupNowAsync()
        {
            // The condition is inverted compared with the other tests. The test runs at once when
            // nothing is dirty or the user declines to save, and only Yes takes the save branch.
            if (!this.LoggerInitiatedIsDirty || SymProAppContext.Instance.ShowMessageBox(App.GetUIString("SaveBeforeTestPrompt"), App.GetUIString("WarningUnsavedChanges"), MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                // Test
                App.AnalyticsMonitor.TrackFeature("CommunicationSettings.TestBackup");

                this.TestInProgress = true;

                await SymProAppContext.Instance.StartIPackTestAsync(this.SymPROSite, TestConnectionType.EmailAttempBackup);
            }
            else
            {
                // If the logger-initiated settings are still dirty after this, the save failed and
                // no test is started.
                await this.UpdateCommSettingsAsync();

                if (this.LoggerInitiatedIsDirty)
                {
                    return;
                }

                // Test
                App.AnalyticsMonitor.TrackFeature("CommunicationSettings.TestBackup");

                this.TestInProgress = true;

                // Both branches end in the same analytics entry and the same test call.
                await SymProAppContext.Instance.StartIPackTestAsync(this.SymPROSite, TestConnectionType.EmailAttempBackup);
            }

        }

        /// <summary>
        /// Gets the TestPrimaryCommand.
        /// </summary>
        public ICommand TestPrimaryCommand
        {
            get
            {
                return this._TestPrimaryCommand
                       ?? (this._TestPrimaryCommand =
                                new RelayCommand(async () => { await this.TestPrimaryAsync(); }));
            }
        }

        /// <summary>
        /// Called when the TestPrimaryCommand command is executed.
        /// </summary>
        public async Task TestPrimaryAsync()
        {
            // Same structure as TestBackupNowAsync, with StartRcpOutMain as the test type.
            if (!this.LoggerInitiatedIsDirty || SymProAppContext.Instance.ShowMessageBox(App.GetUIString("SaveBeforeTestPrompt"), App.GetUIString("WarningUnsavedChanges"), MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                // Test
                App.AnalyticsMonitor.TrackFeature("CommunicationSettings.TestPrimary");

                this.TestInProgress = true;

                await SymProAppContext.Instance.StartIPackTestAsync(this.SymPROSite, TestConnectionType.StartRcpOutMain);
            }
            else
            {
                await this.UpdateCommSettingsAsync();

                if (this.LoggerInitiatedIsDirty)
                {
                    return;
                }

                // Test
                App.AnalyticsMonitor.TrackFeature("CommunicationSettings.TestPrimary");

                this.TestInProgress = true;

                await SymProAppContext.Instance.StartIPackTestAsync(this.SymPROSite, TestConnectionType.StartRcpOutMain);
            }

        }

        /// <summary>
        /// Gets the TestSecondaryCommand.
        /// </summary>
        public ICommand TestSecondaryCommand
        {
            get
            {
                return this._TestSecondaryCommand
                       ?? (this._TestSecondaryCommand =
                                new RelayCommand(async () => { await this.TestSecondaryAsync(); }));
            }
        }

        /// <summary>
        /// Called when the TestSecondaryCommand command is executed.
        /// </summary>
        public async Task TestSecondaryAsync()
        {
            // When nothing is dirty, the test starts at once and skips the secondary-server check
            // below.
            if (this.LoggerInitiatedIsDirty)
            {
                if (SymProAppContext.Instance.ShowMessageBox(App.GetUIString("SaveBeforeTestPrompt"), App.GetUIString("WarningUnsavedChanges"), MessageBoxButton.YesNo) ==
                    MessageBoxResult.Yes)
                {
                    await this.UpdateCommSettingsAsync();

                    if (this.LoggerInitiatedIsDirty)
                    {
                        return;
                    }
                }

                // No point if the 2nd server hasn't been saved
                ushort Port2;
                // Reads the last saved port, not the edited one. An old value of "" or "abc"
                // parses to 0.
                ushort.TryParse((string)this.Port2InstrumentSetting.OldValue, out Port2);
                // Returns silently, with no message, when the saved host is empty or the saved
                // port is 0; a ushort cannot be negative, so <= 0 means exactly 0. The check also
                // runs when the user answered No to saving.
                if (string.IsNullOrEmpty((string)this.HostName2InstrumentSetting.OldValue) || Port2 <= 0)
                {
                    return;
                }
            }

            // Test
            App.AnalyticsMonitor.TrackFeature("CommunicationSettings.TestSecondary");

            // With dirty settings, this point is reached only when the saved secondary host and
            // port are both set.
            this.TestInProgress = true;

            // StartRcpOutBackup targets the secondary server, and StartRcpOutMain targets the primary.
            await SymProAppContext.Instance.StartIPackTestAsync(this.SymPROSite, TestConnectionType.StartRcpOutBackup);
        }

        /// <summary>
        /// Gets the DisplayStatusCommand.
        /// </summary>
        public ICommand DisplayStatusCommand
        {
            get
            {
                // Shows the connection status for this site through the application context; no
                // setting is read or written.
                return this._DisplayStatusCommand
                       ?? (this._DisplayStatusCommand =
                                new RelayCommand(async () => { await SymProAppContext.Instance.DisplayIPackStatusAsync(this.SymPROSite); }));
            }
        }

        #region private methods
        /// <summary>
        /// Initialize the settings object with the logger settings if potentially available
        /// </summary>
        void LoadSettingsProperties()
        {
            // Email
            this.EmailFrequencyInstrumentSetting.SetInstrumentSetting(this.Logger.EmailFrequency, this.Logger.EmailFrequency, true, "EmailFrequency");
            // Descriptor times are UTC and are converted to logger time for display. The same
            // value is passed as both current and old, so each setting starts out unchanged.
            this.EmailTimeInstrumentSetting.SetInstrumentSetting(this.UtcToLoggerTime(this.Logger.EmailTime), this.UtcToLoggerTime(this.Logger.EmailTime), true, "EmailTime");
            // The next date is built from the CurrentValue set just above, so frequency and time
            // must be loaded first; the logger's time-zone offset is then added.
            var emailDateTime = this.NextConnection((FrequencyInterval)this.EmailFrequencyInstrumentSetting.CurrentValue,
                (TimeSpan?)this.EmailTimeInstrumentSetting.CurrentValue) + this.LoggerTimeZoneOffset;
            this.NextEmailInstrumentSetting.SetInstrumentSetting(emailDateTime, emailDateTime, true, nameof(this.NextEmailInstrumentSetting));

            // LoggerInitiated
            this.LoggerInitiatedFrequencyInstrumentSetting.SetInstrumentSetting(this.Logger.LoggerInitiatedFrequency, this.Logger.LoggerInitiatedFrequency, true, "LoggerInitiatedFrequency");
            this.LoggerInitiatedTimeInstrumentSetting.SetInstrumentSetting(this.UtcToLoggerTime(this.Logger.LoggerInitiatedTime), this.UtcToLoggerTime(this.Logger.LoggerInitiatedTime), true, "LoggerInitiatedTime");
            var loggerInitiatedDateTime = this.NextConnection((FrequencyInterval)this.LoggerInitiatedFrequencyInstrumentSetting.CurrentValue,
                (TimeSpan?)this.LoggerInitiatedTimeInstrumentSetting.CurrentValue) + this.LoggerTimeZoneOffset;
            this.NextLoggerInitiatedInstrumentSetting.SetInstrumentSetting(loggerInitiatedDateTime, loggerInitiatedDateTime, true, nameof(this.NextLoggerInitiatedInstrumentSetting));

            // LoggerListening
            this.LoggerListeningFrequencyInstrumentSetting.SetInstrumentSetting(this.Logger.LoggerListeningFrequency, this.Logger.LoggerListeningFrequency, true, "LoggerListeningFrequency");
            this.LoggerListeningTimeInstrumentSetting.SetInstrumentSetting(this.UtcToLoggerTime(this.Logger.LoggerListeningTime), this.UtcToLoggerTime(this.Logger.LoggerListeningTime), true, "LoggerListeningTime");
            // The duration setting is loaded here, but EndConnection below takes the duration
            // straight from the descriptor.
            this.LoggerListeningDurationInstrumentSetting.SetInstrumentSetting(this.Logger.LoggerListeningDuration, this.Logger.LoggerListeningDuration, true, "LoggerListeningDuration");
            var loggerListeningDateTime = this.NextConnection((FrequencyInterval)this.LoggerListeningFrequencyInstrumentSetting.CurrentValue,
                (TimeSpan?)this.LoggerListeningTimeInstrumentSetting.CurrentValue) + this.LoggerTimeZoneOffset;
            this.NextLoggerListeningInstrumentSetting.SetInstrumentSetting(loggerListeningDateTime, loggerListeningDateTime, true, nameof(this.NextLoggerListeningInstrumentSetting));
            // The end of the listening window is derived from the next listening start and the
            // descriptor's duration.
            var endLoginDatTime = this.EndConnection(loggerListeningDateTime, this.Logger.LoggerListeningDuration);
            this.EndLoggerListeningInstrumentSetting.SetInstrumentSetting(endLoginDatTime, endLoginDatTime, true, nameof(this.EndLoggerListeningInstrumentSetting));

            this.HostName1InstrumentSetting.SetInstrumentSetting(this.Logger.PrimaryHostName, this.Logger.PrimaryHostName, true, "PrimaryHostName");
            // Ports go through PortToString, so a port of 0 is shown as an empty field.
            this.Port1InstrumentSetting.SetInstrumentSetting(this.PortToString(this.Logger.PrimaryPort), this.PortToString(this.Logger.PrimaryPort), true, "PrimaryPort");
            this.HostName2InstrumentSetting.SetInstrumentSetting(this.Logger.SecondaryHostName, this.Logger.SecondaryHostName, true, "SecondaryHostName");
            this.Port2InstrumentSetting.SetInstrumentSetting(this.PortToString(this.Logger.SecondaryPort), this.PortToString(this.Logger.SecondaryPort), true, "SecondaryPort");
            this.EnableBackupInstrumentSetting.SetInstrumentSetting(this.Logger.BackupEnabled, this.Logger.BackupEnabled, true, "EnableBackup");
            this.SmtpServerInstrumentSetting.SetInstrumentSetting(this.Logger.SmtpServer, this.Logger.SmtpServer, true, "SmtpServer");
            this.SmtpPortInstrumentSetting.SetInstrumentSetting(this.PortToString(this.Logger.SmtpPort), this.PortToString(this.Logger.SmtpPort), true, "SmtpPort");
            this.UserNameInstrumentSetting.SetInstrumentSetting(this.Logger.UserName, this.Logger.UserName, true, "UserName");
            this.PasswordInstrumentSetting.SetInstrumentSetting(this.Logger.Password, this.Logger.Password, true, "Password");
            this.SendersEmailInstrumentSetting.SetInstrumentSetting(this.Logger.SendersEmail, this.Logger.SendersEmail, true, "SendersEmail");
            this.SendersNameInstrumentSetting.SetInstrumentSetting(this.Logger.SendersName, this.Logger.SendersName, true, "SendersName");
            this.RecipientsEmailInstrumentSetting.SetInstrumentSetting(this.Logger.RecipientsEmail, this.Logger.RecipientsEmail, true, "RecipientsEmail");
            this.RecipientsNameInstrumentSetting.SetInstrumentSetting(this.Logger.RecipientsName, this.Logger.RecipientsName, true, "RecipientsName");
            this.CcEmailInstrumentSetting.SetInstrumentSetting(this.Logger.CcEmail, this.Logger.CcEmail, true, "CcEmail");
            this.CcEmailSecondaryInstrumentSetting.SetInstrumentSetting(this.Logger.CcEmailSecondary, this.Logger.CcEmailSecondary, true, "CcEmailSecondary");
            this.SubjectLineInstrumentSetting.SetInstrumentSetting(this.Logger.SubjectLine, this.Logger.SubjectLine, true, "SubjectLine");
            this.EnableSntpInstrumentSetting.SetInstrumentSetting(this.Logger.SntpEnabled, this.Logger.SntpEnabled, true, "EnableSntp");
            this.EnableGpsInstrumentSetting.SetInstrumentSetting(this.Logger.GpsEnabled, this.Logger.GpsEnabled, true, "EnableGps");
            this.SntpServerInstrumentSetting.SetInstrumentSetting(this.Logger.SntpServer, this.Logger.SntpServer, true, "SntpServer");

        }

        string PortToString(ushort port)
        {
            // A port of 0 becomes "" and 502 becomes "502". On save, an empty field parses back to
            // 0, so an unset port round-trips.
            return port == 0 ? string.Empty : port.ToString();
        }

        /// <summary>
        /// Recomputes all three next-call dates by calling the change handlers directly, passing a
        /// new object and new EventArgs to fit their handler signature.
        /// </summary>
        public void ReCalculateNextCallTimes()
        {
            // Reset next call times
            this.CheckNextEmail(new object(), new EventArgs());
            this.CheckNextLoggerInitiated(new object(), new EventArgs());
            this.CheckNextLoggerListening(new object(), new EventArgs());
        }

        /// <summary>
        /// Builds a snapshot only; it changes no setting and does not touch the descriptor.
        /// </summary>
        public CommSettingsDescriptor GetUpdatedCommSettingsDescriptors()
        {
            // Ports stay as strings here so the validator sees the raw text. Each cast requires
            // its setting to hold the expected type and throws InvalidCastException otherwise.
            var commSettings = new CommSettingsDescriptor()
            {
                EmailFrequency = (FrequencyInterval)this.EmailFrequencyInstrumentSetting.CurrentValue,
                EmailTime = this.LoggerTimeToUtc((TimeSpan?)this.EmailTimeInstrumentSetting.CurrentValue),
                LoggerInitiatedFrequency = (FrequencyInterval)this.LoggerInitiatedFrequencyInstrumentSetting.CurrentValue,
                LoggerInitiatedTime = this.LoggerTimeToUtc((TimeSpan?)this.LoggerInitiatedTimeInstrumentSetting.CurrentValue),
                LoggerListeningFrequency = (FrequencyInterval)this.LoggerListeningFrequencyInstrumentSetting.CurrentValue,
                LoggerListeningTime = this.LoggerTimeToUtc((TimeSpan?)this.LoggerListeningTimeInstrumentSetting.CurrentValue),
                LoggerListeningDuration = (Duration)this.LoggerListeningDurationInstrumentSetting.CurrentValue,
                SmtpServer = (string)this.SmtpServerInstrumentSetting.CurrentValue,
                UserName = (string)this.UserNameInstrumentSetting.CurrentValue,
                Password = (string)this.PasswordInstrumentSetting.CurrentValue,
                SendersEmail = (string)this.SendersEmailInstrumentSetting.CurrentValue,
                SendersName = (string)this.SendersNameInstrumentSetting.CurrentValue,
                SmtpPort = (string)this.SmtpPortInstrumentSetting.CurrentValue,
                RecipientsEmail = (string)this.RecipientsEmailInstrumentSetting.CurrentValue,
                RecipientsName = (string)this.RecipientsNameInstrumentSetting.CurrentValue,
                CcEmail = (string)this.CcEmailInstrumentSetting.CurrentValue,
                CcEmailSecondary = (string)this.CcEmailSecondaryInstrumentSetting.CurrentValue,
                SubjectLine = (string)this.SubjectLineInstrumentSetting.CurrentValue,
                PrimaryHostName = (string)this.HostName1InstrumentSetting.CurrentValue,
                PrimaryPort = (string)this.Port1InstrumentSetting.CurrentValue,
                SecondaryHostName = (string)this.HostName2InstrumentSetting.CurrentValue,
                SecondaryPort = (string)this.Port2InstrumentSetting.CurrentValue,
                BackupEnabled = (bool)this.EnableBackupInstrumentSetting.CurrentValue,
                SntpServer = (string)this.SntpServerInstrumentSetting.CurrentValue,
                SntpEnabled = (bool)this.EnableSntpInstrumentSetting.CurrentValue,
                GpsEnabled = (bool)this.EnableGpsInstrumentSetting.CurrentValue
            };

            return commSettings;
        }
        #endregion 
    }
}
