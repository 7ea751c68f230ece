using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
    /// <summary>
    /// Shows a control only for the three single-value analog data types listed in the switch.
    /// Every other data type, the single vane among them, collapses it.
    /// </summary>
    public class DataTypeIsAnalogNotVaneToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Visibility retVal = Visibility.Collapsed;

            try
            {
                // The unboxing cast throws unless the value is a boxed SVDataType, and null throws
                // as well. That failure is tracked and the converter returns null instead of a
                // Visibility.
                SVDataType dataType = (SVDataType)value;

                switch (dataType)
                {
                    case SVDataType.SingleScalar:
                    case SVDataType.SingleScalarPacket:
                    case SVDataType.SingleScalarTilt:
                        retVal = Visibility.Visible;
                        break;
                }

            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
                return null;
            }

            return retVal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
