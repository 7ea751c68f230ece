using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
	/// <summary>
	/// Converts a string to a visibility value. If the string contains at least one non-whitespace character, then Visibility.Visible is returned.
	/// If the string IsNullOrWhitespace, Visibility.Collapsed is returned, or Visibility.Hidden when UseHidden is set.
	/// IsReversed inverts the result.
	/// </summary>
	public class StringToVisibilityConverter : IValueConverter
    {       
        public bool IsReversed { get; set; }
        public bool UseHidden { get; set; }       

        /// <summary>
        /// Null converts to an empty string, so null and whitespace-only text count as empty.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var visible = true;
            try
            {
                var textUnderlyingValue = System.Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
                var textIsEmpty = textUnderlyingValue.Length == 0;
                // The two branches together hide empty text normally and hide non-empty text when
                // reversed.
                if (textIsEmpty && !IsReversed)
                {
                    visible = false;
                }
                else if (!textIsEmpty && IsReversed)
                {
                    visible = false;
                }
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
                // On failure null is returned rather than a Visibility, so the binding falls back
                // to its own default.
                return null;
            }

            if (visible)
            {
                return Visibility.Visible;
            }
            else
            {
                // Hidden keeps the element's layout space; Collapsed releases it.
                return UseHidden ? Visibility.Hidden : Visibility.Collapsed;
            }
        }

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
