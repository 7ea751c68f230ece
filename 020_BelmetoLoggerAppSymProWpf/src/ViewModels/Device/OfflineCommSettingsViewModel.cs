/*
 * Builds a communication-settings view model for a logger that has no live connection. It fills a
 * fresh LoggerDescriptor and every instrument setting with defaults so the form starts in an
 * unchanged state. The constructor runs InitializeDefaults, which writes each default into the
 * descriptor where the descriptor has a field for it. It then passes that same value as both the
 * original and current value of the setting, and attaches the settings handlers last. UpdateTimes
 * re-expresses the three scheduled times when the time zone changes.
 */
using Belmeto.LoggerApp.SymPro.Models.Logger;
using System;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device
{
    public class OfflineCommSettingsViewModel : BaseCommSettingsViewModel
    {
        #region Members
        /// <summary>
        /// Initialized inline so it already exists when the constructor body calls
        /// InitializeDefaults, which writes into it.
        /// </summary>
        private LoggerDescriptor _Logger = new LoggerDescriptor();
        #endregion

        #region Constructors

        public OfflineCommSettingsViewModel()
            : base()
        {
            // Runs after the base constructor, so the base settings objects exist before they are
            // filled.
            InitializeDefaults();
        }
        #endregion

        #region InitializeDefaults

        /// <summary>
        /// Handles most of the null inits so the settings do not show as changed
        /// </summary>
        private void InitializeDefaults()
        {

            // Each block writes the default into Logger first and then reads it back for the
            // setting, so the descriptor and the setting hold the same value.
            Logger.EmailFrequency = SymProCommon.FrequencyInterval.Disabled;
            EmailFrequencyInstrumentSetting.SetInstrumentSetting(Logger.EmailFrequency, Logger.EmailFrequency, true, "EmailFrequency");

            Logger.EmailTime = new TimeSpan();
            EmailTimeInstrumentSetting.SetInstrumentSetting(Logger.EmailTime, Logger.EmailTime, true, "EmailTime");

            // The next-run settings have no descriptor field here and start as null.
            NextEmailInstrumentSetting.SetInstrumentSetting(null, null, true, "NextEmailInstrumentSetting");

            Logger.LoggerInitiatedFrequency = SymProCommon.FrequencyInterval.Disabled;
            LoggerInitiatedFrequencyInstrumentSetting.SetInstrumentSetting(Logger.LoggerInitiatedFrequency, Logger.LoggerInitiatedFrequency, true, "LoggerInitiatedFrequency");

            Logger.LoggerInitiatedTime = new TimeSpan();
            LoggerInitiatedTimeInstrumentSetting.SetInstrumentSetting(Logger.LoggerInitiatedTime, Logger.LoggerInitiatedTime, true, "LoggerInitiatedTime");

            NextLoggerInitiatedInstrumentSetting.SetInstrumentSetting(null, null, true, "NextLoggerInitiatedInstrumentSetting");

            Logger.LoggerListeningFrequency = SymProCommon.FrequencyInterval.Disabled;
            LoggerListeningFrequencyInstrumentSetting.SetInstrumentSetting(Logger.LoggerListeningFrequency, Logger.LoggerListeningFrequency, true, "LoggerListeningFrequency");

            Logger.LoggerListeningTime = new TimeSpan();
            LoggerListeningTimeInstrumentSetting.SetInstrumentSetting(Logger.LoggerListeningTime, Logger.LoggerListeningTime, true, "LoggerListeningTime");

            Logger.LoggerListeningDuration = SymProCommon.Duration.none;
            LoggerListeningDurationInstrumentSetting.SetInstrumentSetting(Logger.LoggerListeningDuration, Logger.LoggerListeningDuration, true, "LoggerListeningDuration");

            NextLoggerListeningInstrumentSetting.SetInstrumentSetting(null, null, true, "NextLoggerListeningInstrumentSetting");
            EndLoggerListeningInstrumentSetting.SetInstrumentSetting(null, null, true, "EndLoggerListeningInstrumentSetting");

            HostName1InstrumentSetting.SetInstrumentSetting(string.Empty, string.Empty, true, "PrimaryHostName");

            // The descriptor holds the port as UInt16, while the setting gets its text form,
            // "587"; the secondary and SMTP ports repeat this pattern.
            Logger.PrimaryPort = Convert.ToUInt16(587);
            Port1InstrumentSetting.SetInstrumentSetting(Logger.PrimaryPort.ToString(), Logger.PrimaryPort.ToString(), true, "PrimaryPort");

            HostName2InstrumentSetting.SetInstrumentSetting(string.Empty, string.Empty, true, "SecondaryHostName");

            Logger.SecondaryPort = Convert.ToUInt16(587);
            Port2InstrumentSetting.SetInstrumentSetting(Logger.SecondaryPort.ToString(), Logger.SecondaryPort.ToString(), true, "SecondaryPort");

            // Backup starts enabled, unlike the three schedules, which start Disabled with a zero
            // TimeSpan.
            Logger.BackupEnabled = true;
            EnableBackupInstrumentSetting.SetInstrumentSetting(Logger.BackupEnabled, Logger.BackupEnabled, true, "EnableBackup");

            SmtpServerInstrumentSetting.SetInstrumentSetting(string.Empty, string.Empty, true, "SmtpServer");

            Logger.SmtpPort = Convert.ToUInt16(587);
            SmtpPortInstrumentSetting.SetInstrumentSetting(Logger.SmtpPort.ToString(), Logger.SmtpPort.ToString(), true, "SmtpPort");

            UserNameInstrumentSetting.SetInstrumentSetting(string.Empty, string.Empty, true, "UserName");

            PasswordInstrumentSetting.SetInstrumentSetting(string.Empty, string.Empty, true, "Password");

            SendersEmailInstrumentSetting.SetInstrumentSetting(string.Empty, string.Empty, true, "SendersEmail");

            SendersNameInstrumentSetting.SetInstrumentSetting(string.Empty, string.Empty, true, "SendersName");

            RecipientsEmailInstrumentSetting.SetInstrumentSetting(string.Empty, string.Empty, true, "RecipientsEmail");

            RecipientsNameInstrumentSetting.SetInstrumentSetting(string.Empty, string.Empty, true, "RecipientsName");

            CcEmailInstrumentSetting.SetInstrumentSetting(string.Empty, string.Empty, true, "CcEmail");

            CcEmailSecondaryInstrumentSetting.SetInstrumentSetting(string.Empty, string.Empty, true, "CcEmailSecondary");

            SubjectLineInstrumentSetting.SetInstrumentSetting(string.Empty, string.Empty, true, "SubjectLine");

            // GPS and SNTP are both switched on in the descriptor before either setting reads
            // them.
            Logger.GpsEnabled = true;
            Logger.SntpEnabled = true;

            EnableSntpInstrumentSetting.SetInstrumentSetting(Logger.SntpEnabled, Logger.SntpEnabled, true, "EnableSntp");
            EnableGpsInstrumentSetting.SetInstrumentSetting(Logger.GpsEnabled, Logger.GpsEnabled, true, "EnableGps");

            SntpServerInstrumentSetting.SetInstrumentSetting(string.Empty, string.Empty, true, "SntpServer");

            // Handlers are attached only after every default above is in place.
            SetUpSettingsPropertiesHandlers();
        }

        #endregion

        #region UpdateTimes

        /// <summary>
        /// The three current times are read through GetUtcTimeSpan before UpdateTimeZoneOffset runs
        /// and written back through UtcToLoggerTime after it. The order matters: swapping it would
        /// run both conversions under the same offset. Each result is set as both the original and
        /// the current value, so the shifted times become the new baseline.
        /// </summary>
        public void UpdateTimes(decimal newTimeZone)
        {
            var emailTime = GetUtcTimeSpan(EmailTimeInstrumentSetting.CurrentValue);
            var logInitiatedTime = GetUtcTimeSpan(LoggerInitiatedTimeInstrumentSetting.CurrentValue);
            var logListeningTime = GetUtcTimeSpan(LoggerListeningTimeInstrumentSetting.CurrentValue);

            UpdateTimeZoneOffset(newTimeZone);

            EmailTimeInstrumentSetting.SetInstrumentSetting(UtcToLoggerTime(emailTime), UtcToLoggerTime(emailTime), true, "EmailTime");
            LoggerInitiatedTimeInstrumentSetting.SetInstrumentSetting(UtcToLoggerTime(logInitiatedTime), UtcToLoggerTime(logInitiatedTime), true, "LoggerInitiatedTime");
            LoggerListeningTimeInstrumentSetting.SetInstrumentSetting(UtcToLoggerTime(logListeningTime), UtcToLoggerTime(logListeningTime), true, "LoggerListeningTime");
        }
        #endregion

        #region Properties

        /// <summary>
        /// Replacing the descriptor raises a change notice, but it does not rerun the defaults or
        /// update the instrument settings.
        /// </summary>
        public LoggerDescriptor Logger
        {
            get
            {
                return _Logger;
            }
            set
            {
                _Logger = value;
                RaisePropertyChanged("Logger");
            }
        }
        #endregion
    }
}
