/*
 * These LoggerManager operations refresh descriptor data from the logger into the shared
 * CachedData store, then copy whatever the cache holds into Descriptor. Because of this, calls
 * made while offline (or, for the ADC constants, unauthenticated) fall back to earlier reads. Most
 * logger calls run on the thread pool through Task.Run. The site-descriptor and time operations
 * write to the logger and then reload cached data by passing this manager to
 * LoadDataFromLoggerAsync.
 */
using EQATEC.Analytics.Monitor;
using Belmeto.Logger.Communication;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Windows;
using Belmeto.Logger.Communication.SymphoniePro.Constants;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Logger;
using Microsoft.Win32;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;
using System.Windows.Threading;
using Belmeto.Logger.Communication.SymphoniePro;
using static Belmeto.SymProCommon.Enums;
using GalaSoft.MvvmLight.Messaging;
using RouteFlag = Belmeto.Logger.Communication.SymphoniePro.Constants.Enums.RouteFlag;
using TestConnectionType = Belmeto.Logger.Communication.SymphoniePro.Constants.Enums.TestConnectionType;

namespace Belmeto.LoggerApp.SymPro.Managers
{
    public partial class LoggerManager : BaseDeviceManager, ILoggerManager, IDisposable
    {
        #region Operations

        public async Task<RcpDescriptor> CheckForRcpDescriptorsAsync()
        {
            var loadedItemType = CachedDeviceData.ItemType.RcpDescriptor;

            // When connected, a fresh read replaces the cached item. Otherwise the earlier cached
            // descriptor, which may be null, is returned, and a null leaves Descriptor unchanged.
            if (IsConnected)
            {
                CachedData.SetCachedItem(loadedItemType, await Task.Run(ReadRcpDescriptor));
            }

            var loaded = (RcpDescriptor)CachedData.GetCachedItem(loadedItemType);
            if (loaded != null)
            {
                Descriptor.UpdateWithRcpDescriptors(loaded);
            }

            return loaded;
        }

        public async Task CheckForSiteDescriptorsAsync(SiteDescriptors loaded)
        {
            var started = false;
            try
            {
                await Task.Run(async () =>
                {
                    // The equipment info cache is cleared after the new site descriptor is written
                    // and before the Logger-type reload runs.
                    Gppi.SetSiteDescriptor(loaded.ToSiteDescriptor());
                    Gppi.SymComClearEquipmentInfoCache();
                    await this.CachedData.LoadDataFromLoggerAsync(this, string.Empty, CachedDeviceData.LoadType.Logger);
                });

                started = true;
            }
            finally
            {
                // Descriptor is updated only if every step of the task finished. If any step
                // throws, started stays false, the exception propagates, and Descriptor keeps its
                // old site descriptors.
                if (started) { Descriptor.UpdateWithSiteDescriptors(loaded); }
            }
        }

        public async Task CheckForAdcConstantsAsync()
        {
            const CachedDeviceData.ItemType loadedItemType = CachedDeviceData.ItemType.AdcConstants;
            // The constants are read only when the logger is both connected and authenticated.
            // Otherwise, whatever an earlier read cached is used.
            if (IsConnected && Descriptor.Authenticated)
            {
                var adcConstants = await Task.Run(this.ReadAdcConstants);
                CachedData.SetCachedItem(loadedItemType, adcConstants);
            }
            // With no cached item (offline or locked before any read) the constants start empty,
            // so the defaults below apply.
            var loaded = (AnalogToDigitalConverterConstants?)CachedData.GetCachedItem(loadedItemType) ?? default;
            // If the cached constants carry no maximum ADC value, a reference of 5 V (in
            // microvolts, as the logger gives it) and a 16-bit full scale of 65535 are used so
            // later conversions never divide by zero.
            if (loaded.MaximumAdcValue == 0)
            {
                loaded.AdcRefUv = 5000000;
                loaded.MaximumAdcValue = 65535;
            }
            Descriptor.Constants = loaded;

        }

        public async Task CheckForDeviceMfgInfoAsync()
        {
            var loadedItemType = CachedDeviceData.ItemType.DeviceMfgInfo;

            if (IsConnected)
            {
                // This read runs synchronously on the caller's thread. With no await in the
                // method, the returned task is already complete when the caller gets it.
                CachedData.SetCachedItem(loadedItemType, Gppi.GetLoggerDeviceMfgInfo());
            }

            var loaded = (DeviceMfgInfo)CachedData.GetCachedItem(loadedItemType);
            if (loaded != null)
            {
                Descriptor.UpdateWithDeviceMfgInfo(loaded);
            }
        }

        public async Task SynchroniseTimeAsync(DateTime time)
        {
            await Task.Run(async () =>
            {
                Gppi.SetTime(time);
                // After the time is set, only the Common load type is reloaded into the cache.
                await CachedData.LoadDataFromLoggerAsync(this, string.Empty, CachedDeviceData.LoadType.Common);
            });
        }

        public async Task<PackageRangeSummary> GetDataSummaryAsync(DateTime sampleFrom, DateTime sampleTo)
        {
            return await Task.Run(() => Gppi.GetPackageRangeSummary(sampleFrom, sampleTo));
        }

        public async Task TestConnectionAsync(TestConnectionType testType)
        {
            await Task.Run(() => Gppi.SymComTestConnection(testType, RouteFlag.IPACK));
        }

        public async Task StartResetAsync()
        {
            // A keep-alive is sent before the reset and again before each wait below.
            Gppi.KeepIPackAlive();
            await Task.Run(this.ResetDevice);

            int elapsed = 0;
            IPackStatus lStatus = await QueryIPackStatusAsync();
            // The loop ends once the run state is HoldingForReset or elapsed passes 10000. Elapsed
            // counts only the 1000 ms delays, not query time, so waiting caps at 11 delays and 12
            // status queries. A timeout returns normally without any error.
            while ((IPackModemRunState)lStatus.RunState != IPackModemRunState.HoldingForReset && elapsed <= 10000)
            {
                Gppi.KeepIPackAlive();
                await Task.Delay(1000);

                elapsed = elapsed + 1000;
                lStatus = await QueryIPackStatusAsync();
            }
        }

        public async Task ResetAsync()
        {
            // IsResetting is set before the reset starts and is not cleared in this method.
            IsResetting = true;
            await Task.Run(this.ResetDevice);
        }

        public async Task StopModemAsync()
        {
            await Task.Run(this.TurnIPackOffForced);
        }

        #endregion Operations
    }
}
