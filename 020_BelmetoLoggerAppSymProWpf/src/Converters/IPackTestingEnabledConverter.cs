/*
 * Multi-binding converter that decides whether i-Pack testing is available. The first value, a
 * ConnectedDevicesManager, must report an Active connection, a connected logger and an i-Pack
 * present. The second value supplies the test frequency. When MustBeEnabled is set, the frequency
 * must also differ from Disabled; otherwise the device checks alone decide. Missing inputs or any
 * exception give false, and exceptions are tracked by the analytics monitor.
 */
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
    public class IPackTestingEnabledConverter : IMultiValueConverter
    {
        /// <summary>
        /// Set per converter instance. True adds the rule that the frequency from the second value
        /// must not be Disabled.
        /// </summary>
        public bool MustBeEnabled { get; set; }
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool retval = false;
            bool IsPortableLoggerConnected = false;
            // Stays Disabled when the second value is unset or null, so with MustBeEnabled set
            // that case gives false.
            FrequencyInterval frequency = FrequencyInterval.Disabled;
            try
            {
                if (values[0] != null && values[0] != DependencyProperty.UnsetValue)
                {
                    ConnectedDevicesManager cdm = (ConnectedDevicesManager)values[0];
                    // Recorded separately, although retval already requires the same logger
                    // connection.
                    IsPortableLoggerConnected = cdm.Logger.IsConnected;
                    if (cdm.ConnectionStatus == ConnectionStatus.Active &&  cdm.Logger.IsConnected && cdm.IPackPresent())
                        retval = true;
                }
                if (values[1] != null && values[1] != DependencyProperty.UnsetValue)
                {
                    frequency = (FrequencyInterval)values[1];
                }

                //If the i-Pack must be enabled for success, check both the interval and the i-Pack
                //testing is enabled.
                if (IsPortableLoggerConnected && retval)
                {
                    if (MustBeEnabled)
                    {
                        if (frequency != FrequencyInterval.Disabled)
                            return true;
                    }
                    else if (!MustBeEnabled)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
                return false;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
