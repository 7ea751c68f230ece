/*
 * Pairs a numeric offset with a display name; the constructor takes the offset as a double and
 * stores it as a decimal, so 5.5 becomes 5.5m.
 */
#nullable enable
namespace Belmeto.LoggerApp.SymPro.Models
{
    public class TimeZoneDetail
    {
        #region Constructor
        public TimeZoneDetail(double offset, string description)
        {
            Offset = (decimal)offset;
            DisplayName = description;
        }
        #endregion
        #region Properties - Public
        public decimal Offset { get; set; }
        public string DisplayName { get; set; }
        #endregion
    }
}
