using System;
using System.Globalization;

namespace Belmeto.SymProCommon
{
    public static partial class Utilities
    {
        /// <summary>
        /// The firmware version number of a name as StringsManager.GetFirmwareName gives it
        /// ({m}.{r}.{bb}, two digits a part): "2.6.0" gives 20600. A part that is no number counts
        /// as 0; null or empty gives 0.
        /// </summary>
        public static int ConvertFWStringToInt(string firmwareName)
        {
            return (int)firmwareName.GetVersionNumFromVersionString();
        }

        /// <summary>
        /// A logger serial number without the model number that LoggerModelPrefix gives its
        /// component type: 82061234 of a VBelmeto2 gives 1234. A number that does not start with
        /// that prefix, or a type without one, comes back as it is.
        /// </summary>
        public static uint RemoveModelFromSerialNumber(uint serialNumber, byte componentType)
        {
            string prefix = LoggerModelPrefix(componentType);
            string text = serialNumber.ToString(CultureInfo.InvariantCulture);
            if (prefix.Length == 0 || text.Length <= prefix.Length || !text.StartsWith(prefix, StringComparison.Ordinal))
            {
                return serialNumber;
            }
            return uint.Parse(text.Substring(prefix.Length), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A sensor channel as log messages name it: channel 13 gives "Channel 13".
        /// </summary>
        public static string SensorNameFromIndex(byte channel)
        {
            return "Channel " + channel.ToString(CultureInfo.InvariantCulture);
        }
    }
}
