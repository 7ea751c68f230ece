using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Belmeto.SymProCommon
{
    public static partial class Utilities
    {
        // Minutes of each FrequencyInterval and Duration, indexed by the enum's value.
        private static readonly int[] FrequencyIntervalMinutes = { 0, 10, 30, 60, 120, 240, 360, 720, 1440, 2880, 4320, 5760, 7200, 8640, 10080 };
        private static readonly int[] DurationMinutes = { 1, 10, 30, 60, 120, 240, 360, 720, 0 };

        /// <summary>
        /// The number of digits after the current culture's decimal separator: "1.250" gives 3,
        /// "12" gives 0.
        /// </summary>
        public static int DecimalDigits(string text)
        {
            int separator = text.IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, StringComparison.Ordinal);
            return separator < 0 ? 0 : text.Length - separator - CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.Length;
        }

        /// <summary>
        /// True when the text holds only digits, minus signs and the current culture's decimal
        /// separator (and whitespace, when ignoreWhiteSpace is set).
        /// </summary>
        public static bool TextHasValidNumericValuesCulture(string text, bool ignoreWhiteSpace)
        {
            string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            return text.Replace(separator, string.Empty).All(c => char.IsDigit(c) || c == '-' || (ignoreWhiteSpace && char.IsWhiteSpace(c)));
        }

        /// <summary>
        /// A dotted version as one number, two decimal digits a part, as the logger reports its
        /// firmware (see StringsManager.GetFirmwareName): "2.6.0" gives 20600. Null or empty gives 0.
        /// </summary>
        public static uint GetVersionNumFromVersionString(this string version)
        {
            uint result = 0;
            foreach (string part in (version ?? string.Empty).Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                uint.TryParse(part, out uint value);
                result = result * 100 + value;
            }
            return result;
        }

        /// <summary>
        /// The FrequencyInterval of a call interval in minutes (10 gives Minutes10, 0 Disabled);
        /// other values throw InvalidCastException.
        /// </summary>
        public static FrequencyInterval ConvertIntToFrequencyInterval(this int minutes)
        {
            int index = Array.IndexOf(FrequencyIntervalMinutes, minutes);
            return index >= 0 ? (FrequencyInterval)index : throw new InvalidCastException("Unable to convert integer into Frequency Interval");
        }

        /// <summary>
        /// The Duration of a listening time in minutes (0 gives Continuous); other values throw
        /// InvalidCastException.
        /// </summary>
        public static Duration ConvertIntToDuration(this int minutes)
        {
            int index = Array.IndexOf(DurationMinutes, minutes);
            return index >= 0 ? (Duration)index : throw new InvalidCastException("Unable to convert integer into Frequency Duration");
        }

        /// <summary>
        /// The first file under the calibration reports folder whose name holds the sensor's
        /// serial number, or an empty string when there is none.
        /// </summary>
        public static Task<string> LocateCalibrationReportAsync(string serialNumber, string folder)
        {
            return Task.Run(() => Directory.Exists(folder)
                ? Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories).FirstOrDefault(f => Path.GetFileName(f).IndexOf(serialNumber, StringComparison.OrdinalIgnoreCase) >= 0) ?? string.Empty
                : string.Empty);
        }
    }
}
