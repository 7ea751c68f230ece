/*
 * Keys of the iPack Modbus security INI section: an enable flag plus ten IP address entries.
 */
using System.ComponentModel;

namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
    public enum IniIPackModbusSecurityPropsEnum
    {
        [Description("EnableModbusSecurity")]
        EnableModbusSecurity,
        /// <summary>
        /// Address slots run 1 to 10, with the same number in member name and key.
        /// </summary>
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
        IpAddress10
    }
}
