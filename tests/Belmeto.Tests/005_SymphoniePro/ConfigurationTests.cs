using System.Linq;
using Belmeto.Logger.Communication;
using Xunit;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Tests.SymphoniePro
{
    [Collection("Logger stand-in")]
    public class ConfigurationTests
    {
        [Fact]
        public void Channel_rates_descriptors_and_configuration_read_back_as_written()
        {
            using (var logger = StandInLogger.Connected())
            {
                var session = logger.Session;

                var rates = session.GetChannelRates();
                rates.ChRatesAnalog[3].DataPointPeriodSec = 300;
                session.SetChannelRates(rates, false);
                Assert.Equal(300, session.GetChannelRates().ChRatesAnalog[3].DataPointPeriodSec);

                var descriptors = session.GetChannelDescriptors();
                descriptors.DigitalDescriptors[1].Sensor.Description = "Anemometer 80m";
                descriptors.AnalogDescriptors[0].Sensor.Height = 78;
                session.SetChannelDescriptors(descriptors);
                var read = session.GetChannelDescriptors();
                Assert.Equal("Anemometer 80m", read.DigitalDescriptors[1].Sensor.Description);
                Assert.Equal(78, read.AnalogDescriptors[0].Sensor.Height);

                var config = session.GetChannelConfig();
                config.ExcPulseDurationMs = 250;
                session.SetChannelConfig(config);
                Assert.Equal(250u, session.GetChannelConfig().ExcPulseDurationMs);

                session.SetWiringPanelType(WiringPanelTypeExtended.None + 2);
                Assert.Equal(WiringPanelTypeExtended.None + 2, session.GetWiringPanelType());
            }
        }

        [Fact]
        public void Serial_and_calculated_channels_read_back_as_written()
        {
            using (var logger = StandInLogger.Connected())
            {
                var session = logger.Session;

                var serialRates = session.GetSerialChannelRates();
                serialRates[5].DataPointPeriodSec = 120;
                session.SetSerialChannelRates(serialRates, false);
                Assert.Equal(120, session.GetSerialChannelRates()[5].DataPointPeriodSec);

                var serial = session.GetSerialChannelDescriptors();
                serial[13].Description = "Lidar 120m";
                serial[13].SlaveAddress = 7;
                session.SetSerialChannelDescriptors(serial);
                var serialRead = session.GetSerialChannelDescriptors();
                Assert.Equal("Lidar 120m", serialRead[13].Description);
                Assert.Equal(7, serialRead[13].SlaveAddress);

                var calculatedRates = session.GetCalculatedChannelRates();
                calculatedRates[2].DataPointPeriodSec = 600;
                session.SetCalculatedChannelRates(calculatedRates, false);
                Assert.Equal(600, session.GetCalculatedChannelRates()[2].DataPointPeriodSec);

                var calculated = session.GetCalculatedChannelDescriptors();
                calculated[4].Description = "Shear 60-80";
                calculated[4].NumeratorChannel = 3;
                session.SetCalculatedChannelDescriptors(calculated);
                var calculatedRead = session.GetCalculatedChannelDescriptors();
                Assert.Equal("Shear 60-80", calculatedRead[4].Description);
                Assert.Equal(3, calculatedRead[4].NumeratorChannel);
            }
        }

        [Fact]
        public void Site_schedule_time_service_rcp_and_smtp_read_back_as_written()
        {
            using (var logger = StandInLogger.Connected())
            {
                var session = logger.Session;

                var site = session.GetSiteDescriptor();
                Assert.Equal(logger.State.SiteNumber, site.SiteNumber);
                site.SiteNumber = 5150;
                site.SiteDescription = "East Mast";
                site.DegreesLatitude = 47.25;
                session.SetSiteDescriptor(site);
                var siteRead = session.GetSiteDescriptor();
                Assert.Equal("East Mast", siteRead.SiteDescription);
                Assert.Equal(47.25, siteRead.DegreesLatitude, 6);
                Assert.Equal(5150u, session.GetEquipInfo().SiteNumber);

                var schedule = session.GetCallSchedule();
                schedule.IdleTimeoutMin = 15;
                schedule.RcpOutCall.CallIntervalMin = 60;
                schedule.RcpOutCall.Enabled = true;
                session.SetCallSchedule(schedule);
                var scheduleRead = session.GetCallSchedule();
                Assert.Equal(15, scheduleRead.IdleTimeoutMin);
                Assert.Equal(60, scheduleRead.RcpOutCall.CallIntervalMin);
                Assert.True(scheduleRead.RcpOutCall.Enabled);

                session.SetTimeServiceConfiguration(new TimeServiceConfiguration { UseSntp = true, SntpServer = "ntp.standin.test" });
                var time = session.GetTimeServiceConfiguration();
                Assert.True(time.UseSntp);
                Assert.Equal("ntp.standin.test", time.SntpServer);

                session.SetRcpDescriptor(new RcpDescriptor { PrimaryHostName = "rcp.standin.test", PrimaryHostPort = 5001, SecondaryHostName = string.Empty });
                var rcp = session.GetRcpDescriptor();
                Assert.Equal("rcp.standin.test", rcp.PrimaryHostName);
                Assert.Equal(5001, rcp.PrimaryHostPort);

                var smtp = session.GetSmtpDescriptor();
                smtp.HostName = "mail.standin.test";
                smtp.To = "data@standin.test";
                session.SetSmtpDescriptor(smtp);
                var smtpRead = session.GetSmtpDescriptor();
                Assert.Equal("mail.standin.test", smtpRead.HostName);
                Assert.Equal("data@standin.test", smtpRead.To);
            }
        }
    }
}
