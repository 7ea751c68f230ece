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

        // Names the main program (020) uses.
        Address1,
        Address10,
        Address2,
        Address3,
        Address4,
        Address5,
        Address6,
        Address7,
        Address8,
        Address9,
        Enabled,
        Ip1,
        Ip10,
        Ip2,
        Ip3,
        Ip4,
        Ip5,
        Ip6,
        Ip7,
        Ip8,
        Ip9,
        UseSecurityIP,
    }
}
