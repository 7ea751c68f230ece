using System.Text;

namespace Belmeto.Common
{
    /// <summary>
    /// Text helpers for labels made from member names.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Puts a space before each capital that follows a lower-case letter or digit:
        /// "SiteNumber" gives "Site Number"; text that is already spaced stays as it is.
        /// </summary>
        public static string ToSpacedIntercap(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            var sb = new StringBuilder(text.Length + 8);
            for (int i = 0; i < text.Length; i++)
            {
                if (i > 0 && char.IsUpper(text[i]) && char.IsLetterOrDigit(text[i - 1]) && !char.IsUpper(text[i - 1]))
                    sb.Append(' ');
                sb.Append(text[i]);
            }
            return sb.ToString();
        }
    }
}
