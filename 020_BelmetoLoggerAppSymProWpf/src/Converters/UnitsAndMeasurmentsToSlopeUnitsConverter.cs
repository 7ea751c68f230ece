/*
 * Multi-value converter that builds the localized unit label for a slope from a unit-system flag,
 * a measurement type, sensor unit text, an SCM type and a sensor index (values[0] to values[4]).
 * Velocity and displacement pick metric or imperial per-unit strings. Inclination and crack give
 * degrees per volt, and other types give empty. For frequency and strain, the label combines the
 * sensor units with the SCM's electrical unit through the UnitString format. Exceptions are
 * reported and leave the empty string.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using Belmeto.LoggerApp.SymPro.Models;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
    public class UnitsAndMeasurmentsToSlopeUnitsConverter : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
			string returnString = string.Empty;
            try
            {
                bool metric = System.Convert.ToBoolean(values[0]);
                SVDataType displayType = (SVDataType)values[1];

                switch (displayType)
                {
                    case SVDataType.VELOCITY:
                        returnString = metric ? App.GetUIString("MetersPerSecPerHzAbbrev") : App.GetUIString("MilesPerHourPerHzAbbrev");
                        break;
                    case SVDataType.DISPLACEMENT:
                        returnString = metric ? App.GetUIString("MillimetersPerSumAbbrev") : App.GetUIString("InchesPerSumAbbrev");
                        break;
                    case SVDataType.VW_FREQUENCY:
                    case SVDataType.STRAIN:
                              
                        var smartSensorTypeUnits = values[2] as string;
                        // A null SCM type is treated as None.
                        var scmType = ((SVSCMTYPE?)values[3]) ?? SVSCMTYPE.None;
                        if(values[4] != null)
                        {
                            var sensorIndex = System.Convert.ToInt32(values[4]);
                            // Indexes 13 through 19 force Resistance whatever values[3] held. For
                            // example, index 15 with a null SCM type becomes Resistance, skips the
                            // NoSCMSelected message and gets the volt unit from the default case.
                            if (sensorIndex >= 13 && sensorIndex <= 19)
                            {
                                scmType = SVSCMTYPE.Resistance;
                            }
                        }

                        // Breaks out early, so no format string is built when no SCM is chosen.
                        if (scmType == SVSCMTYPE.None)
                        {
                            returnString = App.GetUIString("NoSCMSelected");
                            break;
                        }

                        string units;                        
                        // Both 4–20 mA variants use milliamps; every other SCM type, including
                        // Resistance, uses volts.
                        switch (scmType)
                        {
                            case SVSCMTYPE.Current4to20mA:
                            case SVSCMTYPE.Current4to20mAPlus200msDelay:
                                units = App.GetUIString("EnumSVSCMUnitsMilliAmp");
                                break;
                            default:
                                units = App.GetUIString("EnumSVSCMUnitsVolt");
                                break;
                        }
                        // UnitString receives the sensor units as the first argument and the
                        // electrical unit as the second.
                        returnString = string.Format(App.GetUIString("UnitString"), 
                            smartSensorTypeUnits, units);                        
                        break;
                    case SVDataType.VW_INCLINATION:
                    case SVDataType.VW_CRACK:
                        returnString = App.GetUIString("DegreesPerV");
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
