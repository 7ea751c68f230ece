/*
 * Converts an imperial value to metric according to its data type, the inverse of
 * ImperialMetricConvert.Convert: Anem values go from mph to m/s (×0.44704) and Totalizer values
 * from inches to mm (×25.4). A 25.4 mm round trip through both gives 25.4000137.
 */
using System;

namespace Belmeto.SymProCommon
{
    public static class MetricToImperial
    {
        public static double ConvertMPHToMetersPerSecond(double mph)
        {
            return mph * 0.44704;
        }

        public static double ConvertInchesToMillimeters(double inches)
        {
            return inches * 25.4;
        }

        public static double Convert(double value, Enums.SVDataType sVDataType)
        {
            switch (sVDataType)
            {
                case Enums.SVDataType.Anem:
                    return ConvertMPHToMetersPerSecond(value);
                case Enums.SVDataType.Totalizer:
                    return ConvertInchesToMillimeters(value);
                default:
                    return value;
            }
        }
    }
}
