/*
 * Imports communication settings from parsed INI sections into view models. Each Parse method
 * looks up one property in a section and validates it. It then either writes the value to the
 * matching instrument setting's CurrentValue or appends messages to the caller's errList or
 * warningList, leaving the existing setting in place on rejection. The SetAndValidate methods
 * group the per-property parsers for one section and call them in a fixed order. Because every
 * method shares the same two lists, messages accumulate across properties and sections instead of
 * stopping the import, and an absent property is skipped with no message.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Collections.Generic;

using Belmeto.SymProCommon;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Ini;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device;
using Duration = Belmeto.SymProCommon.Duration;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    public partial class InstrumentationConfigController
    {
        #region Logger Initiated Settings Import

        /// <summary>
        /// Validates the raw frequency text first and converts only the trimmed text once it
        /// passes, so a rejected value leaves the current frequency setting unchanged. Each
        /// validator message becomes its own errList entry, wrapped with the section name and the
        /// "has not been imported" suffix.
        /// </summary>
        private void ParseLoggerInitiatedFrequency(IniFileSection loggerInitiated, BaseCommSettingsViewModel commSettingsVM, List<String> errList, List<String> warningList)
        {
            // A null property means the file does not mention frequency at all; the setting is
            // left as it was and nothing is reported.
            IniFileProperty loggerInitiatedFrequency = loggerInitiated.Properties.GetProperty(IniLoggerInitiatedPropsEnum.Frequency.Description());
            if (loggerInitiatedFrequency != null)
            {
                String frequencyString = loggerInitiatedFrequency.Value;

                IList<String> errors = CommSettingsValidator.Validator.ValidateLoggerInitiatedFrequencyString(frequencyString);
                if (errors.Count > 0)
                {
                    errList.AddRange(errors.Select(error =>
                    {
                        return "The value in Section: " + IniSectionEnum.LoggerInitiatedSchedule.Description() + ", " + error + " The value has not been imported.";
                    }));
                }
                else
                {
                    // Conversion uses the trimmed value while validation saw the untrimmed text,
                    // so surrounding spaces do not reach ConvertToFrequencyInterval.
                    commSettingsVM.LoggerInitiatedFrequencyInstrumentSetting.CurrentValue = loggerInitiatedFrequency.Value.Trim().ConvertToFrequencyInterval();
                }
            }
        }

        /// <summary>
        /// Parses the time with TimeSpan.Parse and passes it through the view model's
        /// UtcToLoggerTime before storing it in the logger-initiated time setting.
        /// </summary>
        private void ParseLoggerInitiatedTime(IniFileSection loggerInitiatedSchedule, BaseCommSettingsViewModel commSettingsVM, List<String> errList, List<String> warningList)
        {
            IniFileProperty loggerInitiatedTimeProperty = loggerInitiatedSchedule.Properties.GetProperty(IniLoggerInitiatedPropsEnum.Time.Description());
            if (loggerInitiatedTimeProperty != null)
            {
                // The catch covers both the parse and the UtcToLoggerTime conversion, so a failure
                // in either produces the same "must be a time" error. For example, "noon" makes
                // TimeSpan.Parse throw a FormatException, the message quotes "noon", and the time
                // setting keeps its previous value.
                try
                {
                    TimeSpan time = TimeSpan.Parse(loggerInitiatedTimeProperty.Value);
                    commSettingsVM.LoggerInitiatedTimeInstrumentSetting.CurrentValue = commSettingsVM.UtcToLoggerTime(time);
                }
                catch
                {
                    errList.Add("The value in Section: " + IniSectionEnum.LoggerInitiatedSchedule.Description() + ", " + "Property: " + IniLoggerInitiatedPropsEnum.Time.Description() + " Value: \"" + loggerInitiatedTimeProperty.Value + "\" must be a time. The value has not been imported.");
                }
            }
        }

        /// <summary>
        /// Handles the primary host. The blank-value warning depends on IsLoggerInitiatedEnabled
        /// for the same section, and it does not stop processing: the value still goes to
        /// ValidatePrimaryHostName afterwards.
        /// </summary>
        private void ParsePrimaryHostName(IniFileSection loggerInitiated, BaseCommSettingsViewModel commSettingsVM, List<String> errList, List<String> warningList)
        {
            IniFileProperty HostName1Property = loggerInitiated.Properties.GetProperty(IniLoggerInitiatedPropsEnum.PrimaryHost.Description());
            if (HostName1Property != null)
            {
                String HostName1Value = HostName1Property.Value;

                if (this.IsLoggerInitiatedEnabled(loggerInitiated))
                {
                    // Blank here includes whitespace-only text. It is only a warning, so a blank
                    // host that the validator accepts is still stored below.
                    if (String.IsNullOrWhiteSpace(HostName1Value))
                    {
                        warningList.Add("Warning: The value in Section: " + IniSectionEnum.LoggerInitiatedSchedule.Description() + ", " + "Property: " + IniLoggerInitiatedPropsEnum.PrimaryHost.Description() + ", is missing.");
                    }
                }

                IList<String> errors = CommSettingsValidator.Validator.ValidatePrimaryHostName(HostName1Value, false);
                if (errors.Count > 0)
                {
                    errList.AddRange(errors.Select(error =>
                    {
                        return "The value in Section: " + IniSectionEnum.LoggerInitiatedSchedule.Description() + ", " + error + " The value has not been imported.";
                    }));
                    // Returning skips the assignment, so a host with any validator error never
                    // reaches the view model.
                    return;
                }

                commSettingsVM.HostName1InstrumentSetting.CurrentValue = HostName1Value;
            }
        }

        /// <summary>
        /// Handles the primary port. An empty value is a special case that clears the setting
        /// before validation is reached, while any other text must pass ValidatePrimaryPort to be
        /// stored.
        /// </summary>
        private void ParsePrimaryPort(IniFileSection loggerInitiated, BaseCommSettingsViewModel commSettingsVM, List<String> errList, List<String> warningList)
        {
            IniFileProperty port1Property = loggerInitiated.Properties.GetProperty(IniLoggerInitiatedPropsEnum.PrimaryPort.Description());
            if (port1Property != null)
            {
                String port1Value = port1Property.Value;

                // Only an exactly empty string takes this branch; a value of spaces is not equal
                // to String.Empty and goes to the validator instead.
                if (port1Value == String.Empty)
                {
                    // The empty value is stored without validation, clearing any port already
                    // shown.
                    commSettingsVM.Port1InstrumentSetting.CurrentValue = String.Empty;

                    // The warning depends on logger-initiated being enabled, but the port is
                    // cleared either way.
                    if (this.IsLoggerInitiatedEnabled(loggerInitiated))
                    {
                        warningList.Add("Warning: The value in Section: " + IniSectionEnum.LoggerInitiatedSchedule.Description() + ", " + "Property: " + IniLoggerInitiatedPropsEnum.PrimaryPort.Description() + ", is missing.");
                    }
                    return;
                }

                IList<String> errors = CommSettingsValidator.Validator.ValidatePrimaryPort(port1Value, false);
                if (errors.Count > 0)
                {
                    errList.AddRange(errors.Select(error =>
                    {
                        return "The value in Section: " + IniSectionEnum.LoggerInitiatedSchedule.Description() + ", " + error + " The value has not been imported.";
                    }));
                    return;
                }

                commSettingsVM.Port1InstrumentSetting.CurrentValue = port1Value;
            }
        }

        /// <summary>
        /// Handles the secondary host. Unlike the primary host, a blank value produces no
        /// missing-value warning here; only validator errors block storing.
        /// </summary>
        private void ParseSecondaryHostName(IniFileSection loggerInitiated, BaseCommSettingsViewModel commSettingsVM, List<String> errList, List<String> warningList)
        {
            IniFileProperty HostName2Property = loggerInitiated.Properties.GetProperty(IniLoggerInitiatedPropsEnum.SecondaryHost.Description());
            if (HostName2Property != null)
            {
                String HostName2Value = HostName2Property.Value;

                IList<String> errors = CommSettingsValidator.Validator.ValidateSecondaryHostName(HostName2Value, false);
                if (errors.Count > 0)
                {
                    errList.AddRange(errors.Select(error =>
                    {
                        return "The value in Section: " + IniSectionEnum.LoggerInitiatedSchedule.Description() + ", " + error + " The value has not been imported.";
                    }));
                    return;
                }

                commSettingsVM.HostName2InstrumentSetting.CurrentValue = HostName2Value;
            }
        }

        private void ParseSecondaryPort(IniFileSection loggerInitiated, BaseCommSettingsViewModel commSettingsVM, List<String> errList, List<String> warningList)
        {
            IniFileProperty port2Property = loggerInitiated.Properties.GetProperty(IniLoggerInitiatedPropsEnum.SecondaryPort.Description());
            if (port2Property != null)
            {
                String port2Value = port2Property.Value;

                // An exactly empty secondary port clears the setting silently, with no enabled
                // check and no warning, unlike the primary port.
                if (port2Value == String.Empty)
                {
                    commSettingsVM.Port2InstrumentSetting.CurrentValue = String.Empty;
                    return;
                }

                // Non-empty text must pass ValidateSecondaryPort; on any error the setting keeps
                // its previous value.
                IList<String> errors = CommSettingsValidator.Validator.ValidateSecondaryPort(port2Value, false);
                if (errors.Count > 0)
                {
                    errList.AddRange(errors.Select(error =>
                    {
                        return "The value in Section: " + IniSectionEnum.LoggerInitiatedSchedule.Description() + ", " + error + " The value has not been imported.";
                    }));
                    return;
                }

                commSettingsVM.Port2InstrumentSetting.CurrentValue = port2Value;
            }
        }

        /// <summary>
        /// Maps an On/Off text to the backup flag, accepting three outcomes: on, off or empty, and
        /// anything else.
        /// </summary>
        private void ParseBackup(IniFileSection loggerInitiated, BaseCommSettingsViewModel commSettingsVM, List<String> errList, List<String> warningList)
        {
            IniFileProperty enableBackupProperty = loggerInitiated.Properties.GetProperty(IniLoggerInitiatedPropsEnum.Backup.Description());
            if (enableBackupProperty != null)
            {
                // Normalises the text before comparing; because of ToLowerInvariant, "ON", "On"
                // and "on" all match the same branch.
                String enableBackup = enableBackupProperty.Value.StripAllWhiteSpace().ToLowerInvariant();

                if (enableBackup == "on")
                {
                    commSettingsVM.EnableBackupInstrumentSetting.CurrentValue = true;
                }
                else if ((enableBackup == "off") || String.IsNullOrEmpty(enableBackup))
                {
                    commSettingsVM.EnableBackupInstrumentSetting.CurrentValue = false;
                }
                else
                {
                    // Any other text, such as "yes", is rejected; the message quotes the raw
                    // property value rather than the normalised one, and the flag is left
                    // unchanged.
                    errList.Add("The value in Section: " + IniSectionEnum.LoggerInitiatedSchedule.Description() + ", " + "Property: " + IniLoggerInitiatedPropsEnum.Backup.Description() + " Value: \"" + enableBackupProperty.Value + "\" must be \"On\" or \"Off\". The value has not been imported.");
                }
            }
        }
        #endregion

        #region Logger Listening Settings Import

        /// <summary>
        /// Parses the logger listening frequency and duration settings and sets the values on the view
        /// </summary>
        /// <param name="loggerListening">The IniFileSection for the schedule</param>
        /// <param name="commSettingsVM">The view model for the view</param>
        private void SetAndValidateLoggerListeningSchedule(IniFileSection loggerListening, BaseCommSettingsViewModel commSettingsVM, List<String> errList, List<String> warningList)
        {
            // Frequency and duration are handled together because their cross-check needs both
            // values; the listening time is independent and parsed afterwards.
            this.ValidateFrequencyAndDuration(loggerListening, commSettingsVM, errList, warningList);
            this.ParseLoggerListeningTime(loggerListening, commSettingsVM, errList, warningList);
        }

        /// <summary>
        /// Keeps the parsed frequency and duration in local nullables and writes them to the view
        /// model only at the end. This lets a failed cross-check discard the duration before it is
        /// ever stored.
        /// </summary>
        private void ValidateFrequencyAndDuration(IniFileSection loggerListening, BaseCommSettingsViewModel commSettingsVM, List<String> errList, List<String> warningList)
        {
            FrequencyInterval? loggerListeningFrequency = null;
            Duration? loggerListeningDuration = null;

            //Parse frequency and add error if value is invalid
            IniFileProperty frequencyProperty = loggerListening.Properties.GetProperty(IniLoggerListeningPropsEnum.Frequency.Description());
            if (frequencyProperty != null)
            {
                String frequencyString = frequencyProperty.Value;

                IList<String> errors = CommSettingsValidator.Validator.ValidateLoggerListeningFrequencyString(frequencyString);
                if (errors.Count > 0)
                {
                    errList.AddRange(errors.Select(error =>
                    {
                        return "The value in Section: " + IniSectionEnum.LoggerListeningSchedule.Description() + ", " + error + " The value has not been imported.";
                    }));
                }
                else
                {
                    // Stays null when the property is absent or invalid, which later skips both
                    // the cross-check and the assignment.
                    loggerListeningFrequency = frequencyProperty.Value.Trim().ConvertToFrequencyInterval();
                }

            }

            //Parse duration and add error if value is invalid
            IniFileProperty durationProperty = loggerListening.Properties.GetProperty(IniLoggerListeningPropsEnum.Duration.Description());
            if (durationProperty != null)
            {
                String durationString = durationProperty.Value;

                IList<String> errors = CommSettingsValidator.Validator.ValidateLoggerListeningDurationString(durationString);
                if (errors.Count > 0)
                {
                    errList.AddRange(errors.Select(error =>
                    {
                        return "The value in Section: " + IniSectionEnum.LoggerListeningSchedule.Description() + ", " + error + " The value has not been imported.";
                    }));
                }
                else
                {
                    // Same pattern as the frequency: the trimmed text is converted only after the
                    // untrimmed text passes validation.
                    loggerListeningDuration = durationProperty.Value.Trim().ConvertToDuration();
                }
            }

            //Validate conditional frequency and duration settings
            if (loggerListeningFrequency != null && loggerListeningDuration != null)
            {
                // Runs only when both values parsed in this import. If either is absent or
                // invalid, the other is stored without being checked against the view model's
                // existing counterpart.
                IList<String> errors = CommSettingsValidator.Validator.ValidateFrequencyAndDurationSettings(loggerListeningDuration.Value, loggerListeningFrequency.Value);
                if (errors.Count > 0)
                {
                    errList.AddRange(errors.Select(error =>
                    {
                        return "The value in Section: " + IniSectionEnum.LoggerListeningSchedule.Description() + ", " + error + " The value has not been imported.";
                    }));
                    // Only the duration is dropped on a failed cross-check; the frequency still
                    // gets written below. For example, with both values individually valid but
                    // incompatible, the frequency setting is updated and the duration setting
                    // keeps its old value.
                    loggerListeningDuration = null;
                }
            }

            // Each value is assigned independently, so a file with only a valid frequency updates
            // just the frequency setting.
            if (loggerListeningFrequency != null)
            {
                commSettingsVM.LoggerListeningFrequencyInstrumentSetting.CurrentValue = loggerListeningFrequency;
            }

            if (loggerListeningDuration != null)
            {
                commSettingsVM.LoggerListeningDurationInstrumentSetting.CurrentValue = loggerListeningDuration;
            }
        }

        /// <summary>
        /// Parses the logger listening time properties
        /// </summary>
        /// <param name="loggerListeningSchedule">The LoggerListeningSchedule of the IniFileSection</param>
        /// <param name="commSettingsVM">The view model.</param>
        private void ParseLoggerListeningTime(IniFileSection loggerListeningSchedule, BaseCommSettingsViewModel commSettingsVM, List<String> errList, List<String> warningList)
        {
            // Mirrors the logger-initiated time parsing. The text goes through TimeSpan.Parse and
            // UtcToLoggerTime, and any exception in either step records a "must be a time" error
            // for the listening schedule section.
            IniFileProperty loggerListeningTimeProperty = loggerListeningSchedule.Properties.GetProperty(IniLoggerListeningPropsEnum.Time.Description());
            if (loggerListeningTimeProperty != null)
            {
                try
                {
                    TimeSpan time = TimeSpan.Parse(loggerListeningTimeProperty.Value);
                    commSettingsVM.LoggerListeningTimeInstrumentSetting.CurrentValue = commSettingsVM.UtcToLoggerTime(time);
                }
                catch
                {
                    // The error quotes the raw property value; the listening time setting keeps
                    // its previous value.
                    errList.Add("The value in Section: " + IniSectionEnum.LoggerListeningSchedule.Description() + ", " + "Property: " + IniLoggerListeningPropsEnum.Time.Description() + " Value: \"" + loggerListeningTimeProperty.Value + "\" must be a time. The value has not been imported.");
                }
            }
        }
        #endregion

        #region Time Service Import

        /// <summary>
        /// Runs UseSntp, then SntpServer, then UseGps. The server's missing-value warning reads the
        /// UseSntp text from the section itself, so it does not depend on what ParseUseSntp stored.
        /// </summary>
        private void SetAndValidateTimeService(IniFileSection timeService, BaseCommSettingsViewModel commSettingsVM, List<String> errList, List<String> warningList)
        {
            this.ParseUseSntp(timeService, commSettingsVM, errList, warningList);
            this.ParseSntpServer(timeService, commSettingsVM, errList, warningList);
            this.ParseUseGps(timeService, commSettingsVM, errList, warningList);
        }

        /// <summary>
        /// Determines whether [is SNTP time service enabled] [the specified time service].
        /// </summary>
        /// <param name="timeService">The time service.</param>
        /// <returns>
        ///   <c>true</c> if [is SNTP time service enabled] [the specified time service]; otherwise, <c>false</c>.
        /// </returns>
        private Boolean IsSntpTimeServiceEnabled(IniFileSection timeService)
        {
            // Reads the UseSntp text directly from the INI section rather than from the view
            // model. An absent property counts as disabled, and only a normalised "on" counts as
            // enabled, so an invalid value such as "yes" suppresses the server warning.
            var useSntpProperty = timeService.Properties.GetProperty(IniTimeServicePropsEnum.UseSntp.Description());
            return (useSntpProperty != null && useSntpProperty.Value.StripAllWhiteSpace().ToLowerInvariant() == "on");
        }

        /// <summary>
        /// Handles the SNTP server. It follows the same pattern as the primary host: a conditional
        /// blank warning, then validation that decides whether the value is stored.
        /// </summary>
        private void ParseSntpServer(IniFileSection timeService, BaseCommSettingsViewModel commSettingsVM, List<String> errList, List<String> warningList)
        {
            IniFileProperty sntpServerProperty = timeService.Properties.GetProperty(IniTimeServicePropsEnum.SntpServer.Description());
            if (sntpServerProperty != null)
            {
                String sntpServer = sntpServerProperty.Value;

                if (IsSntpTimeServiceEnabled(timeService))
                {
                    // Warns about a blank server only when SNTP is switched on in the file;
                    // processing continues to the validator either way.
                    if (String.IsNullOrWhiteSpace(sntpServer))
                    {
                        warningList.Add("Warning: The value in Section: " + IniSectionEnum.TimeService.Description() + ", " + "Property: " + IniTimeServicePropsEnum.SntpServer.Description() + ", is missing.");
                    }
                }

                IList<String> errors = CommSettingsValidator.Validator.ValidateSntpServer(sntpServer, false);
                if (errors.Count > 0)
                {
                    errList.AddRange(errors.Select(error =>
                    {
                        return "The value in Section: " + IniSectionEnum.TimeService.Description() + ", " + error + " The value has not been imported.";
                    }));
                    // Any validator error keeps the previous server value in the view model.
                    return;
                }

                commSettingsVM.SntpServerInstrumentSetting.CurrentValue = sntpServer;
            }
        }

        /// <summary>
        /// Maps the UseSntp text to the enable flag: "on" enables, "off" or empty disables, and
        /// other text records an error.
        /// </summary>
        private void ParseUseSntp(IniFileSection timeService, BaseCommSettingsViewModel commSettingsVM, List<String> errList, List<String> warningList)
        {
            IniFileProperty useSntpProperty = timeService.Properties.GetProperty(IniTimeServicePropsEnum.UseSntp.Description());
            if (useSntpProperty != null)
            {
                // Normalised with the same steps as IsSntpTimeServiceEnabled, so both methods
                // agree on which texts mean on.
                String useSntp = useSntpProperty.Value.StripAllWhiteSpace().ToLowerInvariant();

                if (useSntp == "on")
                {
                    commSettingsVM.EnableSntpInstrumentSetting.CurrentValue = true;
                }
                else if ((useSntp == "off") || String.IsNullOrEmpty(useSntp))
                {
                    commSettingsVM.EnableSntpInstrumentSetting.CurrentValue = false;
                }
                else
                {
                    // Rejected text leaves the flag unchanged and is quoted as written in the
                    // file.
                    errList.Add("The value in Section: " + IniSectionEnum.TimeService.Description() + ", " + "Property: " + IniTimeServicePropsEnum.UseSntp.Description() + " Value: \"" + useSntpProperty.Value + "\" must be \"On\" or \"Off\". The value has not been imported.");
                }
            }
        }

        /// <summary>
        /// Maps the UseGps text to the GPS enable flag with the same On/Off rules as UseSntp and
        /// Backup; an empty value means off.
        /// </summary>
        private void ParseUseGps(IniFileSection timeService, BaseCommSettingsViewModel commSettingsVM, List<String> errList, List<String> warningList)
        {
            IniFileProperty useGpsProperty = timeService.Properties.GetProperty(IniTimeServicePropsEnum.UseGps.Description());
            if (useGpsProperty != null)
            {
                String useGps = useGpsProperty.Value.StripAllWhiteSpace().ToLowerInvariant();

                if (useGps == "on")
                {
                    commSettingsVM.EnableGpsInstrumentSetting.CurrentValue = true;
                }
                else if ((useGps == "off") || String.IsNullOrEmpty(useGps))
                {
                    commSettingsVM.EnableGpsInstrumentSetting.CurrentValue = false;
                }
                else
                {
                    // The error names the UseGps property and keeps the GPS flag's current value.
                    errList.Add("The value in Section: " + IniSectionEnum.TimeService.Description() + ", " + "Property: " + IniTimeServicePropsEnum.UseGps.Description() + " Value: \"" + useGpsProperty.Value + "\" must be \"On\" or \"Off\". The value has not been imported.");
                }
            }
        }
        #endregion

        #region iPack Modbus Settings Import

        /// <summary>
        /// Sets and validates the iPack Modbus settings
        /// </summary>
        /// <param name="iPackModbus">The iPack Modbus Ini section</param>
        /// <param name="iPackVM">The iPack view model</param>
        /// <param name="errList">The error list</param>
        /// <param name="warningList">The warning list</param>
        private void SetAndValidateModbus(IniFileSection iPackModbus, BaseIPackViewModel iPackVM, List<String> errList, List<String> warningList)
        {
            // The model check gates the whole section. When IsModelAccess rejects the model, none
            // of the Modbus properties are read, and a single warning naming the model's UI string
            // is added.
            if (!BaseIPackViewModel.IsModelAccess(iPackVM.IPack.Model))
            {
                warningList.Add("Warning: The values in Section: " + IniSectionEnum.IPackModbus.Description() + ", are not used for " + App.GetUIString(iPackVM.IPack.Model.GetResourceKeyID(), false) + " models. The section has not been imported.");
            }
            else
            {
                // All three parsers write into the same iPackVM.Modbus view model, in the order
                // enable, slave address, port.
                this.ParseEnableModbus(iPackModbus, iPackVM.Modbus, errList, warningList);
                this.ParseModbusSlaveAddress(iPackModbus, iPackVM.Modbus, errList, warningList);
                this.ParseModbusPort(iPackModbus, iPackVM.Modbus, errList, warningList);
            }
        }

        /// <summary>
        /// Sets and validates the iPack modbus security settings
        /// </summary>
        /// <param name="iPackModbusSecurity">The iPack modbus security.</param>
        /// <param name="iPackVM">The iPack view model.</param>
        /// <param name="errList">The error list.</param>
        /// <param name="warningList">The warning list.</param>
        private void SetAndValidateModbusSecurity(IniFileSection iPackModbusSecurity, BaseIPackViewModel iPackVM, List<String> errList, List<String> warningList)
        {
            // The same model gate as the Modbus section applies. Rejected models get one warning,
            // and none of the security properties are read.
            if (!BaseIPackViewModel.IsModelAccess(iPackVM.IPack.Model))
            {
                warningList.Add("Warning: The values in Section: " + IniSectionEnum.IPackModbusSecurity.Description() + ", are not used for " + App.GetUIString(iPackVM.IPack.Model.GetResourceKeyID(), false) + " models. The section has not been imported.");
            }
            else
            {
                // For each of the ten address slots, ParseIpAddress runs first as the ternary's
                // condition and fills the shared _NewParseIpAddressValue field through its out
                // parameter. When the call returns String.Empty, the slot is reassigned its own
                // current value; otherwise it takes the value just written to the field.
                BaseModbusViewModel modbusVM = iPackVM.Modbus;

                // EnableModbus
                this.ParseEnableModbusSecurity(iPackModbusSecurity, modbusVM, errList, warningList);

                // IPAddress 1 - 10
                modbusVM.Address1.CurrentValue = (ParseIpAddress(iPackModbusSecurity, modbusVM, IniIPackModbusSecurityPropsEnum.IpAddress1, out _NewParseIpAddressValue, errList, warningList) == String.Empty) ? modbusVM.Address1.CurrentValue : _NewParseIpAddressValue;
                // The field is overwritten by every call, so each slot's line must read it
                // immediately after its own ParseIpAddress call; reordering these lines would not
                // mix values, but splitting a condition from its assignment would.
                modbusVM.Address2.CurrentValue = (ParseIpAddress(iPackModbusSecurity, modbusVM, IniIPackModbusSecurityPropsEnum.IpAddress2, out _NewParseIpAddressValue, errList, warningList) == String.Empty) ? modbusVM.Address2.CurrentValue : _NewParseIpAddressValue;
                modbusVM.Address3.CurrentValue = (ParseIpAddress(iPackModbusSecurity, modbusVM, IniIPackModbusSecurityPropsEnum.IpAddress3, out _NewParseIpAddressValue, errList, warningList) == String.Empty) ? modbusVM.Address3.CurrentValue : _NewParseIpAddressValue;
                modbusVM.Address4.CurrentValue = (ParseIpAddress(iPackModbusSecurity, modbusVM, IniIPackModbusSecurityPropsEnum.IpAddress4, out _NewParseIpAddressValue, errList, warningList) == String.Empty) ? modbusVM.Address4.CurrentValue : _NewParseIpAddressValue;
                modbusVM.Address5.CurrentValue = (ParseIpAddress(iPackModbusSecurity, modbusVM, IniIPackModbusSecurityPropsEnum.IpAddress5, out _NewParseIpAddressValue, errList, warningList) == String.Empty) ? modbusVM.Address5.CurrentValue : _NewParseIpAddressValue;
                modbusVM.Address6.CurrentValue = (ParseIpAddress(iPackModbusSecurity, modbusVM, IniIPackModbusSecurityPropsEnum.IpAddress6, out _NewParseIpAddressValue, errList, warningList) == String.Empty) ? modbusVM.Address6.CurrentValue : _NewParseIpAddressValue;
                modbusVM.Address7.CurrentValue = (ParseIpAddress(iPackModbusSecurity, modbusVM, IniIPackModbusSecurityPropsEnum.IpAddress7, out _NewParseIpAddressValue, errList, warningList) == String.Empty) ? modbusVM.Address7.CurrentValue : _NewParseIpAddressValue;
                modbusVM.Address8.CurrentValue = (ParseIpAddress(iPackModbusSecurity, modbusVM, IniIPackModbusSecurityPropsEnum.IpAddress8, out _NewParseIpAddressValue, errList, warningList) == String.Empty) ? modbusVM.Address8.CurrentValue : _NewParseIpAddressValue;
                modbusVM.Address9.CurrentValue = (ParseIpAddress(iPackModbusSecurity, modbusVM, IniIPackModbusSecurityPropsEnum.IpAddress9, out _NewParseIpAddressValue, errList, warningList) == String.Empty) ? modbusVM.Address9.CurrentValue : _NewParseIpAddressValue;
                // The last slot follows the same rule, so after this line the field holds whatever
                // the tenth call wrote.
                modbusVM.Address10.CurrentValue = (ParseIpAddress(iPackModbusSecurity, modbusVM, IniIPackModbusSecurityPropsEnum.IpAddress10, out _NewParseIpAddressValue, errList, warningList) == String.Empty) ? modbusVM.Address10.CurrentValue : _NewParseIpAddressValue;
            }
        }
        #endregion
    }
}
