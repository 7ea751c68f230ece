using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using static Belmeto.SymProCommon.Enums;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    /// <summary>
    /// Used for AND functionality on multi-value bindings.
    /// </summary>
    public class NBoolToVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter implementation
        /// <summary>
        /// Return Visibility.Visible if all booleans are true.
        /// Return Visibility.Collapsed if any boolean is false or values are missing and unset.
        /// </summary>
        /// <param name="values">Set of booleans in bindings.</param>
        /// <param name="targetType">Type of target.</param>
        /// <param name="parameter">Optional parameters.</param>
        /// <param name="culture">Culture Info.</param>
        /// <returns>Visibility.</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Visible is the default, so an empty values array gives Visible.
            Visibility vis = Visibility.Visible;

            // Check if any of the bindings are missing.
            if (values.Any(v => v == DependencyProperty.UnsetValue)
                || values.Any(v => v == null) || values.Any(v => !(bool)v))
            {
                // Checks run in order so UnsetValue and null are caught before the bool cast; a
                // non-bool value still throws an InvalidCastException out of the converter.
                vis = Visibility.Collapsed;
            }
            return vis;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion

    }

    /// <summary>
    /// Converts a connection protocol to a radio button checked state and back.
    /// </summary>
    public class RadioBoolToIntConverter : IValueConverter
    {
        #region IValueConverter Implementation
        /// <summary>
        /// Convert form value in underlying object to property in dependency object.
        /// </summary>
        /// <param name="value">Dependency Property binding to value.</param>
        /// <param name="targetType">Type to create, if needed.</param>
        /// <param name="parameter">Optional parameter used to pass additional parameters.</param>
        /// <param name="culture">Local being used.</param>
        /// <returns>Dependency Property value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Parsing from ToString accepts either an enum value or its name as text, such as
                // a ConverterParameter string from XAML.
                var connType = (SVConnectionProtocol)Enum.Parse(typeof(SVConnectionProtocol), value.ToString());
                var checkValue = (SVConnectionProtocol)Enum.Parse(typeof(SVConnectionProtocol), parameter.ToString());

                // Returns a bool for the radio button's IsChecked: true only when the bound
                // protocol equals the parameter.
                return (connType == checkValue);
            }
            catch (Exception ex1)
            {
                App.AnalyticsMonitor.TrackException(ex1);
                return null;
            }
        }

        /// <summary>
        /// Convert from dependency property value to underlying value.
        /// </summary>
        /// <param name="value">Dependency Property value.</param>
        /// <param name="targetType">Type to create, if needed.</param>
        /// <param name="parameter">Optional parameter used to pass additional parameters.</param>
        /// <param name="culture">Local being used.</param>
        /// <returns>Underlying value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A null parameter throws here and returns null.
                var checkValue = (SVConnectionProtocol)Enum.Parse(typeof(SVConnectionProtocol), parameter.ToString());
                // Only two results: SerialOverTcp when the parameter names it, otherwise
                // LegacyNetworkDevice for any other protocol. An unchecked button writes nothing
                // back, so only the newly checked button sets the protocol.
                if (false.Equals(value))
                {
                    return Binding.DoNothing;
                }
                var retType = (checkValue == SVConnectionProtocol.SerialOverTcp) ? SVConnectionProtocol.SerialOverTcp : SVConnectionProtocol.LegacyNetworkDevice;
                return retType;
            }
            catch (Exception ex1)
            {
                App.AnalyticsMonitor.TrackException(ex1);
                return null;
            }
        }
        #endregion IValueConverter Implementation
    }

    /// <summary>
    /// Class converts a boolean value into a color. True = Green. False = Red (default values).
    /// Override values by using the TrueColor/FalseColor properties.
    /// </summary>
    public class BoolToColorConverter : IValueConverter
    {
        #region converter exposed properties

        /// <summary>
        /// Get or sets the color returned when the value is true.
        /// </summary>
        public Color TrueColor { get; set; }

        /// <summary>
        /// Get or sets the color returned when the value is false.
        /// </summary>
        public Color FalseColor { get; set; }

        #endregion

        #region IValueConverter Implementation
        /// <summary>
        /// Convert form value in underlying object to property in dependency object.
        /// </summary>
        /// <param name="value">Dependency Property binding to value.</param>
        /// <param name="targetType">Type to create, if needed.</param>
        /// <param name="parameter">Optional parameter used to pass additional parameters.</param>
        /// <param name="culture">Local being used.</param>
        /// <returns>Dependency Property value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // default(Color) is transparent black (all channels zero), so a colour explicitly
                // set to that is replaced by the default too.
                if (TrueColor == default( Color ))
                {
                    // The defaults are written back to the properties, so later calls skip these
                    // checks.
                    TrueColor = Colors.Green;
                }
                if (FalseColor == default( Color ))
                {
                    FalseColor = Colors.Red;
                }

                // Convert.ToBoolean takes a bool, a number (non-zero is true) or "True"/"False";
                // other text throws and gives null. A null value gives false and so FalseColor.
                return System.Convert.ToBoolean(value, CultureInfo.InvariantCulture) ? new SolidColorBrush(TrueColor) : new SolidColorBrush(FalseColor);
            }
            catch (Exception ex1)
            {
                App.AnalyticsMonitor.TrackException(ex1);
                return null;
            }
        }

        /// <summary>
        /// Convert from dependency property value to underlying value.
        /// </summary>
        /// <param name="value">Dependency Property value.</param>
        /// <param name="targetType">Type to create, if needed.</param>
        /// <param name="parameter">Optional parameter used to pass additional parameters.</param>
        /// <param name="culture">Local being used.</param>
        /// <returns>Underlying value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion IValueConverter Implementation
    }

    /// <summary>
    /// Class converts a dirty status into a color. 
    /// Dirty = Orange = 1
    /// Invalid = Red = 2
    /// Normal = Transparent = 0 (default values).
    /// Override values by using the DefaultColor/DirtyColor/InvalidColor properties.
    /// </summary>
    public class DirtyValidStatusToColorConverter : IValueConverter
    {
        #region converter exposed properties

        /// <summary>
        /// Get or sets the color returned when the value is normal (0).
        /// </summary>
        public Color DefaultColor { get; set; }

        /// <summary>
        /// Get or sets the color returned when the value is dirty (1).
        /// </summary>
        public Color DirtyColor { get; set; }

        /// <summary>
        /// Get or sets the color returned when the value is invalid (2).
        /// </summary>
        public Color InvalidColor { get; set; }

        #endregion

        #region IValueConverter Implementation
        /// <summary>
        /// Convert form value in underlying object to property in dependency object.
        /// </summary>
        /// <param name="value">Dependency Property binding to value.</param>
        /// <param name="targetType">Type to create, if needed.</param>
        /// <param name="parameter">Optional parameter used to pass additional parameters.</param>
        /// <param name="culture">Local being used.</param>
        /// <returns>Dependency Property value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Converting first means a non-numeric value, or one outside the Int16 range,
                // fails before any colour defaults are set.
                short val = System.Convert.ToInt16(value, CultureInfo.InvariantCulture);
                // A DefaultColor explicitly set to default(Color) is already transparent black,
                // and is swapped for Colors.Transparent, which has the same alpha of zero.
                if (DefaultColor == default( Color ))
                {
                    DefaultColor = Colors.Transparent;
                }
                if (DirtyColor == default( Color ))
                {
                    DirtyColor = Colors.Orange;
                }
                if (InvalidColor == default( Color ))
                {
                    InvalidColor = Colors.Red;
                }

                // Only 1 and 2 have their own colours; 0, negative values and anything above 2 all
                // give DefaultColor. A null value converts to 0.
                if (val == 1)
                {
                    return new SolidColorBrush(DirtyColor);
                }
                if (val == 2)
                {
                    return new SolidColorBrush(InvalidColor);
                }
                // A new brush is built on every call, so callers may change it without touching
                // the shared colour.
                return new SolidColorBrush(DefaultColor);
            }
            catch (Exception ex1)
            {
                App.AnalyticsMonitor.TrackException(ex1);
                return null;
            }
        }

        /// <summary>
        /// Convert from dependency property value to underlying value.
        /// </summary>
        /// <param name="value">Dependency Property value.</param>
        /// <param name="targetType">Type to create, if needed.</param>
        /// <param name="parameter">Optional parameter used to pass additional parameters.</param>
        /// <param name="culture">Local being used.</param>
        /// <returns>Underlying value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion IValueConverter Implementation
    }
}
