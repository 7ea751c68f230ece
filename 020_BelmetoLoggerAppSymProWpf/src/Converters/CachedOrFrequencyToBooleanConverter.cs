/*
 * Merges two bound values into one boolean. The result is true when the first value, a
 * FrequencyInterval, is Point or the second value is true. IsReversed inverts the result.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Belmeto.LoggerApp.SymPro.Wpf;
using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
    public class CachedOrFrequencyToBooleanConverter : IMultiValueConverter
    {
        public bool IsReversed { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool isCached = false;
            bool frequencyIsPoint = false;
            try
            {
                // A null or UnsetValue entry, such as an unresolved binding, leaves its flag at
                // false.
                if (values[0] != null && values[0] != DependencyProperty.UnsetValue)
                    frequencyIsPoint = ((FrequencyInterval)values[0]) == FrequencyInterval.Point;

                if (values[1] != null && values[1] != DependencyProperty.UnsetValue)
                    isCached = (bool)values[1];
            }
            catch (Exception e)
            {
                // A failed cast is only tracked. If the first cast throws, values[1] is never read
                // and isCached stays false.
                App.AnalyticsMonitor.TrackException(e);
            }
            // Example: with a non-Point frequency and cached true, the result is true, or false
            // when IsReversed is set.
            var retVal = (isCached || frequencyIsPoint);
            if (IsReversed)
                retVal = !retVal;
            return retVal;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
