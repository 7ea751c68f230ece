/*
 * One-way WPF binding converter that negates a value convertible to bool. Anything that fails
 * conversion gives null, and converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace iPackAccessDemoClient
{
    public class BoolInverseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Convert.ToBoolean accepts bool, "True"/"False" text and numbers. For example, 0
                // becomes false and is returned as true.
                return !((bool)System.Convert.ToBoolean(value, CultureInfo.InvariantCulture));
            }
            catch
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
