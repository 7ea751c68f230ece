/*
 * Multi-value converter that returns a Style for a site tab. values[0] is the element used for
 * resource lookup, and values[1] and values[2] are strings compared to decide selection. A match
 * chooses SelectedSiteTabStyle, otherwise NormalSiteTabStyle. Null is returned when values[1] is
 * null or unset, when values[0] is not a FrameworkElement, or after an exception is reported.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
    public class TabSelectedStyleConverter : IMultiValueConverter 
    {        
        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {            
            string styleName = "NormalSiteTabStyle";

            try
            {
                var canvas = values[0] as System.Windows.FrameworkElement;

                if (values[1] == null || values[1] == DependencyProperty.UnsetValue)
                {
                    return null;
                }
                if (canvas == null)
                {
                    return null;
                }
                // A null values[2] never matches, because values[1] has already been checked to be
                // non-null.
                if ((values[1] as string) == (values[2] as string))
                {
                    styleName = "SelectedSiteTabStyle";
                }

                // If the chosen key is not found from the element, the normal style is used
                // instead; the result is still null when neither is found.
                return ((System.Windows.Style)canvas.TryFindResource(styleName)) 
                    ?? ((System.Windows.Style)canvas.TryFindResource("NormalSiteTabStyle"));                
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
                return null;
            }
        }

        public object[] ConvertBack(object value,
            System.Type[] targetTypes,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
