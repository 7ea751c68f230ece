/*
 * Produces a `Visibility` that shows an element when a device is not actively connected but still
 * has cached data available. `IsReversed` and `UseHidden` adjust the result so the same converter
 * can drive the opposite element or keep layout space.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Belmeto.LoggerApp.SymPro.Interfaces;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
    /// <summary>
    /// Converts available cached data of a disconnected device to visibility
    /// </summary>
    public class ConnectedDevicesToCachedVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// When true, the reveal decision is inverted after it is computed, including the case
        /// where reading the manager failed.
        /// </summary>
        public bool IsReversed { get; set; }
        /// <summary>
        /// When true, the not-revealed result is `Hidden`, which keeps layout space, instead of
        /// `Collapsed`.
        /// </summary>
        public bool UseHidden { get; set; }

        public object Convert(object connectedDevicesManagerValue, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            try
            {
                bool fShouldBeRevealed = false;

                // Any failure here is silently swallowed, such as a null value, a wrong type or a
                // throwing property. The flag then stays false, so a reversed converter shows the
                // element.
                try
                {
                    var fConnectedDevicesManager = (IConnectedDevicesManager) connectedDevicesManagerValue;

                    // All three conditions must hold. For example, an Active device with cached
                    // data is not revealed.
                    if (fConnectedDevicesManager.CachedData != null && fConnectedDevicesManager.CachedData.Available &&
                        fConnectedDevicesManager.ConnectionStatus != ConnectionStatus.Active)
                    {
                        fShouldBeRevealed = true;
                    }
                }
                catch
                {
                }

                if (IsReversed)
                {
                    fShouldBeRevealed = !fShouldBeRevealed;
                }

                if (fShouldBeRevealed)
                {
                    return Visibility.Visible;
                }

                return UseHidden ? Visibility.Hidden : Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
