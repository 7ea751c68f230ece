/*
 * Builds the last-connection text from three bound values: a CommonDescriptor, a flag choosing
 * logger-local or PC-local time, and an optional LoggerManager. The connection start is formatted
 * as yyyy-MM-dd HH:mm. A second line then adds a battery voltage, taken from the live manager when
 * there is one and from the stored main-battery reading otherwise. A missing descriptor, location
 * or start, or any exception, leaves an empty string.
 */
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.SymProCommon.Objects;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
    public class LastConnectionConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string retVal = string.Empty;
            try
            {
                //if values[1] == true, convert to local time on logger; local time on PC otherwise
                if (values[0] != DependencyProperty.UnsetValue && values[1] != DependencyProperty.UnsetValue)
                {
                    CommonDescriptor com = values[0] as CommonDescriptor;
                    // ToBoolean accepts a bool, a True or False string, or a number, and null
                    // gives false.
                    bool isLoggerTime = System.Convert.ToBoolean(values[1], System.Globalization.CultureInfo.InvariantCulture);
                    // No unset check is made here. The as cast turns an unset value into null,
                    // which selects the stored battery reading below.
                    LoggerManager loggerManager = values[2] as LoggerManager;
                    if (com?.Location != null && com.LastConnection?.Start != null)
                    {
                        //Connection will either be local to the logger or local to the location

                        if (isLoggerTime)
                        {
                            // The offset is a fractional hour count split into hours and minutes.
                            // For example, 5.5 gives hours ToInt32(5.5) = 6 by round-half-to-even,
                            // and minutes (5.5 - 6) * 60 = -30; 6 h - 30 min still totals 5:30.
                            int hours = System.Convert.ToInt32(com.Location.TimeZoneOffset);
                            int minutes = System.Convert.ToInt32((com.Location.TimeZoneOffset - (double)System.Convert.ToInt32(com.Location.TimeZoneOffset)) * 60);

                            TimeSpan ts = new TimeSpan(hours, minutes, 0);
                            // Adding the offset gives logger-local time only if the stored start
                            // is UTC. ToLocalTime below likewise treats an Unspecified start as
                            // UTC.
                            retVal = (com.LastConnection.Start.Value + ts).ToString("yyyy-MM-dd HH:mm");
                        }
                        else
                        {
                            retVal = (com.LastConnection.Start.Value.ToLocalTime()).ToString("yyyy-MM-dd HH:mm");
                        }

                        if (loggerManager != null)
                        {
                            // The live descriptor voltage takes priority over the stored reading,
                            // and n1 rounds it to one decimal place.
                            float voltage = (float)loggerManager.Descriptor.BatteryVoltage;
                            retVal += string.Format("\r\n{0:n1} {1}", voltage, App.GetUIString("VoltsAbbrev", false));
                        }
                        else if (com.LastConnection.MainBattery != null)
                        {
                            // The stored reading is in tenths of a volt, so 127 becomes 12.7f and
                            // prints as 12.7.
                            float voltage = com.LastConnection.MainBattery.Value / 10f;
                            retVal += string.Format("\r\n{0:n1} {1}", voltage, App.GetUIString("VoltsAbbrev", false));
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                App.AnalyticsMonitor.TrackException(exc);
            }
            return retVal;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
