/*
 * Decides whether a control is enabled from three inputs: the connection manager in values[0], a
 * frequency interval in values[2] and an optional bool in values[3]. Enabling requires an Active
 * connection, a connected logger, a present iPack and a true bool. When MustBeEnabled is set, the
 * interval must also not be Disable. values[1] is not read, and any cast failure is logged and
 * gives false.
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
    public class IPackAndNotTestingToEnabledConverter : IMultiValueConverter
    {
        /// <summary>
        /// When set, a Disable frequency interval blocks enabling.
        /// </summary>
        public bool MustBeEnabled { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool status = false;
            FrequencyInterval intervalValue = FrequencyInterval.Disable;
            // Defaults to true, so a binding that supplies only three values is not blocked by the
            // fourth condition.
            bool downloadInProgress = true;

            try
            {
                // iPack Connected and communication started
                if (values[0] != null && values[0] != DependencyProperty.UnsetValue)
                {
                    var connectedDevices = (ConnectedDevicesManager)values[0];
                    if (connectedDevices.ConnectionStatus == ConnectionStatus.Active && connectedDevices.Logger.IsConnected && connectedDevices.IPackPresent())
                    {
                        status = true;
                    }
                }

                // Frequency Interval
                if (values[2] != null && values[2] != DependencyProperty.UnsetValue)
                {
                    intervalValue = (FrequencyInterval)values[2];
                }

                if (values.Length > 3 && values[3] != null && values[3] != DependencyProperty.UnsetValue)
                {
                    downloadInProgress = (bool)values[3];
                }
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
                return false;
            }

            // Example: with an active connection and an iPack present, interval Disable gives
            // false when MustBeEnabled is true, and true when it is false.
            if (status && MustBeEnabled && intervalValue != FrequencyInterval.Disable && downloadInProgress) { return true; }
            else if (status && !MustBeEnabled && downloadInProgress) { return true; }
            else { return false; }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
