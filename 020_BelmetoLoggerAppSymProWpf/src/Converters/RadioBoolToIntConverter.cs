/*
 * Links radio buttons to a ConnectionProtocol value. Convert checks a button when the bound
 * protocol equals the one named by the converter parameter. ConvertBack turns a newly checked
 * button into its protocol. Parse failures and null inputs are tracked and return null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
    public class RadioBoolToIntConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Both sides go through ToString and Enum.Parse, so the parameter may be a member
                // name or numeric text. A null value or parameter throws on ToString.
                var myValue = (ConnectionProtocol) Enum.Parse(typeof (ConnectionProtocol), value.ToString());
                var myParam = (ConnectionProtocol) Enum.Parse(typeof (ConnectionProtocol), parameter.ToString());
                // The result is a bool that sets the button's checked state.
                return myValue == myParam;
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // An unchecked button writes nothing back, so only the newly checked button
                // sets the protocol.
                if (false.Equals(value))
                {
                    return Binding.DoNothing;
                }
                // Maps back to TcpOut only for a TcpOut parameter; every other parameter
                // gives TcpIn.
                return ((ConnectionProtocol) Enum.Parse(typeof (ConnectionProtocol), parameter.ToString()) ==
                        ConnectionProtocol.TcpOut)
                    ? ConnectionProtocol.TcpOut
                    : ConnectionProtocol.TcpIn;
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
                return null;
            }
        }
    }
}
