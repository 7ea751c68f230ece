/*
 * Shows an element only when every bound value is a true boolean. Any unset, null or false value
 * collapses it, and an empty value list leaves it visible.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
    public class NBoolToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Visibility visible = Visibility.Visible;
            // The unset and null checks run first, so the bool cast only sees real values. A
            // non-bool value still throws, since nothing here catches.
            if (values.Any(v => v == DependencyProperty.UnsetValue) ||
                values.Any(v => v == null) ||
                values.Any(v => !(bool)v))
            {
                visible = Visibility.Collapsed;
            }
            return visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
