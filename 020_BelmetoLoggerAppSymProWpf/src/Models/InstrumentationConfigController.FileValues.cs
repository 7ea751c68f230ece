/*
 * Builds a fresh INI-style instrument configuration from the logger, communication, channel and
 * iPack descriptors. It stores the result in InstrumentConfig. Each group of properties is written
 * only when its data was loaded and the matching entry in the section list is checked; an
 * IsChecked of null counts as checked. Channel sections go to SetChannelIniValues and the iPack
 * network section to BuildIPackNetworkSection, and both share the same section list. Any exception
 * is caught and reported through the application error dialog instead of being rethrown, so
 * InstrumentConfig may be left holding a partly filled configuration.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Belmeto.LoggerApp.SymPro.Models.Ini;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Objects;
using Belmeto.LoggerApp.SymPro.Interfaces;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    public partial class InstrumentationConfigController
    {
        /// <summary>
        /// Each loaded flag decides whether its matching descriptor is read at all, so a descriptor
        /// whose flag is false is never touched. The sections sequence must contain an entry for
        /// every localized section name looked up here, or First throws and the error dialog is
        /// shown. The Site entry is looked up even when nothing was loaded.
        /// </summary>
        public void UpdateFileValueFromInstrumentSettings(CommonDescriptor loggerDescriptor, CommSettingsDescriptor commSettingsDesc, ChannelRatesCollection channels, IPackDescriptor iPackDescriptor, SVReportingPeriod? reportingPeriod, WiringPanelTypeExtended? wiringPanelType, bool loggerLoaded, bool commSettingsLoaded, bool channelsLoaded, bool iPackLoaded, IEnumerable<SectionViewModel> sections, ISymPROSite symProSite, bool supportsExtendedAnalog)
        {
            try
            {
                // Assigning a new object replaces the whole previous configuration, so properties
                // from an earlier call never pile up in the sections. The header comment begins
                // with a fixed title line, and every header line ends in CRLF.
                InstrumentConfig = new InstrumentationConfig(supportsExtendedAnalog)
                {
                    FileHeader = { Comments = "; BELMETO Systems SymphoniePRO & iPack Configuration File\r\n" }
                };
                InstrumentConfig.FileHeader.Comments += "; Software Version:     " + SymProAppContext.Instance.SoftwareVersion + "\r\n";
                // The timestamp uses the local clock with no offset, and HH gives 24-hour time, so
                // the header does not record which time zone produced it.
                InstrumentConfig.FileHeader.Comments += "; Generated:     " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\r\n";
                // The format version is the first header property and is taken from the new
                // configuration object itself, not from any descriptor.
                InstrumentConfig.FileHeader.Properties.Add(new IniFileProperty
                {
                    Name = IniLoggerFileHeaderPropsEnum.FormatVersion.Description(),
                    Value = InstrumentConfig.FormatVersion,
                    ValueType = typeof(uint)
                });
                // The sequence is turned into a list once because First is called on it many times
                // below. Re-enumerating a lazy sequence for every lookup would repeat its work
                // each time. A null sequence throws here and ends up in the catch block.
                var sectionList = (sections as IList<SectionViewModel>) ?? sections.ToList();
                // The Site choice is read once and kept because it is needed twice: for the site
                // properties under the logger block and later for the reporting period and wiring
                // panel, which also belong in LoggerSite.
                var siteSelected = sectionList.First(item => item.Name == App.GetUIString("Site")).IsChecked ?? true;
                if (loggerLoaded)
                {
                    var location = loggerDescriptor.Location;
                    var loginInfo = loggerDescriptor.Identification;
                    // Location properties are written only when the logger data was loaded and the
                    // Location entry is checked or has no state.
                    if (sectionList.First(item => item.Name == App.GetUIString("Location")).IsChecked ?? true)
                    {
                        InstrumentConfig.LoggerLocation.Properties.Add(new IniFileProperty { Value = location.Description, Name = IniLoggerLocationPropsEnum.Location.Description(), ValueType = typeof(string) });
                        // Latitude and longitude are passed a count of 7 decimal places before
                        // being stored as text.
                        InstrumentConfig.LoggerLocation.Properties.Add(new IniFileProperty { Value = location.Latitude.PrintWithDecimals(7), Name = IniLoggerLocationPropsEnum.Latitude.Description(), ValueType = typeof(double?) });
                        InstrumentConfig.LoggerLocation.Properties.Add(new IniFileProperty { Value = location.Longitude.PrintWithDecimals(7), Name = IniLoggerLocationPropsEnum.Longitude.Description(), ValueType = typeof(double?) });
                        InstrumentConfig.LoggerLocation.Properties.Add(new IniFileProperty { Value = location.Elevation.ToString(), Name = IniLoggerLocationPropsEnum.Elevation.Description(), ValueType = typeof(double?) });
                        // The offset is formatted with the invariant culture, so the decimal
                        // separator is a period whatever the UI locale is, before it goes through
                        // ConvertToUtcString.
                        InstrumentConfig.LoggerLocation.Properties.Add(new IniFileProperty { Value = location.TimeZoneOffset.ToString(CultureInfo.InvariantCulture).ConvertToUtcString(), Name = IniLoggerLocationPropsEnum.TimeZone.Description(), ValueType = typeof(string) });
                        InstrumentConfig.LoggerLocation.Properties.Add(new IniFileProperty { Value = location.LockLocationInfo.ToString(), Name = IniLoggerLocationPropsEnum.LockLocation.Description(), ValueType = typeof(bool) });
                    }

                    if (siteSelected)
                    {
                        // Only four site properties are added here. ReportingPeriod and
                        // WiringPanelType are appended to the same section further down, and only
                        // when the channel data was also loaded.
                        InstrumentConfig.LoggerSite.Properties.Add(new IniFileProperty { Value = loginInfo.SiteNumber.ToString(), Name = IniLoggerSitePropsEnum.Number.Description(), ValueType = typeof(uint) });
                        InstrumentConfig.LoggerSite.Properties.Add(new IniFileProperty { Value = loginInfo.SiteDescription, Name = IniLoggerSitePropsEnum.Description.Description(), ValueType = typeof(string) });
                        InstrumentConfig.LoggerSite.Properties.Add(new IniFileProperty { Value = loginInfo.ProjectDescription, Name = IniLoggerSitePropsEnum.Project.Description(), ValueType = typeof(string) });
                        InstrumentConfig.LoggerSite.Properties.Add(new IniFileProperty { Value = loginInfo.Units.ToString(), Name = IniLoggerSitePropsEnum.Units.Description(), ValueType = typeof(SvUnits) });
                    }
                }

                if (commSettingsLoaded)
                {
                    if (sectionList.First(item => item.Name == App.GetUIString("EmailSchedule")).IsChecked ?? true)
                    {
                        // Frequency values are stored as the enum's Description text rather than
                        // the enum name or number.
                        InstrumentConfig.EmailSchedule.Properties.Add(new IniFileProperty { Value = commSettingsDesc.EmailFrequency.Description(), Name = IniEmailSchedulePropsEnum.Frequency.Description(), ValueType = typeof(FrequencyInterval) });
                        // hh gives two-digit hours and the escaped colon is a literal separator,
                        // so a time of 7 hours 5 minutes is written as 07:05.
                        InstrumentConfig.EmailSchedule.Properties.Add(new IniFileProperty { Value = commSettingsDesc.EmailTime.ToString("hh\\:mm"), Name = IniEmailSchedulePropsEnum.Time.Description(), ValueType = typeof(string) });
                        InstrumentConfig.EmailSchedule.Properties.Add(new IniFileProperty { Value = commSettingsDesc.SmtpServer, Name = IniEmailSchedulePropsEnum.SmtpServer.Description(), ValueType = typeof(string) });
                        InstrumentConfig.EmailSchedule.Properties.Add(new IniFileProperty { Value = commSettingsDesc.SmtpPort, Name = IniEmailSchedulePropsEnum.SmtpPort.Description(), ValueType = typeof(uint) });
                        InstrumentConfig.EmailSchedule.Properties.Add(new IniFileProperty { Value = commSettingsDesc.UserName, Name = IniEmailSchedulePropsEnum.SmtpUserName.Description(), ValueType = typeof(string) });
                        InstrumentConfig.EmailSchedule.Properties.Add(new IniFileProperty { Value = commSettingsDesc.Password, Name = IniEmailSchedulePropsEnum.Password.Description(), ValueType = typeof(string) });
                        InstrumentConfig.EmailSchedule.Properties.Add(new IniFileProperty { Value = commSettingsDesc.SendersEmail, Name = IniEmailSchedulePropsEnum.SendersEmail.Description(), ValueType = typeof(string) });
                        InstrumentConfig.EmailSchedule.Properties.Add(new IniFileProperty { Value = commSettingsDesc.SendersName, Name = IniEmailSchedulePropsEnum.SendersName.Description(), ValueType = typeof(string) });
                        InstrumentConfig.EmailSchedule.Properties.Add(new IniFileProperty { Value = commSettingsDesc.RecipientsEmail, Name = IniEmailSchedulePropsEnum.RecipientsEmail.Description(), ValueType = typeof(string) });
                        InstrumentConfig.EmailSchedule.Properties.Add(new IniFileProperty { Value = commSettingsDesc.RecipientsName, Name = IniEmailSchedulePropsEnum.RecipientsName.Description(), ValueType = typeof(string) });
                        InstrumentConfig.EmailSchedule.Properties.Add(new IniFileProperty { Value = commSettingsDesc.CcEmail, Name = IniEmailSchedulePropsEnum.CcEmail1.Description(), ValueType = typeof(string) });
                        InstrumentConfig.EmailSchedule.Properties.Add(new IniFileProperty { Value = commSettingsDesc.CcEmailSecondary, Name = IniEmailSchedulePropsEnum.CcEmail2.Description(), ValueType = typeof(string) });
                        InstrumentConfig.EmailSchedule.Properties.Add(new IniFileProperty { Value = commSettingsDesc.SubjectLine, Name = IniEmailSchedulePropsEnum.Subject.Description(), ValueType = typeof(string) });
                    }


                    // The logger-initiated schedule has its own checkbox, separate from the email
                    // schedule, even though both read from the same communication descriptor.
                    if (sectionList.First(item => item.Name == App.GetUIString("LoggerInitiatedSchedule")).IsChecked ?? true)
                    {
                        InstrumentConfig.LoggerInitiatedSchedule.Properties.Add(new IniFileProperty { Value = commSettingsDesc.LoggerInitiatedFrequency.Description(), Name = IniLoggerInitiatedPropsEnum.Frequency.Description(), ValueType = typeof(FrequencyInterval) });
                        InstrumentConfig.LoggerInitiatedSchedule.Properties.Add(new IniFileProperty { Value = commSettingsDesc.LoggerInitiatedTime.ToString("hh\\:mm"), Name = IniLoggerInitiatedPropsEnum.Time.Description(), ValueType = typeof(string) });
                        InstrumentConfig.LoggerInitiatedSchedule.Properties.Add(new IniFileProperty { Value = commSettingsDesc.PrimaryHostName, Name = IniLoggerInitiatedPropsEnum.PrimaryHost.Description(), ValueType = typeof(string) });
                        InstrumentConfig.LoggerInitiatedSchedule.Properties.Add(new IniFileProperty { Value = commSettingsDesc.PrimaryPort, Name = IniLoggerInitiatedPropsEnum.PrimaryPort.Description(), ValueType = typeof(uint) });
                        InstrumentConfig.LoggerInitiatedSchedule.Properties.Add(new IniFileProperty { Value = commSettingsDesc.SecondaryHostName, Name = IniLoggerInitiatedPropsEnum.SecondaryHost.Description(), ValueType = typeof(string) });
                        InstrumentConfig.LoggerInitiatedSchedule.Properties.Add(new IniFileProperty { Value = commSettingsDesc.SecondaryPort, Name = IniLoggerInitiatedPropsEnum.SecondaryPort.Description(), ValueType = typeof(uint) });
                        // The backup flag is written as the text On or Off, with a string value
                        // type, rather than as a boolean.
                        InstrumentConfig.LoggerInitiatedSchedule.Properties.Add(new IniFileProperty { Value = commSettingsDesc.BackupEnabled ? "On" : "Off", Name = IniLoggerInitiatedPropsEnum.Backup.Description(), ValueType = typeof(string) });
                    }

                    // The listening schedule adds a duration alongside frequency and time, and the
                    // duration is also stored as its Description text.
                    if (sectionList.First(item => item.Name == App.GetUIString("LoggerListeningSchedule")).IsChecked ?? true)
                    {
                        InstrumentConfig.LoggerListeningSchedule.Properties.Add(new IniFileProperty { Value = commSettingsDesc.LoggerListeningFrequency.Description(), Name = IniLoggerListeningPropsEnum.Frequency.Description(), ValueType = typeof(FrequencyInterval) });
                        InstrumentConfig.LoggerListeningSchedule.Properties.Add(new IniFileProperty { Value = commSettingsDesc.LoggerListeningTime.ToString("hh\\:mm"), Name = IniLoggerListeningPropsEnum.Time.Description(), ValueType = typeof(string) });
                        // The type is fully qualified because System.Windows, imported above, also
                        // defines a Duration type, and the plain name would be ambiguous.
                        InstrumentConfig.LoggerListeningSchedule.Properties.Add(new IniFileProperty { Value = commSettingsDesc.LoggerListeningDuration.Description(), Name = IniLoggerListeningPropsEnum.Duration.Description(), ValueType = typeof(Belmeto.SymProCommon.Duration) });
                    }

                    // Both the SNTP and GPS switches are written as On or Off next to the server
                    // name, so a reader of the file gets the two time sources separately.
                    if (sectionList.First(item => item.Name == App.GetUIString("TimeService")).IsChecked ?? true)
                    {
                        InstrumentConfig.TimeService.Properties.Add(new IniFileProperty { Value = commSettingsDesc.SntpServer, Name = IniTimeServicePropsEnum.SntpServer.Description(), ValueType = typeof(string) });
                        InstrumentConfig.TimeService.Properties.Add(new IniFileProperty { Value = commSettingsDesc.SntpEnabled ? "On" : "Off", Name = IniTimeServicePropsEnum.UseSntp.Description(), ValueType = typeof(string) });
                        InstrumentConfig.TimeService.Properties.Add(new IniFileProperty { Value = commSettingsDesc.GpsEnabled ? "On" : "Off", Name = IniTimeServicePropsEnum.UseGps.Description(), ValueType = typeof(string) });
                    }
                }

                // Everything below this point inside the block depends on channel data.
                if (channelsLoaded)
                {
                    // Both conditions are required because these two values live in LoggerSite,
                    // which is only filled when the logger was loaded and the Site entry is
                    // checked.
                    if (loggerLoaded && siteSelected)
                    {
                        // Each nullable value is skipped on its own when null. The cast is safe
                        // only because of the null check just before it.
                        if (reportingPeriod != null)
                            InstrumentConfig.LoggerSite.Properties.Add(new IniFileProperty { Value = ((SVReportingPeriod)reportingPeriod).ConvertFromSVReportingPeriod(), Name = IniLoggerSitePropsEnum.ReportingPeriod.Description(), ValueType = typeof(SVReportingPeriod) });
                        if (wiringPanelType != null)
                            InstrumentConfig.LoggerSite.Properties.Add(new IniFileProperty { Value = ((WiringPanelTypeExtended)wiringPanelType).ConvertFromWiringPanelType(), Name = IniLoggerSitePropsEnum.WiringPanelType.Description(), ValueType = typeof(WiringPanelTypeExtended) });
                    }


                    // Channel sections are filled by SetChannelIniValues, which receives the same
                    // materialized section list so it can run its own checkbox lookups.
                    SetChannelIniValues(channels, sectionList);

                }
                // The iPack network section is built whenever it is checked. The Modbus sections
                // are further gated by the device check that follows.
                if (iPackLoaded)
                {

                    // BuildIPackNetworkSection fills the network section from the iPack
                    // descriptor.
                    if (sectionList.First(item => item.Name == App.GetUIString("Network")).IsChecked ?? true)
                        BuildIPackNetworkSection(iPackDescriptor);
                    // only save iPack specific Settings if iPack Specifc options are going to be shown.
                    if (symProSite.ConnectedDevices != null && BaseIPackViewModel.IsModelAccess(symProSite.ConnectedDevices.IPack.Descriptor.Model) || !String.IsNullOrEmpty(symProSite.CommonDescriptor.LastKnownEquipment.iPackSerialWithModel))
                    {
                        // In the condition just above, && binds tighter than ||. Modbus sections
                        // are therefore written when a connected iPack's model passes
                        // IsModelAccess, or when the last known equipment records an iPack serial
                        // with model.
                        if (sectionList.First(item => item.Name == App.GetUIString("Modbus")).IsChecked ?? true)
                        {
                            // EnableModbus is written as On or Off but declared with a bool value
                            // type, unlike the On/Off strings in the time service section.
                            InstrumentConfig.IPackModbus.Properties.Add(new IniFileProperty { Value = iPackDescriptor.EnableModbus ? "On" : "Off", Name = IniIPackModbusPropsEnum.EnableModbus.Description(), ValueType = typeof(bool) });
                            // The slave address and port are assigned to Value directly from the
                            // descriptor, without the string conversion used for the site number.
                            InstrumentConfig.IPackModbus.Properties.Add(new IniFileProperty { Value = iPackDescriptor.ModbusSlaveAddress, Name = IniIPackModbusPropsEnum.ModbusSlaveAddress.Description(), ValueType = typeof(uint) });
                            InstrumentConfig.IPackModbus.Properties.Add(new IniFileProperty { Value = iPackDescriptor.ModbusPort, Name = IniIPackModbusPropsEnum.ModbusPort.Description(), ValueType = typeof(uint) });
                        }

                        // Modbus security has a separate checkbox, so the allowed IP list can be
                        // exported without the basic Modbus settings, and the reverse.
                        if (sectionList.First(item => item.Name == App.GetUIString("ModbusSecurity")).IsChecked ?? true)
                        {
                            InstrumentConfig.IPackModbusSecurity.Properties.Add(new IniFileProperty { Value = iPackDescriptor.EnableModbusSecurity ? "On" : "Off", Name = IniIPackModbusSecurityPropsEnum.EnableModbusSecurity.Description(), ValueType = typeof(bool) });
                            // All ten IP address slots are always written, in fixed order from 1
                            // to 10, even when a slot is empty, so the file layout does not depend
                            // on how many addresses are set.
                            InstrumentConfig.IPackModbusSecurity.Properties.Add(new IniFileProperty { Value = iPackDescriptor.IpAddress1, Name = IniIPackModbusSecurityPropsEnum.IpAddress1.Description(), ValueType = typeof(string) });
                            InstrumentConfig.IPackModbusSecurity.Properties.Add(new IniFileProperty { Value = iPackDescriptor.IpAddress2, Name = IniIPackModbusSecurityPropsEnum.IpAddress2.Description(), ValueType = typeof(string) });
                            InstrumentConfig.IPackModbusSecurity.Properties.Add(new IniFileProperty { Value = iPackDescriptor.IpAddress3, Name = IniIPackModbusSecurityPropsEnum.IpAddress3.Description(), ValueType = typeof(string) });
                            InstrumentConfig.IPackModbusSecurity.Properties.Add(new IniFileProperty { Value = iPackDescriptor.IpAddress4, Name = IniIPackModbusSecurityPropsEnum.IpAddress4.Description(), ValueType = typeof(string) });
                            InstrumentConfig.IPackModbusSecurity.Properties.Add(new IniFileProperty { Value = iPackDescriptor.IpAddress5, Name = IniIPackModbusSecurityPropsEnum.IpAddress5.Description(), ValueType = typeof(string) });
                            InstrumentConfig.IPackModbusSecurity.Properties.Add(new IniFileProperty { Value = iPackDescriptor.IpAddress6, Name = IniIPackModbusSecurityPropsEnum.IpAddress6.Description(), ValueType = typeof(string) });
                            InstrumentConfig.IPackModbusSecurity.Properties.Add(new IniFileProperty { Value = iPackDescriptor.IpAddress7, Name = IniIPackModbusSecurityPropsEnum.IpAddress7.Description(), ValueType = typeof(string) });
                            InstrumentConfig.IPackModbusSecurity.Properties.Add(new IniFileProperty { Value = iPackDescriptor.IpAddress8, Name = IniIPackModbusSecurityPropsEnum.IpAddress8.Description(), ValueType = typeof(string) });
                            InstrumentConfig.IPackModbusSecurity.Properties.Add(new IniFileProperty { Value = iPackDescriptor.IpAddress9, Name = IniIPackModbusSecurityPropsEnum.IpAddress9.Description(), ValueType = typeof(string) });
                            InstrumentConfig.IPackModbusSecurity.Properties.Add(new IniFileProperty { Value = iPackDescriptor.IpAddress10, Name = IniIPackModbusSecurityPropsEnum.IpAddress10.Description(), ValueType = typeof(string) });
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // The message fills the localized template with the exception text. Nothing is
                // rethrown, so the caller returns normally and learns of the failure only from the
                // dialog the user sees.
                SymProAppContext.Instance.ShowError(ex, string.Format(App.GetUIString("ErrorUpdatingFileVals"), ex.Message), App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
            }
        }
    }
}
