/*
 * WPF converter that maps a bool to Visible, or else to Hidden or Collapsed as UseHidden chooses;
 * IsReversed flips the input first. It converts one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace iPackAccessDemoClient
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class BoolToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Gets or sets a value indicating whether to reverse the conversion.
        /// </summary>
        public bool IsReversed { get; set; }

        /// <summary>
        /// When true, a false input keeps its layout space (Hidden) instead of giving it up
        /// (Collapsed).
        /// </summary>
        public bool UseHidden { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var val = (bool)System.Convert.ToBoolean(value, CultureInfo.InvariantCulture);

                // Example: with IsReversed set, input true becomes false here, so the method falls
                // through to Collapsed or Hidden.
                if (IsReversed) val = !val;
                if (val) return Visibility.Visible;
            }
            catch
            {
                // Values that cannot become a bool give null rather than a Visibility.
                return null;
            }
            return UseHidden ? Visibility.Hidden : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
