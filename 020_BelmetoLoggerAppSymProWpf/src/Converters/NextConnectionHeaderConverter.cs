/*
 * Builds the next-connection column header: the localized Connection label, then a second line
 * naming logger local time when the bound value converts to true, or PC local time otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
    public class NextConnectionHeaderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string retVal = App.GetUIString("Connection", false);
            try
            {
                // If the value cannot convert to bool, the exception is tracked and only the bare
                // label is returned.
                if (System.Convert.ToBoolean(value, CultureInfo.InvariantCulture))
                {
                    retVal += string.Format("\r\n({0})", App.GetUIString("LoggerLocalTime", false));
                }
                else
                {
                    retVal += string.Format("\r\n({0})", App.GetUIString("PcLocalTime", false));
                }
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
            }
            return retVal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
