using System.ComponentModel;

namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
    /// <summary>
    /// TimeZone is an entry in the location section, not in the site section.
    /// </summary>
    public enum IniLoggerLocationPropsEnum
    {
        [Description("Location")]
        Location,
        [Description("Latitude")]
        Latitude,
        [Description("Longitude")]
        Longitude,
        [Description("Elevation")]
        Elevation,
        [Description("TimeZone")]
        TimeZone,
        /// <summary>
        /// LockLocation is stored next to the coordinates it applies to.
        /// </summary>
        [Description("LockLocation")]
        LockLocation,

        // Other names the main program (020) uses for the same keys: its writer and its reader
        // name a key differently, so each stands for the key it means.
        [Description("Elevation")] ElevationInMeters = Elevation,
        [Description("Latitude")] LatitudeDeg = Latitude,
        [Description("Location")] LocationDesc = Location,
        [Description("Location")] Description = Location,
        [Description("LockLocation")] LockLocationInfo = LockLocation,
        [Description("Longitude")] LongitudeDeg = Longitude,
        [Description("TimeZone")] TimeZoneOffset = TimeZone,
    }
}
