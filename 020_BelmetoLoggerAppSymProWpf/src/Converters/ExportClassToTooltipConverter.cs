/*
 * Produces localized tooltip text for an export class item, choosing the resource key by the
 * item's DataExportClass. Null or unset input gives null. A value that is not an ExportClassItem
 * gives an empty string once the cast failure is reported. An unrecognized class falls back to the
 * Measurements tooltip.
 */
using System;
using System.Windows;
using System.Windows.Data;

using Belmeto.LoggerApp.SymPro.Export;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters {
    public class ExportClassToTooltipConverter : IValueConverter {
        public object Convert(object value, Type targetType,
                              object parameter, System.Globalization.CultureInfo culture) {
            if (value == null || value == DependencyProperty.UnsetValue) {
                return null;
            }

            // The cast has its own try, so a wrong type is tracked but still returns an empty
            // string. Missing input returns null instead.
            ExportClassItem item = null;
            try {
                item = (ExportClassItem)value;
            } catch (Exception ex) {
                App.AnalyticsMonitor.TrackException(ex);
            }

            string retval = string.Empty;

            if (item != null) {
                switch (item.Enum) {
                    case SymProCommon.DataExportClass.Measurements:
                        // Formatting with "{0}" passes the looked-up text through unchanged; a
                        // null lookup result would become an empty string.
                        retval = string.Format("{0}", App.GetUIString("MeasurementsTooltip", false));
                        break;
                    case SymProCommon.DataExportClass.Communication:
                        retval = string.Format("{0}", App.GetUIString("CommunicationTooltip", false));
                        break;
                    case SymProCommon.DataExportClass.Events:
                        retval = string.Format("{0}", App.GetUIString("EventsTooltip", false));
                        break;
                    case SymProCommon.DataExportClass.Diagnostic:
                        retval = string.Format("{0}", App.GetUIString("DiagnosticTooltip", false));
                        break;
                    default:
                        retval = string.Format("{0}", App.GetUIString("MeasurementsTooltip", false));
                        break;
                }
            }

            return retval;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
