/*
 * Enables a control only when everything a test needs is in place. That means an active connection
 * with an iPack, a test interval other than Disabled, a non-empty path and a positive duration. A
 * cached logger disables the control immediately, before anything else is checked. Any exception
 * also disables it.
 */
using System;
using System.Windows;
using System.Windows.Data;

using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
    public class IPackAndSettingsToEnabledConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType,
                              object parameter, System.Globalization.CultureInfo culture)
        {
            bool iPackPresent = false;
            FrequencyInterval testInterval = FrequencyInterval.Disabled;
            string testPath = string.Empty;
            ushort testDuration = 0;

            try
            {
                if (values[0] != null && values[0] != DependencyProperty.UnsetValue)
                {
                    ConnectedDevicesManager device = (ConnectedDevicesManager)values[0];

                    // This returns before the connection, the interval or the text fields are
                    // examined, so a cached logger is never enabled whatever the other values are.
                    if (device.Logger.IsCached) {
                        return false;
                    }

                    if (device.ConnectionStatus == ConnectionStatus.Active && device.IPackPresent())
                    {
                        iPackPresent = true;
                    }
                }

                if (values[2] != null && values[2] != DependencyProperty.UnsetValue)
                {
                    testInterval = (FrequencyInterval)values[2];
                }

                if (values[3] != null && values[3] != DependencyProperty.UnsetValue)
                {
                    // values[3] must be a string or null. Any other type throws here, and the
                    // catch returns false.
                    testPath = (string)values[3];
                }

                if (values[4] != null && values[4] != DependencyProperty.UnsetValue)
                {
                    // The duration arrives as text. TryParse leaves testDuration at 0 for empty,
                    // non-numeric, negative or over-range text, so "70000" or "abc" gives 0 and
                    // keeps the control disabled.
                    ushort.TryParse((string)values[4], out testDuration);
                }

                // For example, an active iPack with an enabled interval and a path, but a duration
                // of "0", still returns false.
                if (iPackPresent && 
                    testInterval != FrequencyInterval.Disabled &&
                    !string.IsNullOrEmpty(testPath) &&
                    testDuration > 0 &&
                    testDuration <= ushort.MaxValue)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
                return false;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes,
                                    object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
