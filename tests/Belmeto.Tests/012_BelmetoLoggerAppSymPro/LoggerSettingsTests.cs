using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.SymProCommon;
using Xunit;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Tests.LoggerApp
{
    /// <summary>
    /// Logger settings through the LoggerManager of a site connected by SymPROSiteManager, the
    /// calls 020's logger, communication and sensor views make.
    /// </summary>
    [Collection("Logger stand-in")]
    public class LoggerSettingsTests
    {
        [Fact]
        public async Task Unlock_pin_clock_call_schedule_test_connection_and_reset_reach_the_logger()
        {
            using (var connected = new ConnectedStandIn())
            {
                var site = await connected.ConnectAsync();
                var logger = site.ConnectedDevices.Logger;
                var state = connected.Logger.State;

                GPPISV.IsSendGppiCommandRetryEnabled = false;
                try
                {
                    logger.Unlock(state.Pin + 1);
                }
                finally
                {
                    GPPISV.IsSendGppiCommandRetryEnabled = true;
                }
                Assert.False(logger.Descriptor.Authenticated);
                Assert.Null(logger.LastSuccessfulPIN);
                Assert.Equal(4, state.AttemptsRemaining);
                // Still locked and no ADC constants read yet: the defaults stand in.
                await logger.QueryADCConstantsAsync();
                Assert.Equal(65535u, logger.Descriptor.Constants.MaximumAdcValue);
                Assert.Equal(5000000u, logger.Descriptor.Constants.AdcRefUv);
                logger.Unlock(state.Pin);
                Assert.True(logger.Descriptor.Authenticated);
                Assert.Equal(state.Pin, logger.LastSuccessfulPIN);

                // The sensor page's live data asks for measurements at its sample interval.
                var ticks = new BlockingCollection<long>();
                var watch = Stopwatch.StartNew();
                logger.LiveData.SampleInterval = 100;
                logger.LiveData.NewMeasurement += (source, measurement) =>
                {
                    ticks.Add(watch.ElapsedMilliseconds);
                    if (ticks.Count == 2)
                        logger.LiveData.IsEnabled = false;
                };
                logger.LiveData.IsEnabled = true;
                Assert.True(ticks.TryTake(out var first, 10000));
                Assert.True(ticks.TryTake(out var second, 10000));
                Assert.InRange(second - first, 0, 1400);

                await logger.SetPINAsync(4321);
                Assert.Equal(4321u, state.Pin);

                var clock = new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc);
                await logger.SetTimeAsync(clock);
                Assert.InRange(await logger.QueryTimeAsync(), clock, clock.AddMinutes(1));

                var descriptor = logger.Descriptor;
                descriptor.LoggerInitiatedFrequency = FrequencyInterval.Hour2;
                descriptor.LoggerInitiatedTime = TimeSpan.FromMinutes(90);
                await logger.SetCallScheduleAsync(descriptor);
                var schedule = await logger.QueryCallScheduleAsync();
                Assert.True(schedule.RcpOutCall.Enabled);
                Assert.Equal(120, schedule.RcpOutCall.CallIntervalMin);
                Assert.Equal(90, schedule.RcpOutCall.CallTimeOfDayInMin);

                await logger.TestConnectionAsync(TestConnectionType.StartRcpOut);
                Assert.Equal((byte)TestConnectionType.StartRcpOut, state.TestConnections.Last());

                await logger.ResetAsync();
                Assert.True(logger.IsResetting);
            }
        }

        /// <summary>
        /// QueryChannelRatesCollectionAsync builds the collection from the channel configuration,
        /// rates and descriptors this query keeps in the cached device data; the collection's
        /// channels themselves carry WPF validation rules, so the rest of that path does not run
        /// here.
        /// </summary>
        [Fact]
        public async Task The_channel_configuration_query_keeps_configuration_rates_and_descriptors_for_the_collection()
        {
            using (var connected = new ConnectedStandIn())
            {
                var site = await connected.ConnectAsync();
                site.ConnectedDevices.Logger.Unlock(connected.Logger.State.Pin);

                await site.ConnectedDevices.Logger.QueryChannelConfigurationDataAsync();

                var cache = site.ConnectedDevices.CachedData;
                Assert.Equal(14, ((Belmeto.Logger.Communication.ChannelRates)cache.GetCachedItem(CachedDeviceData.ItemType.ChannelRates)).ChRatesAnalog.Length);
                Assert.NotNull(cache.GetCachedItem(CachedDeviceData.ItemType.ChannelConfig));
                Assert.NotNull(cache.GetCachedItem(CachedDeviceData.ItemType.ChannelDescriptors));
            }
        }
    }
}
