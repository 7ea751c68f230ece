/*
 * Combines two bound booleans with OR, or with AND when AndOperator is set, and then inverts the
 * result when IsReversed is set.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
    public class LogicOrTwoBooleansConverter : IMultiValueConverter
    {
        public bool IsReversed { get; set; }
        public bool AndOperator { get; set; }
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool one = false;
            bool two = false;
            try
            {
                // Null or unset inputs count as false. A non-bool input throws, is tracked, and
                // leaves that input and any later one false.
                if (values[0] != null && values[0] != DependencyProperty.UnsetValue)
                {
                    one = (bool)values[0];
                }
                if (values[1] != null && values[1] != DependencyProperty.UnsetValue)
                {
                    two = (bool)values[1];
                }

            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
            }
            bool boolean = one || two;
            if (AndOperator)
            {
                // Example with one true and two false: OR gives true and AND gives false, and
                // IsReversed turns these into false and true.
                boolean = one && two;
            }
            if (this.IsReversed)
            {
                boolean = !boolean;
            }
            return boolean;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
