/*
 * Formats a nullable DateTime for display. The format string is read by reflection from the static
 * SVConstants field whose name is given as the converter parameter. A null value gives the
 * localized "Never" text when ShowNever is set, and an empty string otherwise.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    public class DateTimeToAPIStringConverter : IValueConverter
    {
        public bool ShowNever { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                DateTime? date = value as DateTime?;
                if (!date.HasValue && ShowNever)
                {
                    return App.GetUIString("Never");
                }

                if (!date.HasValue)
                {
                    return string.Empty;
                }

                // The parameter must name an existing field. A missing parameter or unknown field
                // name throws, and the catch below then returns null.
                string format = (string)typeof(SVConstants).GetField(parameter.ToString()).GetValue(null);

                return date.Value.ToString(format);
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
