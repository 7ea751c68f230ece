/*
 * Decides whether an iPack test control is enabled from the connection manager in values[0] and
 * the frequency interval in values[1]. Enabling requires a connected logger, an Active connection
 * and a present iPack. When MustBeEnabled is set, the interval must also not be Disable. Missing
 * inputs keep defaults that disable the control, and exceptions are logged and return false.
 */
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    public class IPackTestingEnabledConverter : IMultiValueConverter
    {
        public bool MustBeEnabled { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool iPackConnected = false;
            bool cached = false;
            FrequencyInterval intervalValue = FrequencyInterval.Disable;

            try
            {
                // iPack Connected and communication started
                if (values[0] != null && values[0] != DependencyProperty.UnsetValue)
                {
                    var connectedDevices = (ConnectedDevicesManager)values[0];
                    // The variable named cached holds the logger's IsConnected flag, so both
                    // return conditions below depend on the logger being connected.
                    cached = connectedDevices.Logger.IsConnected;
                    if (connectedDevices.ConnectionStatus == ConnectionStatus.Active && connectedDevices.Logger.IsConnected && connectedDevices.IPackPresent())
                    {
                        iPackConnected = true;
                    }
                }

                // Frequency Interval
                if (values[1] != null && values[1] != DependencyProperty.UnsetValue)
                {
                    intervalValue = (FrequencyInterval)values[1];
                }
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
                return false;
            }

            // Example: with everything connected and interval Disable, the result is false when
            // MustBeEnabled is true and true when MustBeEnabled is false.
            if (cached && iPackConnected && MustBeEnabled && intervalValue != FrequencyInterval.Disable) {  return true; }
            else if (cached && iPackConnected && !MustBeEnabled) { return true; }
            else { return false; }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
