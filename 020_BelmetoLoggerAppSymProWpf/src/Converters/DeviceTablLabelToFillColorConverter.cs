/*
 * Picks the fill color for a device tab label from four bound values: two strings compared for
 * equality, a ConnectedDevicesManager, and a bool flag. It returns a Color, not a brush. The color
 * is gray by default, white when the tab is usable and black when the two strings match. If an
 * exception occurs, it is reported and the color reached so far is returned.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Belmeto.LoggerApp.SymPro.Managers;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters {

    public class DeviceTablLabelToFillColorConverter : IMultiValueConverter {

        public object Convert(object[] values, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture) {
            SolidColorBrush newColor = new SolidColorBrush(Colors.Gray);

            try
            {
                // When values[3] is a false bool, the device is not consulted: the label is white,
                // or black if values[0] and values[1] match. A true, null or unset flag falls
                // through to the device check instead.
                if (values[3] != DependencyProperty.UnsetValue && values[3] != null && !(bool)values[3])
                {
                    newColor = new SolidColorBrush(Colors.White);

                    // Two null or non-string values also compare equal here, since each side
                    // becomes a null string and that still gives black.
                    if (values[0] != DependencyProperty.UnsetValue && values[1] != DependencyProperty.UnsetValue && values[0] as string == values[1] as string)
                    {
                        newColor = new SolidColorBrush(Colors.Black);
                    }
                }
                else 
                if (values[2] != DependencyProperty.UnsetValue && values[2] != null) {
                    
                    var newDevice = (ConnectedDevicesManager)values[2];

                    // The label turns white if the connection is active or cached data is
                    // available. Otherwise it stays gray unless the match check below turns it
                    // black.
                    if (newDevice.ConnectionStatus == ConnectionStatus.Active || newDevice.CachedData.Available) {
                        newColor = new SolidColorBrush(Colors.White);
                    }

                    // The match check runs after the device check, so black overrides both white
                    // and gray.
                    if (values[0] != DependencyProperty.UnsetValue && values[1] != DependencyProperty.UnsetValue && values[0] as string == values[1] as string) {
                        newColor = new SolidColorBrush(Colors.Black);
                    }
                }
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
            }


            return newColor.Color;
        }

        public object[] ConvertBack(object value, Type[] targetTypes,
                                    object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
