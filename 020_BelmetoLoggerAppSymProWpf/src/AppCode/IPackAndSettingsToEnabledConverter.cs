/*
 * Enables a control only when the settings are complete. That means: an active connection with an
 * iPack present (values[0]), a frequency interval that is not Disable (values[2]), a non-empty
 * name (values[3]) and log interval text that parses to a non-zero ushort (values[4]). A cached
 * logger disables the control before any other input is read. values[1] is not read, and any
 * exception is logged and yields false.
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
    public class IPackAndSettingsToEnabledConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool iPackConnected = false;
            FrequencyInterval intervalValue = FrequencyInterval.Disable;
            string nameValue = string.Empty;
            ushort logIntervalValue = 0;

            try
            {
                // iPack Connected
                if (values[0] != null && values[0] != DependencyProperty.UnsetValue)
                {
                    var connectedDevices = (ConnectedDevicesManager)values[0];
                    if(connectedDevices.Logger.IsCached)
                    {
                        return false;
                    }

                    if (connectedDevices.ConnectionStatus == ConnectionStatus.Active && connectedDevices.IPackPresent())
                    {
                        iPackConnected = true;
                    }
                }

                // Frequency Interval
                if (values[2] != null && values[2] != DependencyProperty.UnsetValue)
                {
                    intervalValue = (FrequencyInterval)values[2];
                }

                // Name
                if (values[3] != null && values[3] != DependencyProperty.UnsetValue)
                {
                    nameValue = (string)values[3];
                }

                // Log Interval
                if (values[4] != null && values[4] != DependencyProperty.UnsetValue)
                {
                    // TryParse leaves 0 for text that is empty, non-numeric or above 65535, which
                    // fails the "> 0" test below. For example, "60" parses to 60 and passes.
                    ushort.TryParse((string)values[4], out logIntervalValue);
                }


                if (iPackConnected && intervalValue != FrequencyInterval.Disable && !string.IsNullOrEmpty(nameValue) && logIntervalValue > 0 && logIntervalValue <= 65535) { return true; }
                else { return false; }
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
