/*
 * Converts a bound value into a brush. The value is read as a boolean, and a SolidColorBrush of
 * TrueColor or FalseColor is returned. Colors left unset fall back to green and red. Conversion
 * runs one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
    public class BoolToColorConverter : IValueConverter
    {
        public Color TrueColor { get; set; }

        public Color FalseColor { get; set; }


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // default(Color) has every channel at zero, so a color explicitly set to fully
                // transparent black is treated as unset and replaced.
                if (TrueColor == default(Color))
                {
                    TrueColor = Colors.Green;
                }

                if (FalseColor == default(Color))
                {
                    FalseColor = Colors.Red;
                }

                // Strings such as "True" and "False" and nonzero numbers convert. Any other string
                // throws and is handled by the catch below.
                bool status = System.Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                SolidColorBrush color;
                if (status)
                {
                    color = new SolidColorBrush(TrueColor);
                }
                else
                {
                    color = new SolidColorBrush(FalseColor);
                }


                return color;
            }
            catch (Exception e)
            {
                // On failure, the exception is tracked and null is returned, so the binding gets
                // no brush.
                App.AnalyticsMonitor.TrackException(e);
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
