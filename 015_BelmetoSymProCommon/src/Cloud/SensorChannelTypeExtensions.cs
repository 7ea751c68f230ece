/*
 * Classifies SensorChannelType values. IsVane compares against two specific members, while
 * IsSerial and IsCalculated search the lower-cased member name for a substring.
 */
using System;

namespace Belmeto.SymProCommon.Cloud
{
    public static class SensorChannelTypeExtensions
    {
        public static bool IsVane(this SensorChannelType sensorChannelType)
        {
            return
                sensorChannelType == SensorChannelType.SerialWindVane ||
                sensorChannelType == SensorChannelType.WindVane;
        }

        public static bool IsSerial(this SensorChannelType sensorChannelType)
        {
            // Any member whose name contains serial in any letter case counts, so renaming members
            // changes the result.
            return sensorChannelType.ToString().ToLower().Contains("serial");
        }

        public static bool IsCalculated(this SensorChannelType sensorChannelType)
        {
            return sensorChannelType.ToString().ToLower().Contains("calc");
        }
    }
}
