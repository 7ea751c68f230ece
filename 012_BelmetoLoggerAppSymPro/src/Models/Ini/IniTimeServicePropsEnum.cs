/*
 * Keys of the time service section: SNTP server and the SNTP and GPS source flags.
 */
using System.ComponentModel;

namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
    public enum IniTimeServicePropsEnum
    {
        [Description("SntpServer")]
        SntpServer,
        [Description("UseSntp")]
        UseSntp,
        [Description("UseGps")]
        UseGps
    }
}
