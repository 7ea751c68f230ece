/*
 * Holds the communication settings edited in the WPF app as plain mutable properties. They cover
 * the email report schedule and SMTP details, logger-initiated host and port pairs, the logger
 * listening schedule and duration, and time sync options. CommSettingsValidator reads an instance
 * and returns error messages without changing it.
 */
using System;
using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    public class CommSettingsDescriptor
    {
        public FrequencyInterval EmailFrequency { get; set; }
        /// <summary>
        /// Null means no time was chosen. The validator reports it as required only when the paired
        /// frequency is not Disabled.
        /// </summary>
        public TimeSpan? EmailTime { get; set; }
        public FrequencyInterval LoggerInitiatedFrequency { get; set; }
        public TimeSpan? LoggerInitiatedTime { get; set; }
        public FrequencyInterval LoggerListeningFrequency { get; set; }
        public TimeSpan? LoggerListeningTime { get; set; }
        public Duration LoggerListeningDuration { get; set; }
        public string SmtpServer { get; set; }
        /// <summary>
        /// Ports are kept as text so raw input can be checked. The validator rejects non-empty text
        /// that does not parse to a number from 1 to 65535.
        /// </summary>
        public string SmtpPort { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string SendersEmail { get; set; }
        public string SendersName { get; set; }
        public string RecipientsEmail { get; set; }
        public string RecipientsName { get; set; }
        public string CcEmail { get; set; }
        public string CcEmailSecondary { get; set; }
        public string SubjectLine { get; set; }
        public string PrimaryHostName { get; set; }
        public string PrimaryPort { get; set; }
        public string SecondaryHostName { get; set; }
        public string SecondaryPort { get; set; }
        public bool BackupEnabled { get; set; }
        public string SntpServer { get; set; }
        public bool SntpEnabled { get; set; }
        public bool GpsEnabled { get; set; }
    }
}
