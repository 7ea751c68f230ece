/*
 * Builds a fixed, ascending list of 40 UTC offsets, from -12 to +14, each paired with its
 * localized label. A bound list can use it directly as its item source. Whole-hour entries are
 * mixed with fractional ones such as -9.5, 5.75 and 12.75. Nothing is read from the system
 * time-zone database, so adding or changing an offset means editing the constructor.
 */
namespace Belmeto.LoggerApp.SymPro.Data
{
    using System.Collections.ObjectModel;
    using Belmeto.LoggerApp.SymPro.Models;

    /// <summary>
    /// List of timeZones
    /// </summary>
    public class TimeZones : ObservableCollection<TimeZoneDetail>
    {
        /// <summary>
        /// Hard codes Timezones into an ObservableCollection.
        /// </summary>
        public TimeZones()
        {
            // Static UTC offset List
            this.Add(new TimeZoneDetail(-12, Localization.LblUTCOffsetMinus12));
            this.Add(new TimeZoneDetail(-11, Localization.LblUTCOffsetMinus11));
            this.Add(new TimeZoneDetail(-10, Localization.LblUTCOffsetMinus10));
            // Fractional offsets sit in numeric order between their whole-hour neighbours. Here
            // -9.5 comes after -10 and before -9, so the item index follows the offset value.
            this.Add(new TimeZoneDetail(-9.5, Localization.LblUTCOffsetMinus095));
            this.Add(new TimeZoneDetail(-9, Localization.LblUTCOffsetMinus9));
            this.Add(new TimeZoneDetail(-8, Localization.LblUTCOffsetMinus8));
            this.Add(new TimeZoneDetail(-7, Localization.LblUTCOffsetMinus7));
            this.Add(new TimeZoneDetail(-6, Localization.LblUTCOffsetMinus6));
            this.Add(new TimeZoneDetail(-5, Localization.LblUTCOffsetMinus5));
            this.Add(new TimeZoneDetail(-4.5, Localization.LblUTCOffsetMinus45));
            this.Add(new TimeZoneDetail(-4, Localization.LblUTCOffsetMinus4));
            this.Add(new TimeZoneDetail(-3.5, Localization.LblUTCOffsetMinus35));
            this.Add(new TimeZoneDetail(-3, Localization.LblUTCOffsetMinus3));
            this.Add(new TimeZoneDetail(-2, Localization.LblUTCOffsetMinus2));
            this.Add(new TimeZoneDetail(-1, Localization.LblUTCOffsetMinus1));
            // Zero is the 16th item (index 15): fifteen negative offsets come before it and
            // twenty-four positive ones after it.
            this.Add(new TimeZoneDetail(0, Localization.LblUTCOffset0));
            this.Add(new TimeZoneDetail(1, Localization.LblUTCOffsetPlus1));
            this.Add(new TimeZoneDetail(2, Localization.LblUTCOffsetPlus2));
            this.Add(new TimeZoneDetail(3, Localization.LblUTCOffsetPlus3));
            this.Add(new TimeZoneDetail(3.5, Localization.LblUTCOffsetPlus35));
            this.Add(new TimeZoneDetail(4, Localization.LblUTCOffsetPlus4));
            this.Add(new TimeZoneDetail(4.5, Localization.LblUTCOffsetPlus45));
            this.Add(new TimeZoneDetail(5, Localization.LblUTCOffsetPlus5));
            this.Add(new TimeZoneDetail(5.5, Localization.LblUTCOffsetPlus55));
            // Quarter-hour offsets are stored as decimals. For example, 5.75 is 5 hours plus 0.75
            // × 60 = 45 minutes, and 8.75 and 12.75 follow the same pattern.
            this.Add(new TimeZoneDetail(5.75, Localization.LblUTCOffsetPlus575));
            this.Add(new TimeZoneDetail(6, Localization.LblUTCOffsetPlus6));
            this.Add(new TimeZoneDetail(6.5, Localization.LblUTCOffsetPlus65));
            this.Add(new TimeZoneDetail(7, Localization.LblUTCOffsetPlus7));
            this.Add(new TimeZoneDetail(8, Localization.LblUTCOffsetPlus8));
            this.Add(new TimeZoneDetail(8.75, Localization.LblUTCOffsetPlus875));
            this.Add(new TimeZoneDetail(9, Localization.LblUTCOffsetPlus9));
            this.Add(new TimeZoneDetail(9.5, Localization.LblUTCOffsetPlus95));
            this.Add(new TimeZoneDetail(10, Localization.LblUTCOffsetPlus10));
            this.Add(new TimeZoneDetail(10.5, Localization.LblUTCOffsetPlus105));
            this.Add(new TimeZoneDetail(11, Localization.LblUTCOffsetPlus11));
            this.Add(new TimeZoneDetail(11.5, Localization.LblUTCOffsetPlus115));
            this.Add(new TimeZoneDetail(12, Localization.LblUTCOffsetPlus12));
            this.Add(new TimeZoneDetail(12.75, Localization.LblUTCOffsetPlus1275));
            this.Add(new TimeZoneDetail(13, Localization.LblUTCOffsetPlus13));
            // The list ends at +14, so positive offsets run past +12. Any code that assumes
            // offsets stay within ±12 would not cover the last two entries.
            this.Add(new TimeZoneDetail(14, Localization.LblUTCOffsetPlus14));
        }
    }
}
