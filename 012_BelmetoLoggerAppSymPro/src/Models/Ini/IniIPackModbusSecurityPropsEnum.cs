using System.ComponentModel;

namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
    /// <summary>
    /// Only ten allowed IP address slots exist; a file with more addresses has no key for the extra
    /// ones.
    /// </summary>
    public enum IniIPackModbusSecurityPropsEnum
    {
        [Description("EnableModbusSecurity")]
        EnableModbusSecurity,
        [Description("IpAddress1")]
        IpAddress1,
        [Description("IpAddress2")]
        IpAddress2,
        [Description("IpAddress3")]
        IpAddress3,
        [Description("IpAddress4")]
        IpAddress4,
        [Description("IpAddress5")]
        IpAddress5,
        [Description("IpAddress6")]
        IpAddress6,
        [Description("IpAddress7")]
        IpAddress7,
        [Description("IpAddress8")]
        IpAddress8,
        [Description("IpAddress9")]
        IpAddress9,
        [Description("IpAddress10")]
        IpAddress10,

        // Other names the main program (020) uses for the same keys: its writer and its reader
        // name a key differently, so each stands for the key it means.
        [Description("IpAddress1")] Address1 = IpAddress1,
        [Description("IpAddress10")] Address10 = IpAddress10,
        [Description("IpAddress2")] Address2 = IpAddress2,
        [Description("IpAddress3")] Address3 = IpAddress3,
        [Description("IpAddress4")] Address4 = IpAddress4,
        [Description("IpAddress5")] Address5 = IpAddress5,
        [Description("IpAddress6")] Address6 = IpAddress6,
        [Description("IpAddress7")] Address7 = IpAddress7,
        [Description("IpAddress8")] Address8 = IpAddress8,
        [Description("IpAddress9")] Address9 = IpAddress9,
        [Description("EnableModbusSecurity")] Enabled = EnableModbusSecurity,
        [Description("IpAddress1")] Ip1 = IpAddress1,
        [Description("IpAddress10")] Ip10 = IpAddress10,
        [Description("IpAddress2")] Ip2 = IpAddress2,
        [Description("IpAddress3")] Ip3 = IpAddress3,
        [Description("IpAddress4")] Ip4 = IpAddress4,
        [Description("IpAddress5")] Ip5 = IpAddress5,
        [Description("IpAddress6")] Ip6 = IpAddress6,
        [Description("IpAddress7")] Ip7 = IpAddress7,
        [Description("IpAddress8")] Ip8 = IpAddress8,
        [Description("IpAddress9")] Ip9 = IpAddress9,
        [Description("EnableModbusSecurity")] UseSecurityIP = EnableModbusSecurity,
    }
}
