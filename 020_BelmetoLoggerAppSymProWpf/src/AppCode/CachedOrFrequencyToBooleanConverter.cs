/*
 * Combines a frequency interval and a boolean flag from a WPF multi-binding into one flag. The
 * result is true when values[0] is FrequencyInterval.Disable or values[1] is true, and IsReversed
 * can invert it. Null or unset inputs count as false.
 */
using Belmeto.SymProCommon;
using System;
using System.Windows;
using System.Windows.Data;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    public class CachedOrFrequencyToBooleanConverter : IMultiValueConverter
    {
        /// <summary>
        /// When set, the final result is negated, so a Disable interval with a false flag gives
        /// false instead of true.
        /// </summary>
        public bool IsReversed { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool button = false;
            bool frequency = false;

            try
            {
                if (values[0] != null && values[0] != DependencyProperty.UnsetValue)
                {
                    FrequencyInterval intervalvalue = (FrequencyInterval)values[0];

                    frequency = intervalvalue == FrequencyInterval.Disable;
                }

                if (values[1] != null && values[1] != DependencyProperty.UnsetValue)
                {
                    button = (Boolean)values[1];
                }
            }
            catch (Exception ex)
            {
                // After a failed cast the exception is logged, but a result is still returned. Any
                // input not yet read stays false.
                App.AnalyticsMonitor.TrackException(ex);
            }

            bool ret = button || frequency;

            if (IsReversed)
            {
                ret = !ret;
            }

            return ret;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
