/*
 * Gathers three bound elements, two Grids and a Telerik ReportViewer, into one ExportParameters
 * object so that a single binding target receives all three.
 */
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site.Reporting;
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
    public class ReportContainerAndViewerConverter : IMultiValueConverter
    {
        /// <summary>
        /// This overload is not part of IMultiValueConverter; it returns a shallow copy of the
        /// values array.
        /// </summary>
        public object Convert(object[] values)
        {
            return values.Clone();
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The as casts leave a slot of the wrong type, or an unset one, as null instead of
            // throwing. Fewer than three values throws, since nothing here catches.
            return new ExportParameters()
            {
                ReportContainer = values[0] as Grid,
                ReportViewerContainer = values[1] as Grid,
                ReportViewer = values[2] as Telerik.ReportViewer.Wpf.ReportViewer
            };
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
