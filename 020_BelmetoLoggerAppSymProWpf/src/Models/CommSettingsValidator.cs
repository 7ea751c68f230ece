/*
 * Turns a CommSettingsDescriptor, or single raw values, into a list of readable error messages; an
 * empty list means every check passed. ValidateCommunicationSettings runs the field checks and
 * then the required checks for each group (email, logger initiated, logger listening, time
 * service) and joins their messages in that fixed order. Each field has two overloads: the
 * descriptor form labels messages with localized UI strings, while the string form defaults to the
 * INI property description. Field checks ignore blank values; the required checks decide whether a
 * blank is allowed, and they apply only when the group's frequency is not Disabled.
 */
using System;
using System.Collections.Generic;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Ini;
using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    internal class CommSettingsValidator
    {
        /// <summary>
        /// Lazy defers construction until Validator is first read and, in its default thread-safe
        /// mode, builds at most one instance. Because the constructor is private, that is the only
        /// instance, and since the class holds no other state it can be shared.
        /// </summary>
        private static readonly Lazy<CommSettingsValidator> Instance = new Lazy<CommSettingsValidator>(() => new CommSettingsValidator());

        private CommSettingsValidator()
        {
            
        }
        public static CommSettingsValidator Validator
        {
            get { return Instance.Value; }
        }

        /// <summary>
        /// The descriptor must not be null, since every check reads its properties directly. An
        /// empty required field yields one message from the matching required check and none from
        /// the field check, while a non-blank bad value yields only the field check's message.
        /// </summary>
        public IList<string> ValidateCommunicationSettings(CommSettingsDescriptor descriptor)
        {
            List<string> errors = new List<string>();

            // Email group: the format checks run before ValidateEmailRequiredSettings, so any
            // format messages come before the combined required message in the returned list.
            errors.AddRange(ValidateSmtpServer(descriptor));
            errors.AddRange(ValidateSmtpUserName(descriptor));
            errors.AddRange(ValidateSmtpPort(descriptor));

            errors.AddRange(ValidatePassword(descriptor));
            errors.AddRange(ValidateSendersEmail(descriptor));
            errors.AddRange(ValidateSendersName(descriptor));

            errors.AddRange(ValidateRecipientsEmail(descriptor));
            errors.AddRange(ValidateRecipientsName(descriptor));

            errors.AddRange(ValidateCcEmail1(descriptor));
            errors.AddRange(ValidateCcEmail2(descriptor));
            errors.AddRange(ValidateSubject(descriptor));
            errors.AddRange(ValidateEmailRequiredSettings(descriptor));

            // The logger-initiated and listening groups follow. The frequency and duration
            // comparison runs last because it spans both schedules.
            errors.AddRange(ValidatePrimaryHostName(descriptor));
            errors.AddRange(ValidatePrimaryPort(descriptor));
            errors.AddRange(ValidateSecondaryHostName(descriptor));
            errors.AddRange(ValidateSecondaryPort(descriptor));
            errors.AddRange(ValidateLoggerInitiatedRequiredSettings(descriptor));
            errors.AddRange(ValidateLoggerListeningRequiredSettings(descriptor));
            errors.AddRange(ValidateFrequencyAndDurationSettings(descriptor));

            // Time service checks come last. The SNTP server's format is checked even when
            // SntpEnabled is false.
            errors.AddRange(ValidateSntpServer(descriptor));
            errors.AddRange(ValidateTimeServiceRequiredSettings(descriptor));

            return errors;
        }

        /// <summary>
        /// Collects every missing email item first, so one combined sentence is produced rather
        /// than one message per field.
        /// </summary>
        private IList<string> ValidateEmailRequiredSettings(CommSettingsDescriptor descriptor)
        {
            IList<string> errors = new List<string>();
            IList<string> requiredErrors = new List<string>();
            // Required-field checks apply only when an email schedule is set. With Disabled
            // frequency, empty server, port and addresses are allowed.
            if (descriptor.EmailFrequency != FrequencyInterval.Disabled)
            {
                // EmailTime is nullable, so null is the only missing-time state; any TimeSpan,
                // including zero, counts as set.
                if (descriptor.EmailTime == null)
                {
                    requiredErrors.Add(App.GetUIString("TimeProperty", false));
                }
                if (string.IsNullOrEmpty(descriptor.SmtpServer))
                {
                    requiredErrors.Add(IniEmailSchedulePropsEnum.SmtpServer.Description());
                }
                if (string.IsNullOrEmpty(descriptor.SmtpPort))
                {
                    requiredErrors.Add(IniEmailSchedulePropsEnum.SmtpPort.Description());
                }
                if (string.IsNullOrEmpty(descriptor.SendersEmail))
                {
                    requiredErrors.Add(IniEmailSchedulePropsEnum.SendersEmail.Description());
                }
                if (string.IsNullOrEmpty(descriptor.RecipientsEmail))
                {
                    requiredErrors.Add(IniEmailSchedulePropsEnum.RecipientsEmail.Description());
                }

                if (requiredErrors.Count > 0)
                {
                    // Example with three missing items A, B and C: the join gives "A, B, C", the
                    // last comma is replaced by " and" to give "A, B and C", and the message reads
                    // "The A, B and C settings are required." With only A it reads "The A setting
                    // is required."
                    string description = string.Join(", ", requiredErrors);
                    if (requiredErrors.Count > 1)
                    {
                        int lastComma = description.LastIndexOf(",", System.StringComparison.Ordinal);
                        description = description.Remove(lastComma, 1).Insert(lastComma, " and");
                    }
                    // The format argument picks " is" for one item and "s are" otherwise, which
                    // yields "setting is" or "settings are".
                    errors.Add(string.Format("The {0} setting{1} required.", description, requiredErrors.Count == 1 ? " is" : "s are"));
                }
            }
            return errors;
        }


        /// <summary>
        /// Passes when ConvertToFrequencyInterval returns without throwing, and the converted value
        /// is discarded. Any exception becomes one wrong-format message, including the one Trim
        /// raises on a null string inside the try.
        /// </summary>
        public IList<string> ValidateEmailFrequencyString(string frequency)
        {
            IList<string> errors = new List<string>();

            try
            {
                frequency.Trim().ConvertToFrequencyInterval();
            }
            catch
            {
                // The label is always the INI Frequency description, with no UI-label option, and
                // the value is quoted untrimmed.
                errors.Add("Property: " + IniEmailSchedulePropsEnum.Frequency.Description() + ", Value: \"" + frequency + "\" is in the wrong format.");
            }

            return errors;
        }

      

        
        public IList<string> ValidateSmtpServer(CommSettingsDescriptor descriptor)
        {
            return ValidateSmtpServer(descriptor.SmtpServer, true);
        }
        /// <summary>
        /// Null or whitespace returns no errors, which leaves the empty case to
        /// ValidateEmailRequiredSettings. Otherwise the trimmed text must be at most 64 characters
        /// and pass either the IP address test or the URL test. The message quotes the value as
        /// given, untrimmed.
        /// </summary>
        public IList<string> ValidateSmtpServer(string server, bool useUiLabels = false)
        {
            IList<string> errors = new List<string>();

            if (string.IsNullOrWhiteSpace(server))
            {
                return errors;
            }

            if (server.Trim().Length > 64 || (!server.Trim().IsValidIPAddress() && !server.Trim().IsValidURL()))
            {
                string field = useUiLabels ? App.GetUIString("SmtpServer", false) : IniEmailSchedulePropsEnum.SmtpServer.Description();
                errors.Add("Property: " + field + ", Value: \"" + server + "\" must be a valid IP Address or URL and  " + 64 + " characters or less.");
            }

            return errors;
        }
        public IList<string> ValidateSmtpPort(CommSettingsDescriptor descriptor)
        {
            return ValidateSmtpPort(descriptor.SmtpPort, true);
        }
        /// <summary>
        /// TryParse sets porttyped to 0 when it fails, so 0 marks both a failed parse and a literal
        /// zero. For example "0", "abc", "-1" and "70000" (above ushort's 65535) each give 0 and
        /// one error, while "25" passes. Only null and empty skip the check, so whitespace-only
        /// text is parsed and rejected.
        /// </summary>
        public IList<string> ValidateSmtpPort(string port, bool useUiLabels = false)
        {
            IList<string> errors = new List<string>();

            if (!string.IsNullOrEmpty(port))
            {
                ushort porttyped;
                ushort.TryParse(port, out porttyped);

                if (porttyped == 0)
                {
                    string field = useUiLabels ? App.GetUIString("SmtpPort", false) : IniEmailSchedulePropsEnum.SmtpPort.Description();
                    errors.Add("Property: " + field + ", Value: \"" + port + "\" must be an integer between 1-65535.");
                }
            }
            return errors;
        }
        public IList<string> ValidateSmtpUserName(CommSettingsDescriptor descriptor)
        {
            return ValidateSmtpUserName(descriptor.UserName, true);
        }
        /// <summary>
        /// A length-only rule: no character set is checked, and blank names pass. The limit applies
        /// after trimming, so surrounding spaces do not count toward the 64.
        /// </summary>
        public IList<string> ValidateSmtpUserName(string smtpUserName, bool useUiLabels = false)
        {
            IList<string> errors = new List<string>();

            if (!string.IsNullOrWhiteSpace(smtpUserName) && smtpUserName.Trim().Length > 64)
            {
                string field = useUiLabels ? App.GetUIString("UserName", false) : IniEmailSchedulePropsEnum.SmtpUserName.Description();
                errors.Add("Property: " + field + ", Value: \"" + smtpUserName + "\" must be " + 64 + " characters or less.");
            }
            return errors;
        }
        public IList<string> ValidatePassword(CommSettingsDescriptor descriptor)
        {
            return ValidatePassword(descriptor.Password, true);
        }
        /// <summary>
        /// Uses the same trimmed 64-character rule as the user name, and a blank value is allowed.
        /// </summary>
        public IList<string> ValidatePassword(string password, bool useUiLabels = false)
        {
            IList<string> errors = new List<string>();

            if (!string.IsNullOrWhiteSpace(password) && password.Trim().Length > 64)
            {
                string field = useUiLabels ? App.GetUIString("Password", false) : IniEmailSchedulePropsEnum.Password.Description();
                errors.Add("Property: " + field + ", Value: \"" + password + "\" must be " + 64 + " characters or less.");
            }

            return errors;
        }
        public IList<string> ValidateSendersEmail(CommSettingsDescriptor descriptor)
        {
            return ValidateSendersEmail(descriptor.SendersEmail, true);
        }
        /// <summary>
        /// Both the length limit and the IsValidEmailAddress test run on the trimmed text. Failing
        /// either one gives the same single message.
        /// </summary>
        public IList<string> ValidateSendersEmail(string email, bool useUiLabels = false)
        {
            IList<string> errors = new List<string>();

            if (!string.IsNullOrWhiteSpace(email))
            {
                if (email.Trim().Length > 64 || !email.Trim().IsValidEmailAddress())
                {
                    string field = useUiLabels ? App.GetUIString("SendersEmail", false) : IniEmailSchedulePropsEnum.SendersEmail.Description();
                    errors.Add("Property: " + field + ", Value: \"" + email + "\" must be a valid Email Address and  " + 64 + " characters or less.");
                }
            }

            return errors;
        }
        public IList<string> ValidateSendersName(CommSettingsDescriptor descriptor)
        {
            return ValidateSendersName(descriptor.SendersName, true);
        }
        public IList<string> ValidateSendersName(string sendersName, bool useUiLabels = false)
        {
            IList<string> errors = new List<string>();

            if (!string.IsNullOrWhiteSpace(sendersName) && sendersName.Trim().Length > 64)
            {
                string field = useUiLabels ? App.GetUIString("SendersName", false) : IniEmailSchedulePropsEnum.SendersName.Description();
                errors.Add("Property: " + field + ", Value: \"" + sendersName + "\" must be " + 64 + " characters or less.");
            }

            return errors;
        }
        public IList<string> ValidateRecipientsEmail(CommSettingsDescriptor descriptor)
        {
            return ValidateRecipientsEmail(descriptor.RecipientsEmail, true);
        }
        public IList<string> ValidateRecipientsEmail(string email, bool useUiLabels = false)
        {
            IList<string> errors = new List<string>();

            if (!string.IsNullOrWhiteSpace(email))
            {
                if (email.Trim().Length > 64 || !email.Trim().IsValidEmailAddress())
                {
                    string field = useUiLabels ? App.GetUIString("RecipientsEmail", false) : IniEmailSchedulePropsEnum.RecipientsEmail.Description();
                    errors.Add("Property: " + field + ", Value: \"" + email + "\" must be a valid Email Address and  " + 64 + " characters or less.");
                }
            }

            return errors;
        }
        public IList<string> ValidateRecipientsName(CommSettingsDescriptor descriptor)
        {
            return ValidateRecipientsName(descriptor.RecipientsName, true);
        }
        /// <summary>
        /// Recipient names allow 96 trimmed characters, unlike the 64 used for sender name and user
        /// name.
        /// </summary>
        public IList<string> ValidateRecipientsName(string recipientsName, bool useUiLabels = false)
        {
            IList<string> errors = new List<string>();

            if (!string.IsNullOrWhiteSpace(recipientsName) && recipientsName.Trim().Length > 96)
            {
                string field = useUiLabels ? App.GetUIString("RecipientsName", false) : IniEmailSchedulePropsEnum.RecipientsName.Description();
                errors.Add("Property: " + field + ", Value: \"" + recipientsName + "\" must be " + 96 + " characters or less.");
            }

            return errors;
        }
        public IList<string> ValidateCcEmail1(CommSettingsDescriptor descriptor)
        {
            return ValidateCcEmail1(descriptor.CcEmail, true);
        }
        /// <summary>
        /// Uses the same rule as the sender and recipient addresses; only the label key and the INI
        /// property differ from ValidateCcEmail2.
        /// </summary>
        public IList<string> ValidateCcEmail1(string ccEmail, bool useUiLabels = false)
        {
            IList<string> errors = new List<string>();

            if (!string.IsNullOrWhiteSpace(ccEmail))
            {
                if (ccEmail.Trim().Length > 64 || !ccEmail.Trim().IsValidEmailAddress())
                {
                    string field = useUiLabels ? App.GetUIString("CcEmail", false) : IniEmailSchedulePropsEnum.CcEmail1.Description();
                    errors.Add("Property: " + field + ", Value: \"" + ccEmail + "\" must be a valid Email Address and  " + 64 + " characters or less.");
                }
            }

            return errors;
        }
        public IList<string> ValidateCcEmail2(CommSettingsDescriptor descriptor)
        {
            return ValidateCcEmail2(descriptor.CcEmailSecondary, true);
        }
        public IList<string> ValidateCcEmail2(string ccEmail, bool useUiLabels = false)
        {
            IList<string> errors = new List<string>();

            if (!string.IsNullOrWhiteSpace(ccEmail))
            {
                if (ccEmail.Trim().Length > 64 || !ccEmail.Trim().IsValidEmailAddress())
                {
                    string field = useUiLabels ? App.GetUIString("CcEmailSecondary", false) : IniEmailSchedulePropsEnum.CcEmail2.Description();
                    errors.Add("Property: " + field + ", Value: \"" + ccEmail + "\" must be a valid Email Address and  " + 64 + " characters or less.");
                }
            }

            return errors;
        }
        public IList<string> ValidateSubject(CommSettingsDescriptor descriptor)
        {
            return ValidateSubject(descriptor.SubjectLine, true);
        }
        /// <summary>
        /// Subject lines share the 96-character limit of recipient names.
        /// </summary>
        public IList<string> ValidateSubject(string subject, bool useUiLabels = false)
        {
            IList<string> errors = new List<string>();

            if (!string.IsNullOrWhiteSpace(subject) && subject.Trim().Length > 96)
            {
                string field = useUiLabels ? App.GetUIString("SubjectLine", false) : IniEmailSchedulePropsEnum.Subject.Description();
                errors.Add("Property: " + field + ", Value: \"" + subject + "\" must be " + 96 + " characters or less.");
            }

            return errors;
        }

        /// <summary>
        /// Mirrors the email required check for the logger-initiated group. Time, primary host and
        /// primary port are required once its frequency is not Disabled, while the secondary host
        /// and port stay optional. Missing items are combined into one sentence the same way, for
        /// example "The A and B settings are required."
        /// </summary>
        private IList<string> ValidateLoggerInitiatedRequiredSettings(CommSettingsDescriptor descriptor)
        {
            IList<string> errors = new List<string>();
            IList<string> requiredErrors = new List<string>();
            if (descriptor.LoggerInitiatedFrequency != FrequencyInterval.Disabled)
            {
                if (descriptor.LoggerInitiatedTime == null)
                {
                    requiredErrors.Add(App.GetUIString("TimeProperty", false));
                }
                if (string.IsNullOrEmpty(descriptor.PrimaryHostName))
                {
                    requiredErrors.Add(IniLoggerInitiatedPropsEnum.PrimaryHost.Description());
                }
                if (string.IsNullOrEmpty(descriptor.PrimaryPort))
                {
                    requiredErrors.Add(IniLoggerInitiatedPropsEnum.PrimaryPort.Description());
                }
                if (requiredErrors.Count > 0)
                {
                    string description = string.Join(", ", requiredErrors);
                    if (requiredErrors.Count > 1)
                    {
                        int lastComma = description.LastIndexOf(",", System.StringComparison.Ordinal);
                        description = description.Remove(lastComma, 1).Insert(lastComma, " and");
                    }
                    errors.Add(string.Format("The {0} setting{1} required.", description, requiredErrors.Count == 1 ? " is" : "s are"));
                }
            }
            return errors;
        }
        /// <summary>
        /// Uses the same throw-means-invalid pattern as ValidateEmailFrequencyString, labelled with
        /// the logger-initiated Frequency property.
        /// </summary>
        public IList<string> ValidateLoggerInitiatedFrequencyString(string frequency)
        {
            IList<string> errors = new List<string>();

            try
            {
                frequency.Trim().ConvertToFrequencyInterval();
            }
            catch
            {
                errors.Add("Property: " + IniLoggerInitiatedPropsEnum.Frequency.Description() + ", Value: \"" + frequency + "\" is in the wrong format.");
            }

            return errors;
        }

        public IList<string> ValidatePrimaryHostName(CommSettingsDescriptor descriptor)
        {
            return ValidatePrimaryHostName(descriptor.PrimaryHostName, true);
        }
        /// <summary>
        /// The UI label is built from two UI strings joined by a space, while the INI form uses the
        /// single PrimaryHost description. The value rules match the SMTP server check.
        /// </summary>
        public IList<string> ValidatePrimaryHostName(string server, bool useUiLabels = false)
        {
            IList<string> errors = new List<string>();

            if (!string.IsNullOrWhiteSpace(server))
            {
                if (server.Trim().Length > 64 || (!server.Trim().IsValidIPAddress() && !server.Trim().IsValidURL()))
                {
                    string field = useUiLabels ? App.GetUIString("Primary", false) + " " + App.GetUIString("HostName", false) : IniLoggerInitiatedPropsEnum.PrimaryHost.Description();
                    errors.Add("Property: " + field + ", Value: \"" + server + "\" must be a valid IP Address or URL and  " + 64 + " characters or less.");
                }
            }

            return errors;
        }
        public IList<string> ValidatePrimaryPort(CommSettingsDescriptor descriptor)
        {
            return ValidatePrimaryPort(descriptor.PrimaryPort, true);
        }
        public IList<string> ValidatePrimaryPort(string port, bool useUiLabels = false)
        {
            IList<string> errors = new List<string>();

            if (!string.IsNullOrEmpty(port))
            {
                ushort porttyped;
                // Same parse-to-zero rule as ValidateSmtpPort: any failed parse or a literal 0
                // gives one error.
                ushort.TryParse(port, out porttyped);

                if (porttyped == 0)
                {
                    string field = useUiLabels ? App.GetUIString("Primary", false) + " " + App.GetUIString("Port", false) : IniLoggerInitiatedPropsEnum.PrimaryPort.Description();
                    errors.Add("Property: " + field + ", Value: \"" + port + "\" must be an integer between 1-65535.");
                }
            }
            return errors;
        }
        public IList<string> ValidateSecondaryHostName(CommSettingsDescriptor descriptor)
        {
            return ValidateSecondaryHostName(descriptor.SecondaryHostName, true);
        }
        /// <summary>
        /// The secondary host follows the same rules but is not required by
        /// ValidateLoggerInitiatedRequiredSettings.
        /// </summary>
        public IList<string> ValidateSecondaryHostName(string server, bool useUiLabels = false)
        {
            IList<string> errors = new List<string>();

            if (!string.IsNullOrWhiteSpace(server))
            {
                if (server.Trim().Length > 64 || (!server.Trim().IsValidIPAddress() && !server.Trim().IsValidURL()))
                {
                    string field = useUiLabels ? App.GetUIString("Secondary", false) + " " + App.GetUIString("HostName", false) : IniLoggerInitiatedPropsEnum.SecondaryHost.Description();
                    errors.Add("Property: " + field + ", Value: \"" + server + "\" must be a valid IP Address or URL and  " + 64 + " characters or less.");
                }
            }

            return errors;
        }
        public IList<string> ValidateSecondaryPort(CommSettingsDescriptor descriptor)
        {
            return ValidateSecondaryPort(descriptor.SecondaryPort, true);
        }
        public IList<string> ValidateSecondaryPort(string port, bool useUiLabels = false)
        {
            IList<string> errors = new List<string>();

            if (!string.IsNullOrEmpty(port))
            {
                ushort porttyped;
                ushort.TryParse(port, out porttyped);

                if (porttyped == 0)
                {
                    string field = useUiLabels ? App.GetUIString("Secondary", false) + " " + App.GetUIString("Port", false) : IniLoggerInitiatedPropsEnum.SecondaryPort.Description();
                    errors.Add("Property: " + field + ", Value: \"" + port + "\" must be an integer between 1-65535.");
                }
            }
            return errors;
        }


        /// <summary>
        /// Only Time is required for the listening group; no host or port is involved. The message
        /// text is fixed English rather than built from property labels.
        /// </summary>
        private IList<string> ValidateLoggerListeningRequiredSettings(CommSettingsDescriptor descriptor)
        {
            IList<string> errors = new List<string>();
            if (descriptor.LoggerListeningFrequency != FrequencyInterval.Disabled)
            {
                if (descriptor.LoggerListeningTime == null)
                {
                    errors.Add("The Time setting is required.");
                }
            }
            return errors;
        }

        /// <summary>
        /// Static and internal, so it needs no instance. The comparison is strict: if both values
        /// convert to the same number no message is added, whereas the two-argument overload below
        /// rejects equal values. For example, a frequency of 30 against a duration of 60 adds the
        /// message.
        /// </summary>
        internal static IList<string> ValidateFrequencyAndDurationSettings(CommSettingsDescriptor descriptor)
        {
            IList<string> errors = new List<string>();

            // Both schedules are compared against the one LoggerListeningDuration. Duration.Continuous
            // skips the check because it has no finite length to compare.
            if (descriptor.LoggerListeningDuration != Duration.Continuous && descriptor.LoggerInitiatedFrequency != FrequencyInterval.Disabled)
            {
                int frequencyValue = descriptor.LoggerInitiatedFrequency.ConvertToInt();
                int durationValue = descriptor.LoggerListeningDuration.ConvertToInt();
                if (frequencyValue < durationValue)
                {
                    errors.Add("The Logger Initiated Duration setting must be less than the Frequency setting.");
                }
            }

            // The same comparison is made for the listening schedule, against the same duration.
            if (descriptor.LoggerListeningDuration != Duration.Continuous && descriptor.LoggerListeningFrequency != FrequencyInterval.Disabled)
            {
                int frequencyValue = descriptor.LoggerListeningFrequency.ConvertToInt();
                int durationValue = descriptor.LoggerListeningDuration.ConvertToInt();
                if (frequencyValue < durationValue)
                {
                    errors.Add("The Logger Listening Duration setting must be less than the Frequency setting.");
                }
            }

            return errors;
        }

        /// <summary>
        /// Checks one duration and frequency pair, such as values read from INI text, using &lt;=,
        /// so a duration equal to the frequency is rejected. The message names the Duration
        /// property and gives the enum member name from ToString. Continuous or Disabled skips the
        /// check.
        /// </summary>
        public IList<string> ValidateFrequencyAndDurationSettings(Duration duration, FrequencyInterval frequency)
        {
            IList<string> errors = new List<string>();

            if (duration != Duration.Continuous && frequency != FrequencyInterval.Disabled)
            {
                int frequencyValue = frequency.ConvertToInt();
                int durationValue = duration.ConvertToInt();
                if (frequencyValue <= durationValue)
                {
                    errors.Add("Property: " + IniLoggerListeningPropsEnum.Duration.Description() + ", Value: \"" + duration.ToString() + "\" The Duration setting must be less than the Frequency setting.");
                }
            }

            return errors;
        }

        public IList<string> ValidateLoggerListeningFrequencyString(string frequency)
        {
            IList<string> errors = new List<string>();

            try
            {
                frequency.Trim().ConvertToFrequencyInterval();
            }
            catch
            {
                errors.Add("Property: " + IniLoggerListeningPropsEnum.Frequency.Description() + ", Value: \"" + frequency + "\" is in the wrong format.");
            }

            return errors;
        }

        /// <summary>
        /// Same throw-means-invalid pattern, using ConvertToDuration. A value that passes here can
        /// then be paired with a frequency in the two-argument
        /// ValidateFrequencyAndDurationSettings.
        /// </summary>
        public IList<string> ValidateLoggerListeningDurationString(string duration)
        {
            IList<string> errors = new List<string>();

            try
            {
                duration.Trim().ConvertToDuration();
            }
            catch
            {
                errors.Add("Property: " + IniLoggerListeningPropsEnum.Duration.Description() + ", Value: \"" + duration + "\" is in the wrong format.");
            }

            return errors;
        }

        public IList<string> ValidateSntpServer(CommSettingsDescriptor descriptor)
        {
            return ValidateSntpServer(descriptor.SntpServer, true);
        }

        /// <summary>
        /// Same host rule as the SMTP server: a blank value passes; otherwise the trimmed text must
        /// be at most 64 characters and an IP address or URL.
        /// </summary>
        public IList<string> ValidateSntpServer(string server, bool useUiLabels = false)
        {
            IList<string> errors = new List<string>();

            if (!string.IsNullOrWhiteSpace(server))
            {
                if (server.Trim().Length > 64 || (!server.Trim().IsValidIPAddress() && !server.Trim().IsValidURL()))
                {
                    string field = useUiLabels ? App.GetUIString("TimeServer", false) : IniTimeServicePropsEnum.SntpServer.Description();
                    errors.Add("Property: " + field + ", Value: \"" + server + "\" must be a valid IP Address or URL and " + 64 + " characters or less.");
                }
            }

            return errors;
        }
        /// <summary>
        /// A server is required only when SntpEnabled is true; with SNTP off, an empty server is
        /// accepted.
        /// </summary>
        private IList<string> ValidateTimeServiceRequiredSettings(CommSettingsDescriptor descriptor)
        {
            IList<string> errors = new List<string>();
            if (descriptor.SntpEnabled && string.IsNullOrEmpty(descriptor.SntpServer))
            {
                errors.Add("SNTP is enabled. The Time Server setting is required.");
            }

            return errors;
        }
    }
}
