/*
 * Binding converter for radio buttons bound to an enum. The converter parameter names one enum
 * member. Convert reports whether the bound value is that member, and ConvertBack returns that
 * member when the button is checked.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace iPackAccessDemoClient
{
    public class EnumBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var parameterString = parameter as string;
            if (parameterString == null)
                return DependencyProperty.UnsetValue;

            // Values that are not a defined member, such as an out-of-range number, give
            // UnsetValue. A null value throws at GetType.
            if (Enum.IsDefined(value.GetType(), value) == false)
                return DependencyProperty.UnsetValue;

            // Example: value Mode.B with parameter "B" gives true. A parameter that is not a
            // member name makes Enum.Parse throw.
            var parameterValue = Enum.Parse(value.GetType(), parameterString);

            return parameterValue.Equals(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unchecking a button leaves the source unchanged; only the newly checked button
            // writes its member.
            if (value is bool && !(bool)value)
                return Binding.DoNothing;

            var parameterString = parameter as string;
            if (parameterString != null)
                return Enum.Parse(targetType, parameterString);

            return DependencyProperty.UnsetValue;
        }
    }
}
