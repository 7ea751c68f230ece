using Belmeto.Logger.Communication;
using Xunit;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
using Belmeto.SymProCommon.Structures;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Tests.SymphoniePro
{
    [Collection("Logger stand-in")]
    public class IPackTests
    {
        [Fact]
        public void Modem_identity_band_operator_and_network_settings()
        {
            using (var logger = StandInLogger.Connected())
            {
                var session = logger.Session;
                Assert.Equal(logger.State.ModemIdent, session.GPackGetModemId());
                Assert.Equal(ModemTypes.GSM, session.GPackSymCheckId());
                Assert.Equal(logger.State.AntennaStrength, session.GPackGetModemAntennaStrength());

                session.SetIPackBand(IPackModemBand.NRGCOMNoBand + 3);
                Assert.Equal(IPackModemBand.NRGCOMNoBand + 3, session.GetIPackBand());

                session.SetIPackOperator(new IPackOperator { Name = "Loopback Telecom", AccessType = MobileAccessType.Umts });
                var op = session.GetIPackOperator();
                Assert.Equal("Loopback Telecom", op.Name);
                Assert.Equal(MobileAccessType.Umts, op.AccessType);

                session.SetPppInfo(new PppInfo { DialNumber = "*99#", Apn = "standin.apn", Pin = "0000", Username = "u", Password = "p" });
                Assert.Equal("standin.apn", session.GetPppInfo().Apn);

                var ethernet = session.IPackGetEthernetInfo();
                ethernet.StaticIp = "10.1.2.3";
                ethernet.EnableDhcp = false;
                session.IPackSetEthernetInfo(ethernet);
                var ethernetRead = session.IPackGetEthernetInfo();
                Assert.Equal("10.1.2.3", ethernetRead.StaticIp);
                Assert.False(ethernetRead.EnableDhcp);
            }
        }

        [Fact]
        public void Status_gps_tests_reboot_mode_and_user_message()
        {
            using (var logger = StandInLogger.Connected())
            {
                var session = logger.Session;
                Assert.Equal(logger.State.AntennaStrength, session.GetIPackModemStatus().AntennaStrength);
                Assert.Equal(1, session.GetiPackStatus().RunState);
                Assert.NotNull(session.GetIPackEthernetStatus());
                var gps = session.GetIPackGpsData();
                Assert.True(gps.IsFixValid);
                Assert.Equal(444759000, gps.DegreesLatitude);

                session.SymComTestConnection(TestConnectionType.StartRcpOut, RouteFlag.IPACK);
                Assert.Contains((byte)TestConnectionType.StartRcpOut, logger.State.TestConnections);
                session.RebootiPack();
                Assert.Equal(1, logger.State.IPackReboots);
                session.SetIPackMode((IPackMode)2);
                Assert.Equal(2, logger.State.IPackMode);
                session.SendUserMessage(UserMessageType.Popup, "Tower visit at noon");
                Assert.Equal("Tower visit at noon", logger.State.UserMessage);
            }
        }

        [Fact]
        public void Modbus_is_enabled_disabled_and_its_descriptor_written()
        {
            using (var logger = StandInLogger.Connected())
            {
                var session = logger.Session;
                session.EnableModbus();
                Assert.True(session.GetModbusDescriptor().PowerOnEnable);
                Assert.True(session.GetiPackStatus().IsModbusEnabled);

                var descriptor = session.GetModbusDescriptor();
                descriptor.ServerPort = 1502;
                descriptor.SlaveAddress = 9;
                session.SetModbusDescriptor(descriptor);
                var read = session.GetModbusDescriptor();
                Assert.Equal(1502, read.ServerPort);
                Assert.Equal(9, read.SlaveAddress);

                session.DisableModbus();
                Assert.False(session.GetModbusDescriptor().PowerOnEnable);
            }
        }
    }
}
