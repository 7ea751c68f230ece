using System;
using System.Linq;
using Belmeto.Stubs.LoggerStandIn;
using Xunit;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Tests.SymphoniePro
{
    [Collection("Logger stand-in")]
    public class StatusTests
    {
        [Fact]
        public void Clock_is_set_and_read_back()
        {
            using (var logger = StandInLogger.Connected())
            {
                var time = new DateTime(2024, 3, 1, 12, 30, 0);
                logger.Session.SetTime(time);
                var read = logger.Session.GetTime();
                Assert.InRange((read - time).TotalSeconds, 0, 5);
            }
        }

        [Fact]
        public void Recent_events_card_connection_and_measurements_come_from_the_logger()
        {
            using (var logger = StandInLogger.Connected())
            {
                logger.State.Events.Add(new LoggedEvent { Time = new DateTime(2024, 2, 1, 8, 0, 0), Class = 1, Code = 1201, Text = "Power up" });
                logger.State.Events.Add(new LoggedEvent { Time = new DateTime(2024, 2, 2, 9, 0, 0), Class = 2, Code = 3307, Text = "Card full" });

                var events = logger.Session.GetRecentEvents();
                Assert.Equal(new ushort[] { 3307, 1201 }, events.Select(e => e.EventID).ToArray());
                Assert.Equal(new DateTime(2024, 2, 2, 9, 0, 0), events[0].TimeStamp);
                Assert.Equal("Power up", events[1].Text);
                Assert.False(logger.State.EventLoggingPaused);

                var card = logger.Session.GetCardStatus();
                Assert.Equal((ulong)logger.State.CardCapacity, card.CapacityInBytes);
                Assert.True(card.IsPresent);
                Assert.Equal(logger.State.CardLabel, card.VolumeLabel);

                var statistics = logger.Session.GetConnectionStatistics();
                Assert.Equal(ConnectionProtocol.Usb, statistics.ConnectionType);
                Assert.True(statistics.TxByteCount > 0);

                var measurement = logger.Session.GetMeasurements();
                Assert.Equal(12.8, measurement.Batt12V, 3);
                Assert.Equal(logger.State.AnalogCounts, measurement.AnalogSamples);
                Assert.Equal(logger.State.DigitalCounts[5], measurement.DigitalSamples[5]);
            }
        }
    }
}
