/*
 * Multi-binding converter that gives true when the second bound value is an explicit false.
 * Otherwise it gives true when the first value is a ConnectedDevicesManager with an Active
 * connection and an i-Pack present. Any other input, or any exception, gives false, and exceptions
 * are reported to the analytics monitor.
 */
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Models;
using static Belmeto.SymProCommon.Enums;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
    public class IPackConnectionStatusToBoolConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool retval = false;
            try
            {
                // An explicit false in the second slot returns true before the manager is looked
                // at. An unset or null value skips this check, and a non-bool value throws into
                // the catch.
                if (values[1] != DependencyProperty.UnsetValue && values[1] != null && !(bool)values[1])
                {
                    return true;
                }
                if (values[0] != DependencyProperty.UnsetValue && values[0] != null)
                {
                    ConnectedDevicesManager cdm = (ConnectedDevicesManager)values[0];
                    if (cdm.ConnectionStatus == ConnectionStatus.Active && cdm.IPackPresent())
                        retval = true;

                }
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
            }
            return retval;
        }

        /// <summary>
        /// Only one-way bindings are supported, because writing back throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
