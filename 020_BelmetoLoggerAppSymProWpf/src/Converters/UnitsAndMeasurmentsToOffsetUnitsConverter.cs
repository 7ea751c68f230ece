/*
 * Multi-value converter that turns a unit-system flag (values[0], true selecting metric), a
 * measurement type (values[1]) and sensor-supplied unit text (values[2]) into the localized unit
 * label for an offset. Velocity and displacement switch between metric and imperial strings.
 * Frequency and strain reuse the supplied text, tilt and vibrating-wire inclination and crack show
 * degrees, and other types give an empty string. Exceptions, such as values[1] not being an
 * SVDataType, are reported and yield empty.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using Belmeto.LoggerApp.SymPro.Models;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
	public class UnitsAndMeasurmentsToOffsetUnitsConverter : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
			string returnString = string.Empty;
            try
            {
                bool metric = System.Convert.ToBoolean(values[0]);

                switch ((SVDataType)values[1])
                {
                    case SVDataType.VELOCITY:
                        returnString = metric ? App.GetUIString("MetersPerSecAbbrev") : App.GetUIString("MilesPerHourAbbrev");
                        break;
                    case SVDataType.DISPLACEMENT:
                        returnString = metric ? App.GetUIString("MillimetersAbbrev") : App.GetUIString("Inches");
                        break;
                    case SVDataType.VW_FREQUENCY:
                    case SVDataType.STRAIN:
                        // Gives null rather than empty when values[2] is not a string.
                        returnString = values[2] as string;
                        break;
                    case SVDataType.TILT:
                    case SVDataType.VW_INCLINATION:
                    case SVDataType.VW_CRACK:
                        returnString = App.GetUIString("Degrees");
                        break;
                    default:
                        returnString = string.Empty;
                        break;
                }
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
            }
			return returnString;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
