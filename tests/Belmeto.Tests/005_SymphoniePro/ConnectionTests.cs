using System;
using System.Linq;
using Belmeto.Logger.Communication.SymphoniePro;
using Xunit;

namespace Belmeto.Tests.SymphoniePro
{
    [Collection("Logger stand-in")]
    public class ConnectionTests
    {
        [Fact]
        public void Monitor_lists_the_logger_and_a_session_opens_on_its_device_name()
        {
            using (var logger = new StandInLogger())
            {
                var site = StandInLogger.ListSites().Single();
                Assert.Equal("USB#1", site.Info.Name);
                Assert.Equal(logger.State.LoggerSerial, site.Info.EquipmentInfo.LoggerInfo.SerialNumber);
                site.SymCom.Close();

                var symCom = new SymCom(site.Info.Name);
                symCom.GetEquipInfo();
                var session = new GPPISV(symCom);
                try
                {
                    var info = session.GetEquipInfo();
                    Assert.Equal(logger.State.SiteNumber, info.SiteNumber);
                    Assert.Equal(logger.State.SiteDescription, info.SiteDescription);
                    Assert.Equal(logger.State.LoggerFirmware, info.LoggerInfo.FirmwareVersion);
                    Assert.Equal(logger.State.IPackSerial, info.iPackInfo.SerialNumber);
                    Assert.True(info.iPackPresent);
                    Assert.True(info.PinRequired);

                    var extended = session.GetExtendedEquipmentInfo();
                    Assert.Equal(logger.State.ProjectName, extended.ProjectName);
                    Assert.Equal(444759000, extended.DegreesLatitude);
                    Assert.Equal(logger.State.TimeZoneOffset, extended.TimeZoneOffset);
                    Assert.Equal(logger.State.LoggerSerial, extended.EquipmentInfo.LoggerInfo.SerialNumber);
                }
                finally
                {
                    session.Terminate();
                }
            }
        }
    }
}
