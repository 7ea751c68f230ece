/*
 * Combines two bool inputs from a multi-binding with OR, or with AND when AndOperator is set. The
 * result is then inverted if IsReversed is set. Missing or unset inputs count as false.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    public class LogicOrTwoBooleansConverter : IMultiValueConverter
    {
        public bool IsReversed { get; set; }

        public bool AndOperator { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool button = false;
            bool bulk = false;

            try
            {
                if (values[0] != null && values[0] != DependencyProperty.UnsetValue)
                {
                    button = (Boolean)values[0];
                }

                if (values[1] != null && values[1] != DependencyProperty.UnsetValue)
                {
                    bulk = (Boolean)values[1];
                }
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
            }

            bool ret = button || bulk;
            // AND replaces the OR result rather than adding to it. For example, inputs true and
            // false give true by default, false with AndOperator, and true with both AndOperator
            // and IsReversed.
            if (AndOperator) ret = button && bulk;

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
