/*
 * Decides whether a control is enabled from a ConnectedDevicesManager, a test frequency and an
 * optional checked flag. An iPack counts as present only when the connection is active, the logger
 * reports connected and IPackPresent returns true. Any exception disables the control.
 */
using System;
using System.Windows;
using System.Windows.Data;

using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
    public class IPackAndNotTestingToEnabledConverter : IMultiValueConverter
    {
        /// <summary>
        /// When true, the test interval must also be something other than Disabled. When false, the
        /// interval does not affect the result.
        /// </summary>
        public bool MustBeEnabled { get; set; }

        public object Convert(object[] values, Type targetType,
                              object parameter, System.Globalization.CultureInfo culture)
        {
            bool iPackPresent = false;
            FrequencyInterval testInterval = FrequencyInterval.Disabled;
            // Starts true, so a binding with only three values, or with an unset or null fourth
            // value, does not block enabling.
            bool testChecked = true;

            try
            {
                if (values[0] != null && values[0] != DependencyProperty.UnsetValue)
                {
                    ConnectedDevicesManager device = (ConnectedDevicesManager)values[0];

                    if (device.ConnectionStatus == ConnectionStatus.Active && device.Logger.IsConnected && device.IPackPresent())
                    {
                        iPackPresent = true;
                    }
                }

                // values[2] is indexed without a length check, so at least three values are
                // required; only the fourth is optional.
                if (values[2] != null && values[2] != DependencyProperty.UnsetValue)
                {
                    testInterval = (FrequencyInterval)values[2];
                }

                if (values.Length > 3 && values[3] != null && values[3] != DependencyProperty.UnsetValue) {
                    testChecked = (bool) values[3];
                }

                // For example, with an iPack present, the interval Disabled and the box checked,
                // the result is false when MustBeEnabled is true and true when it is false.
                if (iPackPresent && MustBeEnabled && testInterval != FrequencyInterval.Disabled && testChecked) {
                    return true;
                } else if (iPackPresent && !MustBeEnabled && testChecked) {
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
