/*
 * Turns a cached flag into a background brush, inverting the flag first when IsReversed is set. An
 * effective true gives the application resource ReadOnlyBackground; false gives a new White brush.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
    public class IsCachedToBackgroundColorConverter : IValueConverter
    {
        public bool IsReversed { get; set; }

        public object Convert(object isCached, Type targetType, object parameter, CultureInfo culture)
        {
            SolidColorBrush solidColor = new SolidColorBrush(Colors.White);
            try
            {
                // A null or non-bool input throws on this cast, so the catch tracks it and returns
                // null instead of a brush.
                var cached = (bool)isCached;

                if (IsReversed)
                {
                    cached = !cached;
                }

                if (cached)
                {
                    // A resource of another type fails this cast and leads to null through the
                    // catch.
                    solidColor = (SolidColorBrush)Application.Current.Resources["ReadOnlyBackground"];
                }
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
                return null;
            }
            return solidColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
