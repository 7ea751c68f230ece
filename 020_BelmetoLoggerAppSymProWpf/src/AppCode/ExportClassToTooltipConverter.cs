/*
 * Maps an export class item to a localized tooltip string chosen by its DataExportClass. Null or
 * unset input yields null. Input that is not an ExportClassItem is logged and yields an empty
 * string. Export classes not listed in the switch fall back to the measurements tooltip.
 */
using Belmeto.LoggerApp.SymPro.Export;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    public class ExportClassToTooltipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return null;
            }

            ExportClassItem exportClassType = null;
            try
            {
                // A failed cast is caught and logged, which leaves exportClassType null so the
                // empty-string return below is taken.
                exportClassType = (ExportClassItem)value;
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
            }

            string output = string.Empty;

            if (exportClassType == null)
            {
                return output;
            }

            switch (exportClassType.Enum)
            {
                case SymProCommon.DataExportClass.Measurement:
                    // The "{0}" format passes the resource text through unchanged.
                    output = string.Format("{0}", App.GetUIString("MeasurementsTooltip"));
                    break;

                case SymProCommon.DataExportClass.Communication:
                    output = string.Format("{0}", App.GetUIString("CommunicationTooltip"));
                    break;

                case SymProCommon.DataExportClass.Event:
                    output = string.Format("{0}", App.GetUIString("EventsTooltip"));
                    break;

                case SymProCommon.DataExportClass.Diagnostic:
                    output = string.Format("{0}", App.GetUIString("DiagnosticTooltip"));
                    break;

                // Unlisted export classes reuse the measurements text rather than producing an
                // empty tooltip.
                default:
                    output = string.Format("{0}", App.GetUIString("MeasurementsTooltip"));
                    break;
            }

            return output;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
