/*
 * Formats a history date as month-day-year with 24-hour time. The SVConstants.MAX_DATE sentinel is
 * shown as "Infinite". Null input, or any error, returns an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Belmeto.SymProCommon;
using System.Windows;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    public class HistoryDateToStringConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                DateTime? date = value as DateTime?;
                if (!date.HasValue)
                {
                    return string.Empty;
                }

                // Only a value exactly equal to MAX_DATE is shown as "Infinite"; every other date
                // is formatted.
                if (date == SymProCommon.SVConstants.MAX_DATE)
                {
                    return "Infinite";
                }

                // The fixed pattern ignores the culture argument, so the field order is the same
                // for every user locale.
                return date.Value.ToString("MM-dd-yyyy HH:mm:ss");
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
