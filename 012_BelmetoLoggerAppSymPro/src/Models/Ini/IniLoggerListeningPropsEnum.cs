/*
 * Keys of the logger listening schedule section: frequency, UTC time and duration.
 */
using System.ComponentModel;

namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
    public enum IniLoggerListeningPropsEnum
    {
        [Description("Frequency")]
        Frequency,
        [Description("Time(UTC)")]
        Time,
        [Description("Duration")]
        Duration
    }
}
