/*
 * Collapses a control for the Vane, SCMVaneToneADC and MaxGust data types and shows it for every
 * other type. Missing input and conversion failures both leave it visible.
 */
using System;
using System.Windows;
using System.Windows.Data;

using Belmeto.LoggerApp.SymPro.Models.Logger;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
    public class HideVaneModeVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || value == DependencyProperty.UnsetValue) {
                return Visibility.Visible;
            }


            try {
                SVDataType dataType;

                // A boxed short cannot be unboxed straight into the enum, so it is first unboxed
                // as short and then narrowed to byte. Values above 255 wrap, so 300 becomes 44.
                if (value is short) {
                    dataType = (SVDataType)((byte)(short)value);
                } else {
                    // Any other boxed value must be the enum itself or its exact underlying type.
                    // Otherwise the cast throws and the catch returns Visible.
                    dataType = (SVDataType)value;
                }

                switch (dataType) {
                    case SVDataType.Vane:
                    case SVDataType.SCMVaneToneADC:
                    case SVDataType.MaxGust:
                        return Visibility.Collapsed;
                }


            } catch (Exception ex) {
                App.AnalyticsMonitor.TrackException(ex);
                return Visibility.Visible;
            }

            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
