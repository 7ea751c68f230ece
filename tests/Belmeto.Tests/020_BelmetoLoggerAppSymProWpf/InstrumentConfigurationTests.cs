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
            // Key the writer uses, key the loader looks up, section.
            var keys = new (Enum Written, Enum Read, Func<InstrumentationConfig, IniFileSection> Section)[]
            {
                (IniLoggerSitePropsEnum.SiteNumber, IniLoggerSitePropsEnum.SiteNumber, c => c.LoggerSite),
                (IniLoggerSitePropsEnum.SiteDescription, IniLoggerSitePropsEnum.SiteDescriptor, c => c.LoggerSite),
                (IniLoggerSitePropsEnum.ProjectDescription, IniLoggerSitePropsEnum.ProjectDescriptor, c => c.LoggerSite),
                (IniLoggerSitePropsEnum.Units, IniLoggerSitePropsEnum.SiteSvUnits, c => c.LoggerSite),
                (IniLoggerSitePropsEnum.WiringPanelType, IniLoggerSitePropsEnum.WiringPanel, c => c.LoggerSite),
                (IniLoggerLocationPropsEnum.LocationDesc, IniLoggerLocationPropsEnum.Description, c => c.LoggerLocation),
                (IniLoggerLocationPropsEnum.Latitude, IniLoggerLocationPropsEnum.LatitudeDeg, c => c.LoggerLocation),
                (IniLoggerLocationPropsEnum.Elevation, IniLoggerLocationPropsEnum.ElevationInMeters, c => c.LoggerLocation),
                (IniEmailSchedulePropsEnum.EmailFrequency, IniEmailSchedulePropsEnum.FrequencyField, c => c.EmailSchedule),
                (IniEmailSchedulePropsEnum.UserName, IniEmailSchedulePropsEnum.Username, c => c.EmailSchedule),
                (IniEmailSchedulePropsEnum.CcEmail, IniEmailSchedulePropsEnum.CcEmail1, c => c.EmailSchedule),
                (IniEmailSchedulePropsEnum.CcEmailSecondary, IniEmailSchedulePropsEnum.CcEmail2, c => c.EmailSchedule),
                (IniLoggerInitiatedPropsEnum.LoggerInitiatedFrequency, IniLoggerInitiatedPropsEnum.Frequency, c => c.LoggerInitiatedSchedule),
                (IniLoggerInitiatedPropsEnum.LoggerInitiatedTime, IniLoggerInitiatedPropsEnum.Time, c => c.LoggerInitiatedSchedule),
                (IniLoggerInitiatedPropsEnum.LoggerInitiatedHostPrimary, IniLoggerInitiatedPropsEnum.HostName1, c => c.LoggerInitiatedSchedule),
                (IniLoggerInitiatedPropsEnum.LoggerInitiatedPortSecondary, IniLoggerInitiatedPropsEnum.Port2, c => c.LoggerInitiatedSchedule),
                (IniLoggerInitiatedPropsEnum.BackupHostEnabled, IniLoggerInitiatedPropsEnum.EnableBackup, c => c.LoggerInitiatedSchedule),
                (IniTimeServicePropsEnum.SntpServer, IniTimeServicePropsEnum.Server, c => c.TimeService),
                (IniTimeServicePropsEnum.SntpEnable, IniTimeServicePropsEnum.UseSntp, c => c.TimeService),
                (IniTimeServicePropsEnum.GpsEnabled, IniTimeServicePropsEnum.UseGps, c => c.TimeService),
                (IniIPackNetworkPropsEnum.IPackModel, IniIPackNetworkPropsEnum.Model, c => c.IPackNetwork),
                (IniIPackNetworkPropsEnum.GsmApn, IniIPackNetworkPropsEnum.InternetPath, c => c.IPackNetwork),
                (IniIPackNetworkPropsEnum.Pin, IniIPackNetworkPropsEnum.PinNumber, c => c.IPackNetwork),
                (IniIPackNetworkPropsEnum.IPAddress, IniIPackNetworkPropsEnum.IPv4Address, c => c.IPackNetwork),
                (IniIPackNetworkPropsEnum.PrimaryDNSAddress, IniIPackNetworkPropsEnum.PrimaryDNSServerIPv4, c => c.IPackNetwork),
                (IniIPackNetworkPropsEnum.SubmetMask, IniIPackNetworkPropsEnum.IPv4SubnetMask, c => c.IPackNetwork),
                (IniIPackNetworkPropsEnum.Gateway, IniIPackNetworkPropsEnum.IPv4DefaultGateway, c => c.IPackNetwork),
                (IniIPackModbusPropsEnum.Enabled, IniIPackModbusPropsEnum.EnableModbus, c => c.IPackModbus),
                (IniIPackModbusPropsEnum.SlaveAddress, IniIPackModbusPropsEnum.ModbusSlaveAddress, c => c.IPackModbus),
                (IniIPackModbusSecurityPropsEnum.Enabled, IniIPackModbusSecurityPropsEnum.UseSecurityIP, c => c.IPackModbusSecurity),
                (IniIPackModbusSecurityPropsEnum.Ip3, IniIPackModbusSecurityPropsEnum.Address3, c => c.IPackModbusSecurity),
                (IniChannelPropsEnum.DataMode, IniChannelPropsEnum.Mode, c => c.Channels[0]),
                (IniChannelPropsEnum.DataType, IniChannelPropsEnum.Type, c => c.Channels[0]),
                (IniChannelPropsEnum.Descript, IniChannelPropsEnum.Description, c => c.Channels[0]),
                (IniChannelPropsEnum.SerialNum, IniChannelPropsEnum.SerialNumber, c => c.Channels[0]),
                (IniChannelPropsEnum.Height, IniChannelPropsEnum.MountHeight, c => c.Channels[0]),
                (IniChannelPropsEnum.Bearing, IniChannelPropsEnum.BoomBearing, c => c.Channels[0]),
                (IniChannelPropsEnum.Slope, IniChannelPropsEnum.ScaleFactor, c => c.Channels[0]),
                (IniChannelPropsEnum.ChannelPulseMode, IniChannelPropsEnum.SignalType, c => c.Channels[0]),
                (IniChannelPropsEnum.ChannelPullup, IniChannelPropsEnum.Pullup, c => c.Channels[0]),
                (IniChannelPropsEnum.ChannelFastFilter, IniChannelPropsEnum.FastFilter, c => c.Channels[0]),
                (IniChannelPropsEnum.SensorType, IniChannelPropsEnum.ChannelSCM, c => c.Channels[0]),
                (IniChannelPropsEnum.VaneDeadBandNorth, IniChannelPropsEnum.ChannelVaneDeadBandNE, c => c.Channels[0]),
                (IniChannelPropsEnum.Excitation, IniChannelPropsEnum.ChannelExcitation, c => c.Channels[0]),
                (IniChannelPropsEnum.ThermistorType, IniChannelPropsEnum.Output, c => c.Channels[0]),
                (IniChannelPropsEnum.SerialModbus, IniChannelPropsEnum.SerialChannelProperties, c => c.Channels[0]),
                (IniChannelPropsEnum.Calculation, IniChannelPropsEnum.CalcChannelProperties, c => c.Channels[1]),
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
                Add(saved.LoggerLocation, IniLoggerLocationPropsEnum.TimeZoneOffset, 5.5m.ToString(CultureInfo.InvariantCulture).ConvertToUtcString());
                Add(saved.LoggerSite, IniLoggerSitePropsEnum.ReportingPeriod, SVReportingPeriod._10Minutes.ConvertFromSVReportingPeriod());
                Add(saved.LoggerListeningSchedule, IniLoggerListeningPropsEnum.ListeningFrequency, FrequencyInterval.Hour6.Description());
                Add(saved.LoggerListeningSchedule, IniLoggerListeningPropsEnum.ListeningDuration, Duration.Minutes30.Description());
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
