using System.ComponentModel;

namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
    /// <summary>
    /// SNTP and GPS time are switched by separate keys.
    /// </summary>
    public enum IniTimeServicePropsEnum
    {
        [Description("SntpServer")]
        SntpServer,
        [Description("UseSntp")]
        UseSntp,
        [Description("UseGps")]
        UseGps,

        // Other names the main program (020) uses for the same keys: its writer and its reader
        // name a key differently, so each stands for the key it means.
        [Description("UseGps")] GpsEnabled = UseGps,
        [Description("SntpServer")] Server = SntpServer,
        [Description("UseSntp")] SntpEnable = UseSntp,
    }
}
