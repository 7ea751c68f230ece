/*
 * Maps a numeric status to a brush: 1 gives DirtyColor, 2 gives InvalidColor and any other number
 * gives DefaultColor. Colors not set in XAML fall back to transparent, orange and red.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters {
    public class DirtyValidStatusToColorConverter : IValueConverter {
        public Color DefaultColor { get; set; }

        public Color DirtyColor { get; set; }

        public Color InvalidColor { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {

            try {
                // Any value convertible to short works: the string "2" or a byte 2 both give the
                // invalid brush. A value that cannot convert, or is outside the range of short,
                // throws; the catch tracks it and returns null.
                short status = System.Convert.ToInt16(value, CultureInfo.InvariantCulture);


                // Each fallback is written back into its property on the first call. A color set
                // to exactly default(Color) counts as unset and is replaced.
                if (DefaultColor == default(Color)) {
                    DefaultColor = Colors.Transparent;
                }

                if (DirtyColor == default(Color)) {
                    DirtyColor = Colors.Orange;
                }

                if (InvalidColor == default(Color)) {
                    InvalidColor = Colors.Red;
                }

                if (status == 1) {
                    return new SolidColorBrush(DirtyColor);

                } else if (status == 2) {
                    return new SolidColorBrush(InvalidColor);
                }

                return new SolidColorBrush(DefaultColor);

            } catch (Exception ex) {
                App.AnalyticsMonitor.TrackException(ex);
                return null;
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
