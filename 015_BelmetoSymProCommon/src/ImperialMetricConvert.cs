/*
 * Converts a metric value to imperial according to its data type: Anem values go from metres per
 * second to miles per hour and Totalizer values from millimetres to inches, so 10 m/s gives about
 * 22.37 mph; any other type is returned unchanged.
 */
using System;

namespace Belmeto.SymProCommon
{
    public static class ImperialMetricConvert
    {
        private static double ConvertMetersPerSecondToMph(double meterPerSecond)
        {
            return meterPerSecond * 2.2369362920544;
        }
        public static double ConvertMillimetersToInches(double mm)
        {
            return mm * 0.0393701;
        }

        public static double Convert(double value, Enums.SVDataType sVDataType)
        {
            switch (sVDataType)
            {
                case Enums.SVDataType.Anem:
                    return ConvertMetersPerSecondToMph(value);
                case Enums.SVDataType.Totalizer:
                    return ConvertMillimetersToInches(value);
                default:
                    return value;
            }
        }
    }
}
