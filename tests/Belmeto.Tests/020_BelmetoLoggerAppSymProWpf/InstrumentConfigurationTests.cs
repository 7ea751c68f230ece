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
    /// writes (its FileValues, IniSections and SerialAndCalculatedChannels pieces), saved and read
    /// by InstrumentationConfig, and looked up and converted as the controller's loader does (its
    /// main file and its parsing pieces).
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
            // Key, as 012's own member that the writer and the loader both name, whose description
            // is the key in the file; section.
            var keys = new (Enum Key, Func<InstrumentationConfig, IniFileSection> Section)[]
            {
                (IniLoggerSitePropsEnum.Number, c => c.LoggerSite),
                (IniLoggerSitePropsEnum.Description, c => c.LoggerSite),
                (IniLoggerSitePropsEnum.Project, c => c.LoggerSite),
                (IniLoggerSitePropsEnum.Units, c => c.LoggerSite),
                (IniLoggerSitePropsEnum.WiringPanelType, c => c.LoggerSite),
                (IniLoggerLocationPropsEnum.Location, c => c.LoggerLocation),
                (IniLoggerLocationPropsEnum.Latitude, c => c.LoggerLocation),
                (IniLoggerLocationPropsEnum.Elevation, c => c.LoggerLocation),
                (IniEmailSchedulePropsEnum.Frequency, c => c.EmailSchedule),
                (IniEmailSchedulePropsEnum.SmtpUserName, c => c.EmailSchedule),
                (IniEmailSchedulePropsEnum.CcEmail1, c => c.EmailSchedule),
                (IniEmailSchedulePropsEnum.CcEmail2, c => c.EmailSchedule),
                (IniLoggerInitiatedPropsEnum.Frequency, c => c.LoggerInitiatedSchedule),
                (IniLoggerInitiatedPropsEnum.Time, c => c.LoggerInitiatedSchedule),
                (IniLoggerInitiatedPropsEnum.PrimaryHost, c => c.LoggerInitiatedSchedule),
                (IniLoggerInitiatedPropsEnum.SecondaryPort, c => c.LoggerInitiatedSchedule),
                (IniLoggerInitiatedPropsEnum.Backup, c => c.LoggerInitiatedSchedule),
                (IniTimeServicePropsEnum.SntpServer, c => c.TimeService),
                (IniTimeServicePropsEnum.UseSntp, c => c.TimeService),
                (IniTimeServicePropsEnum.UseGps, c => c.TimeService),
                (IniIPackNetworkPropsEnum.iPackModel, c => c.IPackNetwork),
                (IniIPackNetworkPropsEnum.GsmApn, c => c.IPackNetwork),
                (IniIPackNetworkPropsEnum.Pin, c => c.IPackNetwork),
                (IniIPackNetworkPropsEnum.IPAddress, c => c.IPackNetwork),
                (IniIPackNetworkPropsEnum.PrimaryDNS, c => c.IPackNetwork),
                (IniIPackNetworkPropsEnum.Subnet, c => c.IPackNetwork),
                (IniIPackNetworkPropsEnum.Gateway, c => c.IPackNetwork),
                (IniIPackModbusPropsEnum.EnableModbus, c => c.IPackModbus),
                (IniIPackModbusPropsEnum.ModbusSlaveAddress, c => c.IPackModbus),
                (IniIPackModbusSecurityPropsEnum.EnableModbusSecurity, c => c.IPackModbusSecurity),
                (IniIPackModbusSecurityPropsEnum.IpAddress3, c => c.IPackModbusSecurity),
                (IniChannelPropsEnum.Mode, c => c.Channels[0]),
                (IniChannelPropsEnum.Type, c => c.Channels[0]),
                (IniChannelPropsEnum.Description, c => c.Channels[0]),
                (IniChannelPropsEnum.SerialNumber, c => c.Channels[0]),
                (IniChannelPropsEnum.Height, c => c.Channels[0]),
                (IniChannelPropsEnum.BoomBearing, c => c.Channels[0]),
                (IniChannelPropsEnum.ScaleFactor, c => c.Channels[0]),
                (IniChannelPropsEnum.AnemSignalType, c => c.Channels[0]),
                (IniChannelPropsEnum.AnemPullup, c => c.Channels[0]),
                (IniChannelPropsEnum.AnemHighSpeed, c => c.Channels[0]),
                (IniChannelPropsEnum.SCM, c => c.Channels[0]),
                (IniChannelPropsEnum.VaneDeadBandNE, c => c.Channels[0]),
                (IniChannelPropsEnum.ExcitationVoltage, c => c.Channels[0]),
                (IniChannelPropsEnum.MathType, c => c.Channels[0]),
                (IniChannelPropsEnum.SerialChannelValues, c => c.Channels[0]),
                (IniChannelPropsEnum.CalculatedChannelValues, c => c.Channels[1]),
            };
            var path = Path.Combine(Path.GetTempPath(), "config-" + Guid.NewGuid().ToString("N") + ".ini");
            try
            {
                var saved = new InstrumentationConfig(true) { FileHeader = { Comments = "; Configuration File\r\n" } };
                saved.Channels.Add(new IniFileSection { Name = IniSectionEnum.Channel.Description() + "13" });
                saved.Channels.Add(new IniFileSection { Name = IniSectionEnum.Channel.Description() + "50" });
                foreach (var key in keys)
                {
                    Add(key.Section(saved), key.Key, "value of " + key.Key);
                }
                // Value texts as the writer makes them: a time zone from its offset, a reporting
                // period, a listening frequency and duration.
                Add(saved.LoggerLocation, IniLoggerLocationPropsEnum.TimeZone, 5.5m.ToString(CultureInfo.InvariantCulture).ConvertToUtcString());
                Add(saved.LoggerSite, IniLoggerSitePropsEnum.ReportingPeriod, SVReportingPeriod._1Minute.ConvertFromSVReportingPeriod());
                Add(saved.LoggerListeningSchedule, IniLoggerListeningPropsEnum.Frequency, FrequencyInterval.Hour6.Description());
                Add(saved.LoggerListeningSchedule, IniLoggerListeningPropsEnum.Duration, Duration.Minutes30.Description());
                saved.Save(path);

                var read = new InstrumentationConfig(path, "1");

                Assert.Equal("; Configuration File\r\n", read.FileHeader.Comments);
                Assert.Equal(new[] { "Channel13", "Channel50" }, read.Channels.Select(c => c.Name));
                foreach (var key in keys)
                {
                    Assert.Equal("value of " + key.Key, key.Section(read).Properties.GetProperty(key.Key.Description())?.Value);
                }
                var timeZone = read.LoggerLocation.Properties.GetProperty(IniLoggerLocationPropsEnum.TimeZone.Description()).Value;
                Assert.Equal(5.5m, new TimeZones().Single(z => z.DisplayName == timeZone).Offset);
                Assert.Equal(SVReportingPeriod._1Minute, read.LoggerSite.Properties.GetProperty(IniLoggerSitePropsEnum.ReportingPeriod.Description()).Value.ConvertToSVReportingPeriod());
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
