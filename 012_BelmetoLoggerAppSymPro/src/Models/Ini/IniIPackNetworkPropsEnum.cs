/*
 * Keys of the iPack network INI section: model, ISP login, GSM settings, IP and DNS addresses,
 * DHCP and BGAN.
 */
using System.ComponentModel;

namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
    public enum IniIPackNetworkPropsEnum
    {
        /// <summary>
        /// The member keeps the lower-case "i" of its key, unlike IPackNetwork in IniSectionEnum.
        /// </summary>
        [Description("iPackModel")]
        iPackModel,
        [Description("IspUserName")]
        IspUserName,
        [Description("IspPassword")]
        IspPassword,
        [Description("GsmApn")]
        GsmApn,
        [Description("Pin")]
        Pin,
        [Description("DialString")]
        DialString,
        /// <summary>
        /// Member is IPAddress, while the key is spelled "IpAddress".
        /// </summary>
        [Description("IpAddress")]
        IPAddress,
        [Description("PrimaryDNS")]
        PrimaryDNS,
        [Description("SecondaryDNS")]
        SecondaryDNS,
        [Description("Gateway")]
        Gateway,
        [Description("Subnet")]
        Subnet,
        [Description("EnableDHCP")]
        EnableDHCP,
        [Description("BGAN")]
        BGAN
    }
}
