/*
 * Builds the last-connection column header: the localized LastConnection label, then a second line
 * naming logger local time when the bound value converts to true, or PC local time otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
    public class LastConnectionHeaderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string retVal = App.GetUIString("LastConnection", false);
            try
            {
                // A value that cannot convert to bool throws, so the catch returns the bare label
                // with no second line.
                if (System.Convert.ToBoolean(value, CultureInfo.InvariantCulture))
                {
                    retVal += string.Format("\r\n({0})", App.GetUIString("LoggerLocalTime", false));
                }
                else
                {
                    retVal += string.Format("\r\n({0})", App.GetUIString("PcLocalTime", false));
                }
            }
            catch (Exception exc)
            {
                App.AnalyticsMonitor.TrackException(exc);
            }
            return retVal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
