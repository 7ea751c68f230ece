/*
 * Imports settings read from INI sections into device and communication view models. The sections
 * covered are IPack network, e-mail schedule and logger-initiated schedule. Each parse step looks
 * up one property by its enum description. If the property is absent, the step does nothing. If it
 * is present, the step validates the value and either writes it to the view model's CurrentValue
 * or adds section-prefixed messages to the caller's shared errList. warningList collects values
 * that are ignored for the device model, and schedule fields left blank while the schedule's
 * frequency is enabled. The two SetAndValidate methods run their steps in a fixed sequence, and
 * every step appends to the same two lists.
 */
using System;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Ini;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device;
using Belmeto.SymProCommon;
using System.Collections.Generic;
using System.Linq;
using Belmeto.LoggerApp.SymPro.Wpf.Properties;
using Belmeto.LoggerApp.SymPro.Wpf.Models;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    public partial class InstrumentationConfigController
    {
        /// <summary>
        /// Imports the DHCP flag, but only for models that BaseIPackViewModel.IsModelAccess
        /// accepts. For any other model, a present value is skipped with a warning naming the
        /// model's UI string. A missing property produces neither an error nor a warning.
        /// </summary>
        internal void ParseIPackNetworkEnableDhcp(IniFileSection iPackNetwork, BaseIPackViewModel iPackVM, List<string> errList, List<string> warningList)
        {
            // GetProperty returning null means the INI section has no such key, and that case
            // falls through both branches below untouched.
            IniFileProperty iPackNetEnableDhcp = iPackNetwork.Properties.GetProperty(IniIPackNetworkPropsEnum.EnableDHCP.Description());

            // The null test comes first so the model check and the warning branch are reached only
            // when the key exists.
            if (iPackNetEnableDhcp != null
                && BaseIPackViewModel.IsModelAccess(iPackVM.IPack.Model))
            {
                var value = iPackNetEnableDhcp.Value;
                var validatorErrorMssgs = IPackValidator.Validator.ValidateEnableDhcp(value);
                if (validatorErrorMssgs.Count > 0)
                {
                    // Each validator message is wrapped with the section name and a not-imported
                    // notice, so one bad value can add several lines to errList. The view model
                    // value stays as it was.
                    errList.AddRange(validatorErrorMssgs.Select(error => "The value in Section: " + IniSectionEnum.IPackNetwork.Description() + ", " + error + " The value has not been imported."));
                }
                else
                {
                    // A validated value becomes a boolean by trimmed, case-insensitive comparison
                    // with "on". For example, " ON " gives true, and any other accepted text such
                    // as "off" gives false.
                    iPackVM.EnableDHCP.CurrentValue = value.Trim().Equals("on", StringComparison.InvariantCultureIgnoreCase);
                }
            }
            else if (iPackNetEnableDhcp != null)
            {
                warningList.Add("Warning: The value in Section: " + IniSectionEnum.IPackNetwork.Description() + ", " + IniIPackNetworkPropsEnum.EnableDHCP.Description() +
                                ", is not used for " + App.GetUIString(iPackVM.IPack.Model.GetResourceKeyID(), false) + " models. The value has not been imported.");
            }
        }

        /// <summary>
        /// Imports the BGAN flag using the same model gate, validation, wrapping and "on"
        /// comparison as the DHCP step, writing to iPackVM.BGAN.
        /// </summary>
        internal void ParseIPackNetworkBgan(IniFileSection iPackNetwork, BaseIPackViewModel iPackVM, List<string> errList, List<string> warningList)
        {
            IniFileProperty iPackNetBgan = iPackNetwork.Properties.GetProperty(IniIPackNetworkPropsEnum.BGAN.Description());

            if (iPackNetBgan != null
                && BaseIPackViewModel.IsModelAccess(iPackVM.IPack.Model))
            {
                var value = iPackNetBgan.Value;
                var validatorErrorMssgs = IPackValidator.Validator.ValidateBgan(value);
                if (validatorErrorMssgs.Count > 0)
                {
                    errList.AddRange(validatorErrorMssgs.Select(error => "The value in Section: " + IniSectionEnum.IPackNetwork.Description() + ", " + error + " The value has not been imported."));
                }
                else
                {
                    iPackVM.BGAN.CurrentValue = value.Trim().Equals("on", StringComparison.InvariantCultureIgnoreCase);
                }
            }
            else if (iPackNetBgan != null)
            {
                warningList.Add("Warning: The value in Section: " + IniSectionEnum.IPackNetwork.Description() + ", " + IniIPackNetworkPropsEnum.BGAN.Description() +
                                ", is not used for " + App.GetUIString(iPackVM.IPack.Model.GetResourceKeyID(), false) + " models. The value has not been imported.");
            }
        }

        /// <summary>
        /// Runs every e-mail schedule step in sequence, and no step stops the others. Several
        /// errors and warnings can come from one section. The enabled check reads the Frequency
        /// text straight from the section rather than from the view model, so warnings do not
        /// depend on whether frequency imported successfully.
        /// </summary>
        private void SetAndValidateEmailSchedule(IniFileSection emailSchedule, BaseCommSettingsViewModel commSettingsVM, List<string> errList, List<string> warningList)
        {
            ParseEmailFrequency(emailSchedule, commSettingsVM, errList, warningList);
            ParseEmailTime(emailSchedule, commSettingsVM, errList, warningList);
            ParseSmtpServer(emailSchedule, commSettingsVM, errList, warningList);
            ParseSmtpPort(emailSchedule, commSettingsVM, errList, warningList);
            ParseSmtpUserName(emailSchedule, commSettingsVM, errList, warningList);
            ParsePassword(emailSchedule, commSettingsVM, errList, warningList);
            ParseSendersEmail(emailSchedule, commSettingsVM, errList, warningList);
            ParseSendersName(emailSchedule, commSettingsVM, errList, warningList);
            ParseRecipientsEmail(emailSchedule, commSettingsVM, errList, warningList);
            ParseRecipientsName(emailSchedule, commSettingsVM, errList, warningList);
            ParseCcEmail1(emailSchedule, commSettingsVM, errList, warningList);
            ParseCcEmail2(emailSchedule, commSettingsVM, errList, warningList);
            ParseSubject(emailSchedule, commSettingsVM, errList, warningList);
        }

        /// <summary>
        /// Re-reads and re-parses the Frequency property on every call; each of the SMTP server,
        /// port, sender and recipient steps calls it independently.
        /// </summary>
        private bool IsEmailScheduleEnabled(IniFileSection emailSchedule)
        {
            var emailFrequency = emailSchedule.Properties.GetProperty(IniEmailSchedulePropsEnum.Frequency.Description());
            FrequencyInterval? emailFrequencyValue = null;

            // A missing Frequency property makes emailFrequency null, and the resulting exception
            // is swallowed here along with conversion failures, leaving the nullable empty.
            try
            {
                emailFrequencyValue = emailFrequency.Value.Trim().ConvertToFrequencyInterval();
            }
            catch
            {
            }

            // The schedule counts as enabled only when the frequency parses and is not Disabled; an
            // unparseable or absent frequency returns false, so "missing value" warnings are
            // suppressed rather than raised twice.
            return emailFrequencyValue.HasValue ? emailFrequencyValue != FrequencyInterval.Disabled : false;
        }

        /// <summary>
        /// Frequency is validated as a string first; only on success is it converted to a
        /// FrequencyInterval, so the conversion here is not expected to throw.
        /// </summary>
        private void ParseEmailFrequency(IniFileSection emailSchedule, BaseCommSettingsViewModel commSettingsVM, List<string> errList, List<string> warningList)
        {
            IniFileProperty emailFrequency = emailSchedule.Properties.GetProperty(IniEmailSchedulePropsEnum.Frequency.Description());

            if (emailFrequency != null)
            {
                var value = emailFrequency.Value;
                var validatorErrorMssgs = CommSettingsValidator.Validator.ValidateEmailFrequencyString(value);
                if (validatorErrorMssgs.Count > 0)
                {
                    errList.AddRange(validatorErrorMssgs.Select(error => "The value in Section: " + IniSectionEnum.EmailSchedule.Description() + ", " + error + " The value has not been imported."));
                }
                else
                {
                    // The text is re-read from the property and trimmed before conversion, while
                    // the validator received it untrimmed.
                    commSettingsVM.EmailFrequencyInstrumentSetting.CurrentValue = emailFrequency.Value.Trim().ConvertToFrequencyInterval();
                }
            }
        }

        /// <summary>
        /// Time has no separate validator; TimeSpan.Parse acts as the check, and any exception it
        /// raises is turned into one error message. The warning list is not used here.
        /// </summary>
        private void ParseEmailTime(IniFileSection emailSchedule, BaseCommSettingsViewModel commSettingsVM, List<string> errList, List<string> warningList)
        {
            IniFileProperty emailTime = emailSchedule.Properties.GetProperty(IniEmailSchedulePropsEnum.Time.Description());

            if (emailTime != null)
            {
                try
                {
                    // A value such as "14:30" parses to 14 hours 30 minutes, while text like
                    // "noon" or a null value throws and is handled by the catch.
                    var time = TimeSpan.Parse(emailTime.Value);
                    // The parsed time is not stored directly; it passes through
                    // commSettingsVM.UtcToLoggerTime first, so the stored value can differ from
                    // the INI text.
                    commSettingsVM.EmailTimeInstrumentSetting.CurrentValue = commSettingsVM.UtcToLoggerTime(time);
                }
                catch
                {
                    // Unlike the validator-based steps, this message is built here and quotes the
                    // raw value in double quotes.
                    errList.Add("The value in Section: " + IniSectionEnum.EmailSchedule.Description() + ", Property: " +
                                IniEmailSchedulePropsEnum.Time.Description() + " Value: \"" + emailTime.Value + "\" must be a time. The value has not been imported.");
                    return;
                }
            }
        }

        /// <summary>
        /// When the schedule is enabled, a blank server name raises a warning. The warning does not
        /// stop validation, so the same value is still validated and stored if the validator
        /// accepts it.
        /// </summary>
        private void ParseSmtpServer(IniFileSection emailSchedule, BaseCommSettingsViewModel commSettingsVM, List<string> errList, List<string> warningList)
        {
            IniFileProperty smtpServer = emailSchedule.Properties.GetProperty(IniEmailSchedulePropsEnum.SmtpServer.Description());

            if (smtpServer != null)
            {
                var value = smtpServer.Value;
                // string.IsNullOrWhiteSpace treats null, "" and "   " alike as missing. The
                // enabled check is evaluated first and re-reads Frequency each time.
                if (IsEmailScheduleEnabled(emailSchedule) && string.IsNullOrWhiteSpace(value))
                {
                    warningList.Add("Warning: The value in Section: " + IniSectionEnum.EmailSchedule.Description() + ", Property: " + IniEmailSchedulePropsEnum.SmtpServer.Description() +
                                    ", is missing.");
                }
                var validatorErrorMssgs = CommSettingsValidator.Validator.ValidateSmtpServer(value);
                if (validatorErrorMssgs.Count > 0)
                {
                    errList.AddRange(validatorErrorMssgs.Select(error => "The value in Section: " + IniSectionEnum.EmailSchedule.Description() + ", " + error + " The value has not been imported."));
                }
                else
                {
                    commSettingsVM.SmtpServerInstrumentSetting.CurrentValue = value;
                }
            }
        }

        /// <summary>
        /// An exactly empty port is stored without validation. Any non-empty text, including
        /// whitespace only, goes through ValidateSmtpPort.
        /// </summary>
        private void ParseSmtpPort(IniFileSection emailSchedule, BaseCommSettingsViewModel commSettingsVM, List<string> errList, List<string> warningList)
        {
            IniFileProperty smtpPort = emailSchedule.Properties.GetProperty(IniEmailSchedulePropsEnum.SmtpPort.Description());

            if (smtpPort != null)
            {
                var value = smtpPort.Value;
                // Compares to string.Empty only, so " " is not treated as missing here and is
                // handed to the validator instead.
                if (value == string.Empty)
                {
                    // Storing the empty string clears any port already held in the view model,
                    // regardless of whether a warning follows.
                    commSettingsVM.SmtpPortInstrumentSetting.CurrentValue = value;
                    // Missing port is only worth a warning when e-mail is actually scheduled; with
                    // a Disabled or absent frequency an empty port is expected.
                    if (IsEmailScheduleEnabled(emailSchedule))
                    {
                        warningList.Add("Warning: The value in Section: " + IniSectionEnum.EmailSchedule.Description() + ", Property: " + IniEmailSchedulePropsEnum.SmtpPort.Description() +
                                        ", is missing.");
                    }
                }
                else
                {
                    // Rejected ports leave the view model's existing value in place.
                    var validatorErrorMssgs = CommSettingsValidator.Validator.ValidateSmtpPort(value);
                    if (validatorErrorMssgs.Count > 0)
                    {
                        errList.AddRange(validatorErrorMssgs.Select(error => "The value in Section: " + IniSectionEnum.EmailSchedule.Description() + ", " + error + " The value has not been imported."));
                    }
                    else
                    {
                        commSettingsVM.SmtpPortInstrumentSetting.CurrentValue = value;
                    }
                }
            }
        }

        /// <summary>
        /// User name has no enabled-schedule warning, so a blank value is left entirely to the
        /// validator's verdict.
        /// </summary>
        private void ParseSmtpUserName(IniFileSection emailSchedule, BaseCommSettingsViewModel commSettingsVM, List<string> errList, List<string> warningList)
        {
            IniFileProperty smtpUserName = emailSchedule.Properties.GetProperty(IniEmailSchedulePropsEnum.SmtpUserName.Description());

            if (smtpUserName != null)
            {
                var value = smtpUserName.Value;
                var validatorErrorMssgs = CommSettingsValidator.Validator.ValidateSmtpUserName(value);
                if (validatorErrorMssgs.Count > 0)
                {
                    errList.AddRange(validatorErrorMssgs.Select(error => "The value in Section: " + IniSectionEnum.EmailSchedule.Description() + ", " + error + " The value has not been imported."));
                }
                else
                {
                    commSettingsVM.UserNameInstrumentSetting.CurrentValue = value;
                }
            }
        }

        /// <summary>
        /// The password text is validated and then stored as-is, without trimming, into
        /// PasswordInstrumentSetting.
        /// </summary>
        private void ParsePassword(IniFileSection emailSchedule, BaseCommSettingsViewModel commSettingsVM, List<string> errList, List<string> warningList)
        {
            IniFileProperty password = emailSchedule.Properties.GetProperty(IniEmailSchedulePropsEnum.Password.Description());

            if (password != null)
            {
                var value = password.Value;
                var validatorErrorMssgs = CommSettingsValidator.Validator.ValidatePassword(value);
                if (validatorErrorMssgs.Count > 0)
                {
                    errList.AddRange(validatorErrorMssgs.Select(error => "The value in Section: " + IniSectionEnum.EmailSchedule.Description() + ", " + error + " The value has not been imported."));
                }
                else
                {
                    commSettingsVM.PasswordInstrumentSetting.CurrentValue = value;
                }
            }
        }

        /// <summary>
        /// The sender address follows the same pattern as the server step: the warning is based on
        /// the schedule state, and it is followed independently by validation and storage.
        /// </summary>
        private void ParseSendersEmail(IniFileSection emailSchedule, BaseCommSettingsViewModel commSettingsVM, List<string> errList, List<string> warningList)
        {
            IniFileProperty sendersEmail = emailSchedule.Properties.GetProperty(IniEmailSchedulePropsEnum.SendersEmail.Description());

            if (sendersEmail != null)
            {
                var value = sendersEmail.Value;
                if (IsEmailScheduleEnabled(emailSchedule) && string.IsNullOrWhiteSpace(value))
                {
                    warningList.Add("Warning: The value in Section: " + IniSectionEnum.EmailSchedule.Description() + ", Property: " + IniEmailSchedulePropsEnum.SendersEmail.Description() +
                                    ", is missing.");
                }
                var validatorErrorMssgs = CommSettingsValidator.Validator.ValidateSendersEmail(value);
                if (validatorErrorMssgs.Count > 0)
                {
                    errList.AddRange(validatorErrorMssgs.Select(error => "The value in Section: " + IniSectionEnum.EmailSchedule.Description() + ", " + error + " The value has not been imported."));
                }
                else
                {
                    commSettingsVM.SendersEmailInstrumentSetting.CurrentValue = value;
                }
            }
        }

        /// <summary>
        /// The sender name has no missing-value warning; only validator messages can stop it being
        /// stored.
        /// </summary>
        private void ParseSendersName(IniFileSection emailSchedule, BaseCommSettingsViewModel commSettingsVM, List<string> errList, List<string> warningList)
        {
            IniFileProperty sendersName = emailSchedule.Properties.GetProperty(IniEmailSchedulePropsEnum.SendersName.Description());

            if (sendersName != null)
            {
                var value = sendersName.Value;
                var validatorErrorMssgs = CommSettingsValidator.Validator.ValidateSendersName(value);
                if (validatorErrorMssgs.Count > 0)
                {
                    errList.AddRange(validatorErrorMssgs.Select(error => "The value in Section: " + IniSectionEnum.EmailSchedule.Description() + ", " + error + " The value has not been imported."));
                }
                else
                {
                    commSettingsVM.SendersNameInstrumentSetting.CurrentValue = value;
                }
            }
        }

        /// <summary>
        /// The recipient address is warned about when blank under an enabled schedule, then
        /// validated and stored like the sender address.
        /// </summary>
        private void ParseRecipientsEmail(IniFileSection emailSchedule, BaseCommSettingsViewModel commSettingsVM, List<string> errList, List<string> warningList)
        {
            IniFileProperty recipientsEmail = emailSchedule.Properties.GetProperty(IniEmailSchedulePropsEnum.RecipientsEmail.Description());

            if (recipientsEmail != null)
            {
                var value = recipientsEmail.Value;
                if (IsEmailScheduleEnabled(emailSchedule) && string.IsNullOrWhiteSpace(value))
                {
                    warningList.Add("Warning: The value in Section: " + IniSectionEnum.EmailSchedule.Description() + ", Property: " + IniEmailSchedulePropsEnum.RecipientsEmail.Description() +
                                    ", is missing.");
                }
                var validatorErrorMssgs = CommSettingsValidator.Validator.ValidateRecipientsEmail(value);
                if (validatorErrorMssgs.Count > 0)
                {
                    errList.AddRange(validatorErrorMssgs.Select(error => "The value in Section: " + IniSectionEnum.EmailSchedule.Description() + ", " + error + " The value has not been imported."));
                }
                else
                {
                    commSettingsVM.RecipientsEmailInstrumentSetting.CurrentValue = value;
                }
            }
        }

        /// <summary>
        /// The recipient name is validated and stored with no schedule-dependent warning.
        /// </summary>
        private void ParseRecipientsName(IniFileSection emailSchedule, BaseCommSettingsViewModel commSettingsVM, List<string> errList, List<string> warningList)
        {
            IniFileProperty recipientsName = emailSchedule.Properties.GetProperty(IniEmailSchedulePropsEnum.RecipientsName.Description());

            if (recipientsName != null)
            {
                var value = recipientsName.Value;
                var validatorErrorMssgs = CommSettingsValidator.Validator.ValidateRecipientsName(value);
                if (validatorErrorMssgs.Count > 0)
                {
                    errList.AddRange(validatorErrorMssgs.Select(error => "The value in Section: " + IniSectionEnum.EmailSchedule.Description() + ", " + error + " The value has not been imported.")); ;
                }
                else
                {
                    commSettingsVM.RecipientsNameInstrumentSetting.CurrentValue = value;
                }
            }
        }

        /// <summary>
        /// The first CC address goes to CcEmailInstrumentSetting, and the second goes to a separate
        /// secondary setting, so the two never overwrite each other.
        /// </summary>
        private void ParseCcEmail1(IniFileSection emailSchedule, BaseCommSettingsViewModel commSettingsVM, List<string> errList, List<string> warningList)
        {
            IniFileProperty ccEmail1 = emailSchedule.Properties.GetProperty(IniEmailSchedulePropsEnum.CcEmail1.Description());

            if (ccEmail1 != null)
            {
                var value = ccEmail1.Value;
                var validatorErrorMssgs = CommSettingsValidator.Validator.ValidateCcEmail1(value);
                if (validatorErrorMssgs.Count > 0)
                {
                    errList.AddRange(validatorErrorMssgs.Select(error => "The value in Section: " + IniSectionEnum.EmailSchedule.Description() + ", " + error + " The value has not been imported.")); ;
                }
                else
                {
                    commSettingsVM.CcEmailInstrumentSetting.CurrentValue = value;
                }
            }
        }

        /// <summary>
        /// The second CC address maps to CcEmailSecondaryInstrumentSetting.
        /// </summary>
        private void ParseCcEmail2(IniFileSection emailSchedule, BaseCommSettingsViewModel commSettingsVM, List<string> errList, List<string> warningList)
        {
            IniFileProperty ccEmail2 = emailSchedule.Properties.GetProperty(IniEmailSchedulePropsEnum.CcEmail2.Description());

            if (ccEmail2 != null)
            {
                var value = ccEmail2.Value;
                var validatorErrorMssgs = CommSettingsValidator.Validator.ValidateCcEmail2(value);
                if (validatorErrorMssgs.Count > 0)
                {
                    errList.AddRange(validatorErrorMssgs.Select(error => "The value in Section: " + IniSectionEnum.EmailSchedule.Description() + ", " + error + " The value has not been imported.")); ;
                }
                else
                {
                    commSettingsVM.CcEmailSecondaryInstrumentSetting.CurrentValue = value;
                }
            }
        }

        /// <summary>
        /// The subject line is validated and, if accepted, stored untrimmed in
        /// SubjectLineInstrumentSetting.
        /// </summary>
        private void ParseSubject(IniFileSection emailSchedule, BaseCommSettingsViewModel commSettingsVM, List<string> errList, List<string> warningList)
        {
            IniFileProperty subjectLine = emailSchedule.Properties.GetProperty(IniEmailSchedulePropsEnum.Subject.Description());

            if (subjectLine != null)
            {
                var value = subjectLine.Value;
                var validatorErrorMssgs = CommSettingsValidator.Validator.ValidateSubject(value);
                if (validatorErrorMssgs.Count > 0)
                {
                    errList.AddRange(validatorErrorMssgs.Select(error => "The value in Section: " + IniSectionEnum.EmailSchedule.Description() + ", " + error + " The value has not been imported."));
                }
                else
                {
                    commSettingsVM.SubjectLineInstrumentSetting.CurrentValue = value;
                }
            }
        }

        /// <summary>
        /// Runs the logger-initiated schedule steps in a fixed sequence, all sharing the same error
        /// and warning lists, with no step able to stop the rest.
        /// </summary>
        private void SetAndValidateLoggerInitiatedSchedule(IniFileSection loggerInitiated, BaseCommSettingsViewModel commSettingsVM, List<string> errList, List<string> warningList)
        {
            ParseLoggerInitiatedFrequency(loggerInitiated, commSettingsVM, errList, warningList);
            ParseLoggerInitiatedTime(loggerInitiated, commSettingsVM, errList, warningList);
            ParsePrimaryHostName(loggerInitiated, commSettingsVM, errList, warningList);
            ParsePrimaryPort(loggerInitiated, commSettingsVM, errList, warningList);
            ParseSecondaryHostName(loggerInitiated, commSettingsVM, errList, warningList);
            ParseSecondaryPort(loggerInitiated, commSettingsVM, errList, warningList);
            ParseBackup(loggerInitiated, commSettingsVM, errList, warningList);
        }

        /// <summary>
        /// Like the e-mail check, this re-reads Frequency from the section on each call, so it
        /// reflects the INI text and not what was imported into the view model.
        /// </summary>
        private bool IsLoggerInitiatedEnabled(IniFileSection loggerInitiated)
        {
            var loggerInitiatedFrequency = loggerInitiated.Properties.GetProperty(IniLoggerInitiatedPropsEnum.Frequency.Description());
            FrequencyInterval? loggerInitiatedFrequencyValue = null;

            try
            {
                // A missing property (null) or unconvertible text throws here, and the empty catch
                // leaves the nullable without a value, so the method returns false.
                loggerInitiatedFrequencyValue = loggerInitiatedFrequency.Value.Trim().ConvertToFrequencyInterval();
            }
            catch
            {
            }

            // Same rule as the e-mail check: enabled only for a parseable frequency other than
            // Disabled.
            return loggerInitiatedFrequencyValue.HasValue ? loggerInitiatedFrequencyValue != FrequencyInterval.Disabled : false;
        }
    }
}
