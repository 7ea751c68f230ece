using Belmeto.LoggerApp.SymPro.Interfaces;
using static Belmeto.SymProCommon.Enums;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    /// <summary>
    /// Return background brush of controls based upon whether cached data is shown.
    /// </summary>
    public class IsCachedToBackgroundColorConverter : IValueConverter
    {
        #region Properties

        /// <summary>
        /// Reverse logical sense of action.
        /// </summary>
        public bool IsReversed { get; set; }

        #endregion Properties

        #region IValueConverter implementation

        /// <summary>
        /// Convert form value in underlying object to property in dependency object.
        /// </summary>
        /// <param name="isCached">Dependency Property binding to value.</param>
        /// <param name="targetType">Type to create, if needed.</param>
        /// <param name="parameter">Optional parameter used to pass additional parameters.</param>
        /// <param name="culture">Local being used.</param>
        /// <returns>Dependency Property value. Returns the read-only background if cached, otherwise white.</returns>
        public object Convert(object isCached, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // White is the default, so false, or true with IsReversed set, gives a white brush.
            SolidColorBrush colorBrush = new SolidColorBrush(Colors.White);
            try
            {
                // A null or non-bool value throws here and the converter returns null rather than
                // a brush.
                bool useCached = (bool)isCached;
                if (IsReversed)
                {
                    useCached = !useCached;
                }

                if (useCached)
                {
                    // The resource must exist and be a SolidColorBrush; a missing key yields null
                    // and a wrong type throws, returning null.
                    colorBrush = (SolidColorBrush)Application.Current.Resources["ReadOnlyBackground"];
                }
            }
            catch (Exception ex1)
            {
                App.AnalyticsMonitor.TrackException(ex1);
                return null;
            }

            return colorBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion IValueConverter implementation
    }
}
