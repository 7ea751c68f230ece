/*
 * Picks a display colour from a `ConnectedDevicesManager`'s `ConnectionStatus`. It returns a
 * `Color` struct rather than a brush, so the binding target must accept a `Color`. Null input, or
 * any exception (logged), falls back to gray.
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
    /// Converts a connection status to a color
    /// </summary>
    public class ConnectStatusToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var myDefaultColor = new SolidColorBrush(Colors.Gray);

            try
            {
                // A null value skips the switch and reaches the gray fallback. A value of another
                // type fails the cast, is logged, and also ends in gray.
                if (value != null)
                    switch (((ConnectedDevicesManager)value).ConnectionStatus)
                    {
                        case ConnectionStatus.Active:
                            // `BrushConverter` parses the hex text into a `SolidColorBrush`, and
                            // only its `Color` is returned.
                            return ((SolidColorBrush)(new BrushConverter().ConvertFrom("#00FF00"))).Color;
                        // Disconnected, Available and Unknown share one colour.
                        case ConnectionStatus.Disconnected:
                        case ConnectionStatus.Available:
                        case ConnectionStatus.Unknown:
                            return ((SolidColorBrush)(new BrushConverter().ConvertFrom("#999999"))).Color;
                        case ConnectionStatus.InUse:
                            return ((SolidColorBrush)(new BrushConverter().ConvertFrom("#FF3300"))).Color;
                        // Any status not listed above gets a transparent colour rather than the
                        // gray fallback.
                        default:
                            return new SolidColorBrush(Colors.Transparent).Color;
                    }
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
            }

            return myDefaultColor.Color;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
