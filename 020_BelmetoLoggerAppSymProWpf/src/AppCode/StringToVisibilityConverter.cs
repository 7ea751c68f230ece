/*
 * Maps a bound value to a Visibility by its text: null, empty or whitespace-only text counts as
 * blank, and blank hides while any other text shows. IsReversed swaps the two cases and UseHidden
 * picks Hidden over Collapsed for the hidden state.
 */
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using static Belmeto.SymProCommon.Enums;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    /// <summary>
    /// Converts a string into a visibility collapsed (default) or hidden value.
    /// </summary>
    public class StringToVisibilityConverter : IValueConverter
    {
        #region Properties

        /// <summary>
        /// Reverse logical sense of action.
        /// </summary>
        public bool IsReversed { get; set; }

        /// <summary>
        /// Return hidden, if set to false, return collapsed if control is not visible.
        /// </summary>
        public bool UseHidden { get; set; }

        #endregion

        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Starts visible so that only the two hiding cases below have to set it.
            bool isVisible = true;

            try
            {
                // Convert.ToString turns null into an empty string, so null counts as blank; for
                // example "  " trims to length 0 and, with IsReversed false, ends as Collapsed.
                bool nullOrWhiteSpace = System.Convert.ToString(value, CultureInfo.InvariantCulture).Trim().Length == 0;
                if (nullOrWhiteSpace)
                {
                    if (!IsReversed)
                    {
                        isVisible = false;
                    }
                }
                else
                {
                    if (IsReversed)
                    {
                        isVisible = false;
                    }
                }
            }
            catch(Exception ex1)
            {
                // On failure the binding receives null rather than a Visibility.
                App.AnalyticsMonitor.TrackException( ex1 );
                return null;
            }

            if (isVisible)
            {
                return Visibility.Visible;
            }

            // Hidden keeps the element's layout space while Collapsed gives it up.
            if (UseHidden)
            {
                return Visibility.Hidden;
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        /// The conversion is one-way; a TwoWay binding that writes back would hit this exception.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
