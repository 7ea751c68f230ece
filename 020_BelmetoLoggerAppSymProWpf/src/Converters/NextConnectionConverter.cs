/*
 * Builds the next-connection text from four bound values: a ConnectedDevicesManager, a
 * ConnectionDescriptor, a flag choosing logger-local or PC-local time, and a time zone offset in
 * hours. With a start time, the first line is that time and the second describes the protocol: a
 * listening duration for outbound TCP and an inbound note for inbound TCP. Protocol None replaces
 * the whole text. Without a start, the text reports a locked logger or no expected connection. Any
 * exception is tracked, and the converter then returns the boolean false instead of a string.
 */
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Models;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Interfaces;
using Belmeto.SymProCommon.Objects;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
    public class NextConnectionConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string retVal = string.Empty;
            try
            {
                //if values[2] == true, convert to local time on logger; local time on PC otherwise
                if (values[0] != DependencyProperty.UnsetValue &&
                    values[1] != DependencyProperty.UnsetValue &&
                    values[2] != DependencyProperty.UnsetValue &&
                    values[3] != DependencyProperty.UnsetValue)
                {
                    // A hard cast: a non-null value of another type throws and gives false through
                    // the catch. Null passes and is tested before use.
                    ConnectedDevicesManager connectedDevices = (ConnectedDevicesManager)values[0];
                    ConnectionDescriptor connection = values[1] as ConnectionDescriptor;
                    bool isLoggerTime = System.Convert.ToBoolean(values[2], System.Globalization.CultureInfo.InvariantCulture);
                    // ToDecimal of null gives 0, so a null offset shows the start unshifted in
                    // logger time.
                    decimal timeZoneOffset = System.Convert.ToDecimal(values[3]);
                    if (connection != null && connection.Start != null)
                    {
                        //Connection will either be local to the logger or local to the location
                        if (isLoggerTime)
                        {
                            // Convert.ToInt32 on a decimal rounds half to even. So 5.5 gives hours
                            // 6 and minutes (5.5 - 6) * 60 = -30, and TimeSpan(6, -30, 0) is still
                            // 5:30. Likewise -3.5 gives -4 and 30, which is -3:30.
                            int hours = System.Convert.ToInt32(timeZoneOffset);
                            int minutes = System.Convert.ToInt32((timeZoneOffset - System.Convert.ToInt32(timeZoneOffset)) * 60);
                            TimeSpan ts = new TimeSpan(hours, minutes, 0);
                            retVal = (connection.Start.Value + ts).ToString("yyyy-MM-dd HH:mm");
                        }
                        else
                        {
                            retVal = (connection.Start.Value.ToLocalTime()).ToString("yyyy-MM-dd HH:mm");
                        }

                        switch (connection.Protocol)
                        {
                            case ConnectionProtocol.TcpOut:
                                // DurationSec 0 means listening with no end. Other durations show
                                // minutes below one hour, hours up to twelve, and continuous
                                // listening beyond that.
                                TimeSpan span = TimeSpan.FromSeconds(connection.DurationSec);
                                if (connection.DurationSec == 0)
                                {
                                    retVal += "\r\n" + App.GetUIString("ListeningContinuously", false);
                                }
                                else if (span < TimeSpan.FromMinutes(60))
                                {

                                    // Only span.Minutes is shown, so 1800 seconds gives 30 and any
                                    // leftover seconds are dropped.
                                    retVal += "\r\n" + App.GetUIString("ListenFor", false) + " " + span.Minutes.ToString() + " " + App.GetUIString("Minutes", false);
                                }
                                else if (span <= TimeSpan.FromMinutes(12 * 60))
                                {
                                    // span.Hours drops the remaining minutes. So 5400 seconds
                                    // shows 1 with the plural Hours label, because 90 minutes
                                    // exceeds one hour, while exactly 3600 seconds shows 1 Hour.
                                    retVal += "\r\n" + App.GetUIString("ListenFor", false) + " " + span.Hours.ToString() + " " +
                                        ((span > TimeSpan.FromMinutes(60)) ? App.GetUIString("Hours", false) : App.GetUIString("Hour", false));
                                }
                                else
                                {
                                    retVal += "\r\n" + App.GetUIString("ListeningContinuously", false);
                                }
                                break;
                            case ConnectionProtocol.TcpIn:
                                retVal += "\r\n" + App.GetUIString("Inbound", false);
                                break;
                            case ConnectionProtocol.None:
                                // This assigns rather than appends, so protocol None discards the
                                // start time already formatted.
                                retVal = App.GetUIString("NoneExpected", false);
                                break;
                        }
                    }
                    else if (connectedDevices != null && connectedDevices.HasLogger() && !connectedDevices.Logger.Descriptor.Authenticated)
                    {
                        // Reached only when there is no start. An unauthenticated logger takes
                        // priority over protocol None.
                        retVal = App.GetUIString("LoggerLocked", false);
                    }
                    else if (connection != null && connection.Protocol == ConnectionProtocol.None)
                    {
                        retVal = App.GetUIString("NoneExpected", false);
                    }
                }
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
                // Returns a bool here, unlike the string returned on every other path.
                return false;
            }
            return retVal;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
