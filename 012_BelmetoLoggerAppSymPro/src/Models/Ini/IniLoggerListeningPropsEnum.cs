using System.ComponentModel;

namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
    /// <summary>
    /// Duration gives how long the logger listens after the scheduled start.
    /// </summary>
    public enum IniLoggerListeningPropsEnum
    {
        [Description("Frequency")]
        Frequency,
        [Description("Time(UTC)")]
        Time,
        [Description("Duration")]
        Duration,

        // Other names the main program (020) uses for the same keys: its writer and its reader
        // name a key differently, so each stands for the key it means.
        [Description("Duration")] ListeningDuration = Duration,
        [Description("Frequency")] ListeningFrequency = Frequency,
        [Description("Time(UTC)")] ListeningTime = Time,
        [Description("Duration")] LoggerListeningDuration = Duration,
        [Description("Frequency")] LoggerListeningFrequency = Frequency,
    }
}
