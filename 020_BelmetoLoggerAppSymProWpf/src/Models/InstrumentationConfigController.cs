/*
 * Imports an instrument settings file into the device, sensor, communication and iPack view
 * models. ReadSettingsFile loads the file into InstrumentConfig and hands off to
 * LoadInstrumentSettingsFromFileValues, which walks the file's sections in a fixed order and
 * pushes each accepted value into its view model. A bad value does not stop the import: each
 * parser adds text to error and warning lists that are passed down to it. When every section has
 * been processed, those messages are logged and thrown together as one IniException report.
 * Parsing runs under the invariant culture, and the thread's own culture is put back afterwards.
 */
using static Belmeto.LoggerApp.SymPro.BusinessLayer;
using Belmeto.LoggerApp.SymPro.Data;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Ini;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Interfaces;
using MessageLogger = Belmeto.LoggerApp.Diagnostics.MessageLogger;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    public partial class InstrumentationConfigController
    {
        /// <summary>
        /// Writes the import report to the action log, one entry for the header and one for each
        /// error or warning.
        /// </summary>
        private readonly IMessageLogger _Messagelogger = new MessageLogger();

        internal const double DefaultSlopeVaneWithNoOffset = 144;

        private string _NewParseIpAddressValue;

        public InstrumentationConfigController()
        {
            // Starts with a config built by the boolean constructor, so InstrumentConfig is not
            // null before any file has been read.
            InstrumentConfig = new InstrumentationConfig(true);
        }

        /// <summary>
        /// LoadInstrumentSettingsFromFileValues reads only from this property, so a caller that
        /// invokes it directly must assign a config first. ReadSettingsFile replaces it on every
        /// import.
        /// </summary>
        internal InstrumentationConfig InstrumentConfig
        {
            get;
            set;
        }

        /// <summary>
        /// Reads the settings file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="deviceVM">The device viewModel.</param>
        /// <param name="sensorVM">The sensor viewModel.</param>
        /// <param name="iPackVM">The iPack viewModel.</param>
        /// <param name="commSettingsVM">The commSettings viewModel.</param>
        public void ReadSettingsFile(string filePath, BaseDeviceViewModel deviceVM, BaseSensorConfigViewModel sensorVM, BaseIPackViewModel iPackVM, BaseCommSettingsViewModel commSettingsVM)
        {
            // The flag is cleared in the finally block, so IsLgrImport is reset even when the load
            // throws its import report.
            Context.IsLgrImport = true;
            try
            {
                // The previous config is discarded before loading begins, so sections missing from
                // the new file are not read from an earlier import.
                InstrumentConfig = new InstrumentationConfig(filePath, SymProAppContext.Instance.SoftwareVersion);
                // When any error or warning was collected, this throws the IniException report,
                // which reaches the caller after the finally block has cleared the flag.
                LoadInstrumentSettingsFromFileValues(deviceVM, sensorVM, iPackVM, commSettingsVM);
            }
            finally
            {
                Context.IsLgrImport = false;
            }
        }

        /// <summary>
        /// Checks a file on its own, without touching InstrumentConfig. It returns false with the
        /// first channel numbered 27 to 51 whose device id is not in knownDeviceIds. Any exception
        /// during the scan ends it, and the method then returns true with unknownDeviceId left at
        /// 0.
        /// </summary>
        public static bool AllSerialChannelHaveKnownDeviceIds(string filePath, List<ushort> knownDeviceIds, out ushort unknownDeviceId)
        {
            unknownDeviceId = 0;
            try
            {
                var config = new InstrumentationConfig(filePath, SymProAppContext.Instance.SoftwareVersion);

                foreach (var channel in config.Channels)
                {
                    // The first seven characters of the section name are dropped and the rest is
                    // parsed as the channel number. For example, a seven-character prefix followed
                    // by "30" gives 30, which falls inside the checked range. A name that does not
                    // fit this shape throws and lands in the catch below.
                    var channelNumber = int.Parse(channel.Name.Remove(0, 7));
                    if (channelNumber >= 27 && channelNumber <= 51)
                    {
                        var deviceId = ParseSerialChannelDeviceId(channel);
                        // List.Contains does a linear search, so the cost grows with the number of
                        // known ids times the number of channels in the range.
                        if (!knownDeviceIds.Contains(deviceId))
                        {
                            unknownDeviceId = deviceId;
                            return false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }
            return true;
        }

        /// <summary>
        /// Loads the instrument settings from file values.
        /// </summary>
        /// <param name="deviceVM">The device viewModel.</param>
        /// <param name="sensorVM">The sensor viewModel.</param>
        /// <param name="iPackVM">The IPack viewModel.</param>
        /// <param name="commSettingsVM">The commSettings viewModel.</param>
        /// <exception cref="IniException">Import Complete. See the following errors/messages below.</exception>
        public void LoadInstrumentSettingsFromFileValues(
            BaseDeviceViewModel deviceVM,
            BaseSensorConfigViewModel sensorVM,
            BaseIPackViewModel iPackVM,
            BaseCommSettingsViewModel commSettingsVM)
        {
            // Keeps the caller's culture so the finally block can restore it. In the meantime
            // double.Parse and decimal.Parse read '.' as the decimal separator, whatever the
            // user's locale.
            CultureInfo currentCultureInfo = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // Both lists are shared by every parser below. Warnings arrive already prefixed with
            // "Warning: ", while errors get their "Error: " prefix only at the end.
            var errList = new List<string>();
            var warningList = new List<string>();
            try
            {
                //Site and Location data Validation
                if (deviceVM != null && deviceVM.SymPROSite != null)
                {
                    // A section is applied only when it exists and holds at least one property. A
                    // property missing from the file leaves its view model value untouched.
                    if (InstrumentConfig.LoggerSite != null && InstrumentConfig.LoggerSite.Properties != null && InstrumentConfig.LoggerSite.Properties.Count > 0)
                    {
                        SetAndValidateLoggerSite(InstrumentConfig.LoggerSite, deviceVM, errList, warningList);
                    }
                    
                    if (InstrumentConfig.LoggerLocation != null && InstrumentConfig.LoggerLocation.Properties != null && InstrumentConfig.LoggerLocation.Properties.Count > 0)
                    {
                        SetAndValidateLoggerLocation(InstrumentConfig.LoggerLocation, deviceVM, errList, warningList);
                    }
                    
                    // Reporting interval is the "global setting" for Min, Hour, Ten Min & Day.
                    // The reporting interval must be set before the individual channel reporting intervals are set.
                    // Min, Hour, Ten Min & Day settings are handled when we call SetAndValidateChannel() in the foreach loop below.
                    if (InstrumentConfig.LoggerSite != null)
                    {
                        // Unlike the site block above, these two calls run whenever the site
                        // section exists, even if it has no properties.
                        ParseChannelReportingPeriod(InstrumentConfig, sensorVM, errList, warningList);
                        ParseChannelWiringPanelType(InstrumentConfig, sensorVM, errList, warningList);
                    }

                    if (InstrumentConfig.Channels != null)
                    {
                        foreach (IniFileSection channel in InstrumentConfig.Channels)
                        {
                            SetAndValidateChannel(channel, sensorVM, errList, warningList);
                        }
                    }

                    // The offset is read back from the view model, which ParseLoggerTimeZone may
                    // have just set. The location section therefore has to be processed before
                    // this point. If no time zone is available, the offset is 0.
                    double timeZoneOffset = 0;
                    if (deviceVM.SiteTimeZoneInstrumentSetting != null && deviceVM.SiteTimeZoneInstrumentSetting.CurrentValue != null)
                    {
                        timeZoneOffset = double.Parse(deviceVM.SiteTimeZoneInstrumentSetting.CurrentValue.ToString());
                    }
                    // The double is turned into invariant text and then parsed as a decimal. For
                    // example, -5.5 becomes "-5.5" and then -5.5m, which is what the comm settings
                    // expect.
                    decimal dTimeZoneOffset = decimal.Parse(timeZoneOffset.ToString(CultureInfo.InvariantCulture));
                    commSettingsVM.UpdateTimeZoneOffset(dTimeZoneOffset);
                    #region CommViewModel Loading and Validation
                    // Comm Settings Validation
                    if (InstrumentConfig.EmailSchedule != null && InstrumentConfig.EmailSchedule.Properties != null && InstrumentConfig.EmailSchedule.Properties.Count > 0)
                    {
                        SetAndValidateEmailSchedule(InstrumentConfig.EmailSchedule, commSettingsVM, errList, warningList);
                    }

                    if (InstrumentConfig.LoggerInitiatedSchedule != null && InstrumentConfig.LoggerInitiatedSchedule.Properties != null && InstrumentConfig.LoggerInitiatedSchedule.Properties.Count > 0)
                    {
                        SetAndValidateLoggerInitiatedSchedule(InstrumentConfig.LoggerInitiatedSchedule, commSettingsVM, errList, warningList);
                    }

                    if (InstrumentConfig.LoggerListeningSchedule != null && InstrumentConfig.LoggerListeningSchedule.Properties != null && InstrumentConfig.LoggerListeningSchedule.Properties.Count > 0)
                    {
                        SetAndValidateLoggerListeningSchedule(InstrumentConfig.LoggerListeningSchedule, commSettingsVM, errList, warningList);
                    }

                    if (InstrumentConfig.TimeService != null && InstrumentConfig.TimeService.Properties != null && InstrumentConfig.TimeService.Properties.Count > 0)
                    {
                        SetAndValidateTimeService(InstrumentConfig.TimeService, commSettingsVM, errList, warningList);
                    }
                    #endregion
                }

                #region IPackViewModel Loading and Validation
                // The iPack sections are loaded only when the site is connected or the device is
                // in offline mode, and only when the site reports an iPack.
                if (deviceVM.SymPROSite.IsConnected || deviceVM.IsOfflineMode)
                {
                    //IPack Validation
                    if (iPackVM != null && iPackVM.SymPROSite != null && iPackVM.SymPROSite.HasIPack())
                    {
                        if (InstrumentConfig.IPackNetwork != null && InstrumentConfig.IPackNetwork.Properties != null && InstrumentConfig.IPackNetwork.Properties.Count > 0)
                        {
                            SetAndValidateIPackNetwork(InstrumentConfig.IPackNetwork, iPackVM, errList, warningList);
                        }


                        if (InstrumentConfig.IPackModbus != null && InstrumentConfig.IPackModbus.Properties != null && InstrumentConfig.IPackModbus.Properties.Count > 0)
                        {
                            SetAndValidateModbus(InstrumentConfig.IPackModbus, iPackVM, errList, warningList);
                        }
                        if (InstrumentConfig.IPackModbusSecurity != null && InstrumentConfig.IPackModbusSecurity.Properties != null && InstrumentConfig.IPackModbusSecurity.Properties.Count > 0)
                        {
                            SetAndValidateModbusSecurity(InstrumentConfig.IPackModbusSecurity, iPackVM, errList, warningList);
                        }


                        // When Loading .lgr File Manually: Disable Diagnostic Check-In and SNTP Server if Modbus is enabled and not in Offline mode
                        if (!deviceVM.IsOfflineMode && iPackVM.Modbus.EnableModbus.CurrentValue != null && (bool)iPackVM.Modbus.EnableModbus.CurrentValue)
                        {
                            SymProAppContext.Instance.DisableDiagnosticCheckInAndSntpServer(false);
                        }
                    }
                }
                #endregion
                
            }
            catch (Exception ex)
            {
                // An unexpected exception is shown in an error dialog instead of being rethrown.
                // Values already applied stay in the view models, and the messages collected so
                // far are still reported below.
                SymProAppContext.Instance.ShowError(ex, string.Format(App.GetUIString("ErrorLoadingInstrumentSettings"), ex.Message),
                    App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
            }
            finally
            {
                // Restores the caller's culture before the report is built, so the timestamps
                // below use the user's format.
                Thread.CurrentThread.CurrentCulture = currentCultureInfo;
            }

            // Only errors get the prefix here; warnings already carry theirs from the parsers.
            for (int i = 0; i < errList.Count; i++)
            {
                errList[i] = "Error: " + errList[i];
            }

            // Warnings are appended after all errors, so the report lists every error first.
            errList.AddRange(warningList);
            if (errList.Count > 0)
            {
                // The exception is thrown even when there are only warnings. Callers must treat it
                // as a completion report: the accepted values have already been written to the
                // view models.
                var ex = new IniException()
                {
                    ErrorMessage = "Import Complete. See the following errors/messages below. \r\n"
                };

                var errorDetails = string.Empty;
                _Messagelogger.LogActionMessage("Import Completed with the following errors/warnings:");
                foreach (var error in errList)
                {
                    // Every entry gets the same kind of local timestamp and ends with CR LF, which
                    // builds a multi-line details text.
                    errorDetails = errorDetails + DateTime.Now.ToString(CultureInfo.CurrentCulture) + "   " + error + "\r\n";

                    _Messagelogger.LogActionMessage(error);
                }
                ex.ErrorDetails = errorDetails;
                throw ex;

            }
        }

        /// <summary>
        /// Each parser handles one property on its own, so a rejected value does not stop the
        /// others. The time zone set here is what the import later passes to the comm settings.
        /// </summary>
        private void SetAndValidateLoggerLocation(IniFileSection loggerLocation, BaseDeviceViewModel deviceVM, List<string> errList, List<string> warningList)
        {
            ParseLoggerDescription(loggerLocation, deviceVM, errList, warningList);
            ParseLoggerElevation(loggerLocation, deviceVM, errList, warningList);
            ParseLoggerLatitude(loggerLocation, deviceVM, errList, warningList);
            ParseLoggerLongitude(loggerLocation, deviceVM, errList, warningList);
            ParseLoggerTimeZone(loggerLocation, deviceVM, errList, warningList);
            ParseLoggerLockedInfo(loggerLocation, deviceVM, errList, warningList);
        }

        private void ParseLoggerDescription(IniFileSection loggerLocation, BaseDeviceViewModel deviceVM, List<string> errList, List<string> warningList)
        {
            IniFileProperty desc = loggerLocation.Properties.GetProperty(IniLoggerLocationPropsEnum.Location.Description());
            if (desc != null)
            {
                string value = desc.Value;
                // TrimLocation may shorten the value through ref. Its warnings are recorded, but
                // the trimmed value is still applied.
                IList<string> warningMessages = SiteDescriptorsValidator.Validator.TrimLocation(ref value);
                if (warningMessages.Count > 0)
                {
                    warningList.AddRange(warningMessages.Select(warning => @"Warning: The value in Section: " + IniSectionEnum.LoggerLocation.Description() + @", " + warning));
                }
                deviceVM.SiteLocationInstrumentSetting.CurrentValue = value;
            }
        }

        private void ParseLoggerLockedInfo(IniFileSection loggerLocation, BaseDeviceViewModel deviceVM, List<string> errList, List<string> warningList)
        {
            IniFileProperty LockedLocationInfo = loggerLocation.Properties.GetProperty(IniLoggerLocationPropsEnum.LockLocation.Description());
            if (LockedLocationInfo != null)
            {
                string value = LockedLocationInfo.Value;
                // Unlike the description fields, any validator message here skips the assignment
                // altogether, so bool.Parse only ever sees a value that passed validation.
                IList<string> warningMessages = SiteDescriptorsValidator.Validator.ValidateLocationLocked(ref value);
                if (warningMessages.Count > 0)
                {
                    warningList.AddRange(warningMessages.Select(warning => @"Warning: The value in Section: " + IniSectionEnum.LoggerLocation.Description() + @", " + warning));

                    return;
                }

                deviceVM.SiteLockLocationInfo.CurrentValue = bool.Parse(value);
            }
        }

        private void ParseLoggerElevation(IniFileSection loggerLocation, BaseDeviceViewModel deviceVM, List<string> errList, List<string> warningList)
        {
            IniFileProperty elevation = loggerLocation.Properties.GetProperty(IniLoggerLocationPropsEnum.Elevation.Description());
            if (elevation != null)
            {
                // An empty elevation quietly resets the setting to 0 without any message.
                if (string.IsNullOrEmpty(elevation.Value))
                {
                    deviceVM.SiteAltInMetersInstrumentSetting.CurrentValue = 0;
                    return;
                }
                try
                {
                    double numberElevation = double.Parse(elevation.Value);
                    IList<string> errMessages = new List<string>();
                    // The range is inclusive. "9000.4" passes, gets the rounding warning and
                    // becomes 9000, while "9000.6" is rejected because the check runs before
                    // rounding.
                    if (numberElevation < -1300 || numberElevation > 9000)
                    {
                        errMessages.Add("Property: " + IniLoggerLocationPropsEnum.Elevation.Description() + ", Value: \"" + numberElevation + "\" must be equal to, or within the range -1300 to 9000.");
                    }
                    if (errMessages.Count > 0)
                    {
                        errList.AddRange(errMessages.Select(error => @"The value in Section: " + IniSectionEnum.LoggerLocation.Description() + @", " + error + " The value has not been imported."));
                    }
                    else
                    {
                        if (elevation.Value.Trim().FindDecimalPlaces() > 0)
                        {
                            warningList.Add(@"Warning: The value in Section: " + IniSectionEnum.LoggerLocation.Description() + @", Property: " + IniLoggerLocationPropsEnum.Elevation.Description() + ", Value: \"" + elevation.Value + @""" will be rounded to " + 0 + " decimal places.");
                        }
                        // Math.Round with no midpoint mode rounds halves to even, so 12.5 becomes
                        // 12 and 13.5 becomes 14.
                        deviceVM.SiteAltInMetersInstrumentSetting.CurrentValue = Math.Round(numberElevation, 0);
                    }
                }
                catch
                {
                    // Text that does not parse as a number ends up here. Decimal values are
                    // accepted above even though this message asks for an integer.
                    errList.Add(@"The value in Section: " + IniSectionEnum.LoggerLocation.Description() + @", Property: " + IniLoggerLocationPropsEnum.Elevation.Description() + " Value: \"" + elevation.Value + "\" must be an integer. The value has not been imported.");
                }
            }
        }

        private void ParseLoggerLatitude(IniFileSection loggerLocation, BaseDeviceViewModel deviceVM, List<string> errList, List<string> warningList)
        {
            IniFileProperty latitude = loggerLocation.Properties.GetProperty(IniLoggerLocationPropsEnum.Latitude.Description());
            if (latitude != null)
            {
                // As with elevation, an empty latitude resets the setting to 0.0 with no warning.
                if (string.IsNullOrEmpty(latitude.Value))
                {
                    deviceVM.SiteDegLatInstrumentSetting.CurrentValue = 0.0;
                    return;
                }
                try
                {
                    double numberLatitude = double.Parse(latitude.Value);
                    IList<string> errMessages = new List<string>();
                    if (numberLatitude < -90 || numberLatitude > 90)
                    {
                        errMessages.Add("Property: " + IniLoggerLocationPropsEnum.Latitude.Description() + ", Value: \"" + numberLatitude + "\" must be equal to, or within the range -90 to 90.");
                    }
                    if (errMessages.Count > 0)
                    {
                        errList.AddRange(errMessages.Select(error => @"The value in Section: " + IniSectionEnum.LoggerLocation.Description() + @", " + error + " The value has not been imported."));
                    }
                    else
                    {
                        // More than seven decimal places triggers a warning and rounding. For
                        // example, "45.123456789" is stored as 45.1234568.
                        if (latitude.Value.Trim().FindDecimalPlaces() > 7)
                        {
                            warningList.Add(@"Warning: The value in Section: " + IniSectionEnum.LoggerLocation.Description() + @", Property: " + IniLoggerLocationPropsEnum.Latitude.Description() + ", Value: \"" + latitude.Value + @""" will be rounded to " + 7 + " decimal places.");
                        }
                        deviceVM.SiteDegLatInstrumentSetting.CurrentValue = Math.Round(numberLatitude, 7);
                    }
                }
                catch
                {
                    errList.Add(@"The value in Section: " + IniSectionEnum.LoggerLocation.Description() + @", Property: " + IniLoggerLocationPropsEnum.Latitude.Description() + " Value: \"" + latitude.Value + "\" must be a double. The value has not been imported.");
                }
            }
        }

        private void ParseLoggerLongitude(IniFileSection loggerLocation, BaseDeviceViewModel deviceVM, List<string> errList, List<string> warningList)
        {
            IniFileProperty longitude = loggerLocation.Properties.GetProperty(IniLoggerLocationPropsEnum.Longitude.Description());
            if (longitude != null)
            {
                // An empty longitude resets the setting to 0.0 with no warning, the same as
                // latitude.
                if (string.IsNullOrEmpty(longitude.Value))
                {
                    deviceVM.SiteDegLonInstrumentSetting.CurrentValue = 0.0;
                    return;
                }
                try
                {
                    double numberLongitude = double.Parse(longitude.Value);
                    IList<string> errMessages = new List<string>();
                    // Inclusive range -180 to 180, checked before rounding. A value outside it is
                    // reported as an error and not imported.
                    if (numberLongitude < -180 || numberLongitude > 180)
                    {
                        errMessages.Add("Property: " + IniLoggerLocationPropsEnum.Longitude.Description() + ", Value: \"" + numberLongitude + "\" must be equal to, or within the range -180 to 180.");
                    }
                    if (errMessages.Count > 0)
                    {
                        errList.AddRange(errMessages.Select(error => @"The value in Section: " + IniSectionEnum.LoggerLocation.Description() + @", " + error + " The value has not been imported."));
                    }
                    else
                    {
                        // Seven decimal places are kept, the same as latitude. "-120.00000005"
                        // warns and is stored as -120.0000001, because the value halfway is
                        // rounded to even at the eighth place.
                        if (longitude.Value.Trim().FindDecimalPlaces() > 7)
                        {
                            warningList.Add(@"Warning: The value in Section: " + IniSectionEnum.LoggerLocation.Description() + @", Property: " + IniLoggerLocationPropsEnum.Longitude.Description() + ", Value: \"" + longitude.Value + @""" will be rounded to " + 7 + " decimal places.");
                        }
                        deviceVM.SiteDegLonInstrumentSetting.CurrentValue = Math.Round(numberLongitude, 7);
                    }
                }
                catch
                {
                    errList.Add(@"The value in Section: " + IniSectionEnum.LoggerLocation.Description() + @", Property: " + IniLoggerLocationPropsEnum.Longitude.Description() + " Value: \"" + longitude.Value + "\" is in the wrong format. The value has not been imported.");
                }
            }
        }

        private void ParseLoggerTimeZone(IniFileSection loggerLocation, BaseDeviceViewModel deviceVM, List<string> errList, List<string> warningList)
        {
            IniFileProperty tzprop = loggerLocation.Properties.GetProperty(IniLoggerLocationPropsEnum.TimeZone.Description());
            if (tzprop != null)
            {
                try
                {
                    // The file value has to equal a display name exactly; the == comparison is
                    // case sensitive. Only the matching zone's offset is stored, not its name. An
                    // empty value finds no match and is reported as an error.
                    var tzdetail = new TimeZones().FirstOrDefault(z => z.DisplayName == tzprop.Value);
                    if (tzdetail != null)
                    {
                        deviceVM.SiteTimeZoneInstrumentSetting.CurrentValue = tzdetail.Offset;
                    }
                    else
                    {
                        errList.Add(@"The value in Section: " + IniSectionEnum.LoggerLocation.Description() + @", Property: " + IniLoggerLocationPropsEnum.TimeZone.Description() + " Value: \"" + tzprop.Value + "\" must be a valid timezone. The value has not been imported.");
                    }
                }
                catch
                {
                    errList.Add(@"The value in Section: " + IniSectionEnum.LoggerLocation.Description() + @", Property: " + IniLoggerLocationPropsEnum.TimeZone.Description() + " Value: \"" + tzprop.Value + "\" is in the wrong format. The value has not been imported.");
                }
            }
        }

        /// <summary>
        /// Same pattern as the location section: each site property is parsed on its own and adds
        /// to the shared lists.
        /// </summary>
        private void SetAndValidateLoggerSite(IniFileSection loggerSite, BaseDeviceViewModel deviceVM, List<string> errList, List<string> warningList)
        {
            ParseLoggerSiteNumber(loggerSite, deviceVM, errList, warningList);
            ParseLoggerSiteDescription(loggerSite, deviceVM, errList, warningList);
            ParseLoggerSiteProjDesc(loggerSite, deviceVM, errList, warningList);
            ParseLoggerSiteUnits(loggerSite, deviceVM, errList, warningList);
        }

        private void ParseLoggerSiteNumber(IniFileSection loggerSite, BaseDeviceViewModel deviceVM, List<string> errList, List<string> warningList)
        {
            IniFileProperty siteNumber = loggerSite.Properties.GetProperty(IniLoggerSitePropsEnum.Number.Description());
            if (siteNumber != null)
            {
                // An empty site number resets the setting to 0 without a message.
                if (string.IsNullOrEmpty(siteNumber.Value))
                {
                    deviceVM.SiteNumberInstrumentSetting.CurrentValue = 0;
                    return;
                }
                try
                {
                    // Surrounding spaces are trimmed first. A negative number, a fraction or
                    // non-numeric text throws and is reported by the catch below as not a positive
                    // integer.
                    var numberSiteNumber = uint.Parse(siteNumber.Value.Trim());

                    // Any message from the validator rejects the whole value, and the view model
                    // keeps its previous number.
                    IList<string> errMessages = SiteDescriptorsValidator.Validator.ValidateSiteNumber(numberSiteNumber);
                    if (errMessages.Count > 0)
                    {
                        errList.AddRange(errMessages.Select(error => @"The value in Section: " + IniSectionEnum.LoggerSite.Description() + @", " + error + " The value has not been imported."));
                    }
                    else
                    {
                        deviceVM.SiteNumberInstrumentSetting.CurrentValue = numberSiteNumber;
                    }
                }
                catch
                {
                    errList.Add(@"The value in Section: " + IniSectionEnum.LoggerSite.Description() + ", Property: " + IniLoggerSitePropsEnum.Number.Description() + " Value: \"" + siteNumber.Value + "\" must be a positive integer. The value has not been imported.");
                }
            }
        }

        private void ParseLoggerSiteDescription(IniFileSection loggerSite, BaseDeviceViewModel deviceVM, List<string> errList, List<string> warningList)
        {
            IniFileProperty siteDescriptor = loggerSite.Properties.GetProperty(IniLoggerSitePropsEnum.Description.Description());
            if (siteDescriptor != null)
            {
                string value = siteDescriptor.Value;
                // TrimSiteDescription can shorten the value through ref. Any warning it returns is
                // recorded, but the value is still applied.
                IList<string> warningMessages = SiteDescriptorsValidator.Validator.TrimSiteDescription(ref value);
                if (warningMessages.Count > 0)
                {
                    warningList.AddRange(warningMessages.Select(warning => @"Warning: The value in Section: " + IniSectionEnum.LoggerSite.Description() + @", " + warning));
                }
                deviceVM.SiteDescriptionInstrumentSetting.CurrentValue = value;
            }
        }

        private void ParseLoggerSiteProjDesc(IniFileSection loggerSite, BaseDeviceViewModel deviceVM, List<string> errList, List<string> warningList)
        {
            IniFileProperty desc = loggerSite.Properties.GetProperty(IniLoggerSitePropsEnum.Project.Description());
            if (desc != null)
            {
                string value = desc.Value;
                // Same as the description: the project text is trimmed by the validator, any
                // warnings are kept, and the result is always assigned.
                IList<string> warningMessages = SiteDescriptorsValidator.Validator.TrimSiteProject(ref value);
                if (warningMessages.Count > 0)
                {
                    warningList.AddRange(warningMessages.Select(warning => @"Warning: The value in Section: " + IniSectionEnum.LoggerSite.Description() + @", " + warning));
                }
                deviceVM.SiteProjectInstrumentSetting.CurrentValue = value;
            }
        }
    }
}
