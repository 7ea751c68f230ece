/*
 * Formats a nullable DateTime as month-day-year with a 24-hour time. It shows the literal text
 * "Infinite" for SVConstants.MAX_DATE, and an empty string for null or on failure.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Belmeto.LoggerApp.SymPro.Models;


namespace Belmeto.LoggerApp.SymPro.Wpf.Converters {
    public class HistoryDateToStringConverter : IValueConverter {
        public object Convert(object value, Type targetType,
                              object parameter, CultureInfo culture) {
            try {
                DateTime? date = value as DateTime?;

                if (!date.HasValue) {
                    return string.Empty;
                }

                if (date == Belmeto.SymProCommon.SVConstants.MAX_DATE) {
                    return "Infinite";
                }


                // No format provider is passed, so each ':' becomes the current culture's time
                // separator.
                return date.Value.ToString("MM-dd-yyyy HH:mm:ss");
              
            } catch (Exception ex) {
                App.AnalyticsMonitor.TrackException(ex);
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType,
                                  object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
