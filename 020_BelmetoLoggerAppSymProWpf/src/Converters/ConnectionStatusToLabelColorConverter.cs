/*
 * Chooses a label colour from a `ConnectedDevicesManager` in `values[0]` and a bool flag in
 * `values[1]`. The result is gray only when the flag is true and the device is not Active. Every
 * other case, including unset, null or failing inputs, gives white. Like the other colour
 * converters, it returns a `Color` struct rather than a brush.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Belmeto.LoggerApp.SymPro.Managers;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
    /// <summary>
    /// Converts connection status to label color
    /// </summary>
    public class ConnectionStatusToLabelColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            var myDefaultValue = new SolidColorBrush(Colors.White);

            try
            {
                // The `&&` chain tests the unset and null cases before the casts. A non-bool flag
                // or a non-manager value throws, is logged, and yields white.
                if (values[1] != DependencyProperty.UnsetValue && values[1] != null && (bool)values[1] &&
                    values[0] != DependencyProperty.UnsetValue && values[0] != null &&
                    ((ConnectedDevicesManager)values[0]).ConnectionStatus != ConnectionStatus.Active)
                {
                    return new SolidColorBrush(Colors.Gray).Color;
                }
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
            }

            return myDefaultValue.Color;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                                    System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
