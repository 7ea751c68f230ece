using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Belmeto.SymProCommon
{
    /// <summary>
    /// Text helpers of the main program's (020) views and exports.
    /// </summary>
    public static partial class Utilities
    {
        /// <summary>
        /// The time now as the program's logs show it, e.g. "2024-03-05 14:30:00".
        /// </summary>
        public static string GetFormattedDateString()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The time without its fractions of a second.
        /// </summary>
        public static DateTime TruncateToSeconds(this DateTime time)
        {
            return new DateTime(time.Ticks - time.Ticks % TimeSpan.TicksPerSecond, time.Kind);
        }

        /// <summary>
        /// True when the text holds only digits.
        /// </summary>
        public static bool TextHasValidNumericValues(string text)
        {
            return text.All(char.IsDigit);
        }

        /// <summary>
        /// The text without the characters that are no digits.
        /// </summary>
        public static string RemoveInvalidNumberChars(string text)
        {
            return new string(text.Where(char.IsDigit).ToArray());
        }

        /// <summary>
        /// The text without the characters that are no digits, minus signs or the current
        /// culture's decimal separator.
        /// </summary>
        public static string RemoveInvalidNumberCharsCulture(string text)
        {
            var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            return new string(text.Where(c => char.IsDigit(c) || c == '-' || separator.IndexOf(c) >= 0).ToArray());
        }

        /// <summary>
        /// The text without characters outside 7-bit ASCII, which the logger cannot keep.
        /// </summary>
        public static string RemoveUnicodeValues(string text)
        {
            return new string(text.Where(c => c < 128).ToArray());
        }

        /// <summary>
        /// The text with each character that a file name may not hold replaced by "_".
        /// </summary>
        public static string MakePathSafe(this string text)
        {
            return Path.GetInvalidFileNameChars().Aggregate(text ?? string.Empty, (current, c) => current.Replace(c, '_'));
        }
    
        /// <summary>
        /// A byte count in the largest unit that keeps it at 1 or more: 512 gives "512 B",
        /// 2048 gives "2.00 KB", 3145728 gives "3.00 MB".
        /// </summary>
        public static string FormatBytes(this uint bytes)
        {
            string[] units = { "B", "KB", "MB", "GB" };
            double value = bytes;
            int unit = 0;
            while (value >= 1024 && unit < units.Length - 1)
            {
                value /= 1024;
                unit++;
            }
            return unit == 0 ? $"{bytes} {units[0]}" : $"{value:0.00} {units[unit]}";
        }
}
}
