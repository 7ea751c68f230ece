/*
 * Builds the tooltip for an export mode as it applies to the selected export class. The
 * ExportClassItem comes from values[0] and the ExportModeDetail from values[1]. If either slot is
 * unset, the result is null. Otherwise the class and mode together select one localized resource
 * key, or an empty string.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Belmeto.LoggerApp.SymPro.Export;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters {
    public class ExportModeToTooltipConverter : IMultiValueConverter {
        public object Convert(object[] values, Type targetType,
                              object parameter, System.Globalization.CultureInfo culture) {
            // Only UnsetValue is tested here. A null passes this check, and reading Enum or Mode
            // on it then throws inside the try, so null follows the same fallback as a wrong type.
            if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue) {
                return null;
            }

            // If a cast throws, any value assigned before the failure is kept. A bad values[0]
            // leaves Measurements with Scaled and so shows ScaledTooltip. A bad values[1] keeps
            // the real class with Scaled, so Diagnostic shows DiagnosticScaledTooltip and Events
            // shows an empty string.
            SymProCommon.DataExportClass exportClass = SymProCommon.DataExportClass.Measurements;
            SymProCommon.Enums.ExportMode exportMode = SymProCommon.Enums.ExportMode.Scaled;

            try {
                exportClass = ((ExportClassItem)values[0]).Enum;
                exportMode = ((ExportModeDetail)values[1]).Mode;
            } catch (Exception ex) {
                App.AnalyticsMonitor.TrackException(ex);
            }
            string retval;
            // Each class accepts only its own modes. Measurements takes four modes, Communication
            // and Events share Normal and Full, and Diagnostic takes only Scaled. Any other
            // pairing gives an empty tooltip.
            switch (exportClass) {
                case SymProCommon.DataExportClass.Measurements:
                    switch (exportMode) {
                        case SymProCommon.Enums.ExportMode.Scaled:
                            retval = App.GetUIString("ScaledTooltip", false);
                            break;
                        case SymProCommon.Enums.ExportMode.SensorSignal:
                            retval = App.GetUIString("SensorSignalTooltip", false);
                            break;
                        case SymProCommon.Enums.ExportMode.SCMSignal:
                            retval = App.GetUIString("SCMSignalTooltip", false);
                            break;
                        case SymProCommon.Enums.ExportMode.Unscaled:
                            retval = App.GetUIString("UnscaledTooltip", false);
                            break;
                        default:
                            retval = string.Empty;
                            break;
                    }
                    break;
                // Both classes read the EventsNormalTooltip and EventsFullTooltip keys. Changing
                // those texts therefore changes the tooltip for both classes.
                case SymProCommon.DataExportClass.Communication:
                case SymProCommon.DataExportClass.Events:
                    switch (exportMode) {
                        case SymProCommon.Enums.ExportMode.Normal:
                            retval = App.GetUIString("EventsNormalTooltip", false);
                            break;
                        case SymProCommon.Enums.ExportMode.Full:
                            retval = App.GetUIString("EventsFullTooltip", false);
                            break;
                        default:
                            retval = string.Empty;
                            break;
                    }
                    break;
                case SymProCommon.DataExportClass.Diagnostic:
                    switch (exportMode) {
                        case SymProCommon.Enums.ExportMode.Scaled:
                            retval = App.GetUIString("DiagnosticScaledTooltip", false);
                            break;
                        default:
                            retval = string.Empty;
                            break;
                    }
                    break;
                default:
                    retval = string.Empty;
                    break;
            }

            return retval;
        }

        public object[] ConvertBack(object value, Type[] targetTypes,
                                    object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
