using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Belmeto.LoggerApp.SymPro.Data;
using Belmeto.LoggerApp.SymPro.Models.Ini;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.SymProCommon;
using Xunit;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Tests.MainProgram
{
    /// <summary>
    /// The instrument configuration file (.ini) of the configuration job: 020's
    /// InstrumentationConfigController fills an InstrumentationConfig from the view models and saves
    /// it; loading reads the file back into an InstrumentationConfig and its Parse methods look each
    /// value up by key. Filling and parsing go through view models whose settings carry WPF
    /// validation rules, so here the file is filled with the keys and value texts the controller
    /// writes (.7, .8, .9), saved and read by InstrumentationConfig, and looked up and converted as
    /// the controller's loader does (.cs, .2-.6, .SB2).
    /// </summary>
    public class InstrumentConfigurationTests
    {
        private static void Add(IniFileSection section, Enum key, string value)
        {
            section.Properties.Add(new IniFileProperty { Name = key.Description(), Value = value });
        }

        [Fact]
        public void An_instrument_configuration_the_program_saves_reads_back_under_the_keys_and_values_its_loader_looks_for()
        {
            // Key the writer uses (.7, .8, .9), key the loader looks up (.cs, .2-.6, .SB2), section:
            // both name 012's own member, whose description is the key in the file.
            var keys = new (Enum Written, Enum Read, Func<InstrumentationConfig, IniFileSection> Section)[]
            {
                (IniLoggerSitePropsEnum.Number, IniLoggerSitePropsEnum.Number, c => c.LoggerSite),
                (IniLoggerSitePropsEnum.Description, IniLoggerSitePropsEnum.Description, c => c.LoggerSite),
                (IniLoggerSitePropsEnum.Project, IniLoggerSitePropsEnum.Project, c => c.LoggerSite),
                (IniLoggerSitePropsEnum.Units, IniLoggerSitePropsEnum.Units, c => c.LoggerSite),
                (IniLoggerSitePropsEnum.WiringPanelType, IniLoggerSitePropsEnum.WiringPanelType, c => c.LoggerSite),
                (IniLoggerLocationPropsEnum.Location, IniLoggerLocationPropsEnum.Location, c => c.LoggerLocation),
                (IniLoggerLocationPropsEnum.Latitude, IniLoggerLocationPropsEnum.Latitude, c => c.LoggerLocation),
                (IniLoggerLocationPropsEnum.Elevation, IniLoggerLocationPropsEnum.Elevation, c => c.LoggerLocation),
                (IniEmailSchedulePropsEnum.Frequency, IniEmailSchedulePropsEnum.Frequency, c => c.EmailSchedule),
                (IniEmailSchedulePropsEnum.SmtpUserName, IniEmailSchedulePropsEnum.SmtpUserName, c => c.EmailSchedule),
                (IniEmailSchedulePropsEnum.CcEmail1, IniEmailSchedulePropsEnum.CcEmail1, c => c.EmailSchedule),
                (IniEmailSchedulePropsEnum.CcEmail2, IniEmailSchedulePropsEnum.CcEmail2, c => c.EmailSchedule),
                (IniLoggerInitiatedPropsEnum.Frequency, IniLoggerInitiatedPropsEnum.Frequency, c => c.LoggerInitiatedSchedule),
                (IniLoggerInitiatedPropsEnum.Time, IniLoggerInitiatedPropsEnum.Time, c => c.LoggerInitiatedSchedule),
                (IniLoggerInitiatedPropsEnum.PrimaryHost, IniLoggerInitiatedPropsEnum.PrimaryHost, c => c.LoggerInitiatedSchedule),
                (IniLoggerInitiatedPropsEnum.SecondaryPort, IniLoggerInitiatedPropsEnum.SecondaryPort, c => c.LoggerInitiatedSchedule),
                (IniLoggerInitiatedPropsEnum.Backup, IniLoggerInitiatedPropsEnum.Backup, c => c.LoggerInitiatedSchedule),
                (IniTimeServicePropsEnum.SntpServer, IniTimeServicePropsEnum.SntpServer, c => c.TimeService),
                (IniTimeServicePropsEnum.UseSntp, IniTimeServicePropsEnum.UseSntp, c => c.TimeService),
                (IniTimeServicePropsEnum.UseGps, IniTimeServicePropsEnum.UseGps, c => c.TimeService),
                (IniIPackNetworkPropsEnum.iPackModel, IniIPackNetworkPropsEnum.iPackModel, c => c.IPackNetwork),
                (IniIPackNetworkPropsEnum.GsmApn, IniIPackNetworkPropsEnum.GsmApn, c => c.IPackNetwork),
                (IniIPackNetworkPropsEnum.Pin, IniIPackNetworkPropsEnum.Pin, c => c.IPackNetwork),
                (IniIPackNetworkPropsEnum.IPAddress, IniIPackNetworkPropsEnum.IPAddress, c => c.IPackNetwork),
                (IniIPackNetworkPropsEnum.PrimaryDNS, IniIPackNetworkPropsEnum.PrimaryDNS, c => c.IPackNetwork),
                (IniIPackNetworkPropsEnum.Subnet, IniIPackNetworkPropsEnum.Subnet, c => c.IPackNetwork),
                (IniIPackNetworkPropsEnum.Gateway, IniIPackNetworkPropsEnum.Gateway, c => c.IPackNetwork),
                (IniIPackModbusPropsEnum.EnableModbus, IniIPackModbusPropsEnum.EnableModbus, c => c.IPackModbus),
                (IniIPackModbusPropsEnum.ModbusSlaveAddress, IniIPackModbusPropsEnum.ModbusSlaveAddress, c => c.IPackModbus),
                (IniIPackModbusSecurityPropsEnum.EnableModbusSecurity, IniIPackModbusSecurityPropsEnum.EnableModbusSecurity, c => c.IPackModbusSecurity),
                (IniIPackModbusSecurityPropsEnum.IpAddress3, IniIPackModbusSecurityPropsEnum.IpAddress3, c => c.IPackModbusSecurity),
                (IniChannelPropsEnum.Mode, IniChannelPropsEnum.Mode, c => c.Channels[0]),
                (IniChannelPropsEnum.Type, IniChannelPropsEnum.Type, c => c.Channels[0]),
                (IniChannelPropsEnum.Description, IniChannelPropsEnum.Description, c => c.Channels[0]),
                (IniChannelPropsEnum.SerialNumber, IniChannelPropsEnum.SerialNumber, c => c.Channels[0]),
                (IniChannelPropsEnum.Height, IniChannelPropsEnum.Height, c => c.Channels[0]),
                (IniChannelPropsEnum.BoomBearing, IniChannelPropsEnum.BoomBearing, c => c.Channels[0]),
                (IniChannelPropsEnum.ScaleFactor, IniChannelPropsEnum.ScaleFactor, c => c.Channels[0]),
                (IniChannelPropsEnum.AnemSignalType, IniChannelPropsEnum.AnemSignalType, c => c.Channels[0]),
                (IniChannelPropsEnum.AnemPullup, IniChannelPropsEnum.AnemPullup, c => c.Channels[0]),
                (IniChannelPropsEnum.AnemHighSpeed, IniChannelPropsEnum.AnemHighSpeed, c => c.Channels[0]),
                (IniChannelPropsEnum.SCM, IniChannelPropsEnum.SCM, c => c.Channels[0]),
                (IniChannelPropsEnum.VaneDeadBandNE, IniChannelPropsEnum.VaneDeadBandNE, c => c.Channels[0]),
                (IniChannelPropsEnum.ExcitationVoltage, IniChannelPropsEnum.ExcitationVoltage, c => c.Channels[0]),
                (IniChannelPropsEnum.MathType, IniChannelPropsEnum.MathType, c => c.Channels[0]),
                (IniChannelPropsEnum.SerialChannelValues, IniChannelPropsEnum.SerialChannelValues, c => c.Channels[0]),
                (IniChannelPropsEnum.CalculatedChannelValues, IniChannelPropsEnum.CalculatedChannelValues, c => c.Channels[1]),
            };
            var path = Path.Combine(Path.GetTempPath(), "config-" + Guid.NewGuid().ToString("N") + ".ini");
            try
            {
                var saved = new InstrumentationConfig(true) { FileHeader = { Comments = "; Configuration File\r\n" } };
                saved.Channels.Add(new IniFileSection { Name = IniSectionEnum.Channel.Description() + "13" });
                saved.Channels.Add(new IniFileSection { Name = IniSectionEnum.Channel.Description() + "50" });
                foreach (var key in keys)
                {
                    Add(key.Section(saved), key.Written, "value of " + key.Written);
                }
                // Value texts as the writer makes them: a time zone from its offset, a reporting
                // period, a listening frequency and duration.
                Add(saved.LoggerLocation, IniLoggerLocationPropsEnum.TimeZone, 5.5m.ToString(CultureInfo.InvariantCulture).ConvertToUtcString());
                Add(saved.LoggerSite, IniLoggerSitePropsEnum.ReportingPeriod, SVReportingPeriod._10Minutes.ConvertFromSVReportingPeriod());
                Add(saved.LoggerListeningSchedule, IniLoggerListeningPropsEnum.Frequency, FrequencyInterval.Hour6.Description());
                Add(saved.LoggerListeningSchedule, IniLoggerListeningPropsEnum.Duration, Duration.Minutes30.Description());
                saved.Save(path);

                var read = new InstrumentationConfig(path, "1");

                Assert.Equal("; Configuration File\r\n", read.FileHeader.Comments);
                Assert.Equal(new[] { "Channel13", "Channel50" }, read.Channels.Select(c => c.Name));
                foreach (var key in keys)
                {
                    Assert.Equal("value of " + key.Written, key.Section(read).Properties.GetProperty(key.Read.Description())?.Value);
                }
                var timeZone = read.LoggerLocation.Properties.GetProperty(IniLoggerLocationPropsEnum.TimeZone.Description()).Value;
                Assert.Equal(5.5m, new TimeZones().Single(z => z.DisplayName == timeZone).Offset);
                Assert.Equal(SVReportingPeriod._10Minutes, read.LoggerSite.Properties.GetProperty(IniLoggerSitePropsEnum.ReportingPeriod.Description()).Value.ConvertToSVReportingPeriod());
                Assert.Equal(FrequencyInterval.Hour6, read.LoggerListeningSchedule.Properties.GetProperty(IniLoggerListeningPropsEnum.Frequency.Description()).Value.ConvertToFrequencyInterval());
                Assert.Equal(Duration.Minutes30, read.LoggerListeningSchedule.Properties.GetProperty(IniLoggerListeningPropsEnum.Duration.Description()).Value.ConvertToDuration());
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
