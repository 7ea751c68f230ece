/*
 * Formats a nullable DateTime for display, using a format string looked up by name on SVConstants.
 * A null date gives the localized "Never" text when ShowNever is set, and an empty string
 * otherwise.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Belmeto.LoggerApp.SymPro.Managers;

using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
    public class DateTimeToAPIStringConverter : IValueConverter
    {
        public bool ShowNever { get; set; }

        public object Convert(object value, Type targetType,
                              object parameter, CultureInfo culture) {
            try
            {
                DateTime? date = value as DateTime?;

                if (!date.HasValue && ShowNever)
                {
                    return App.GetUIString("Never", false);
                }

                if (!date.HasValue)
                {
                    return string.Empty;
                }

                // The ConverterParameter must name a public static string field of SVConstants. A
                // null parameter or an unknown name throws here, and the catch reports it to
                // analytics before returning null.
                string format = (string)typeof(SVConstants).GetField(parameter.ToString()).GetValue(null);

                return date.Value.ToString(format);
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType,
                                  object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
