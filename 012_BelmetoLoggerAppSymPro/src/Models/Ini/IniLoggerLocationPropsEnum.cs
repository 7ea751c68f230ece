/*
 * Keys of the logger location section: name, coordinates, elevation, time zone and a lock flag.
 */
using System.ComponentModel;

namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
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
        [Description("LockLocation")]
        LockLocation
    }
}
