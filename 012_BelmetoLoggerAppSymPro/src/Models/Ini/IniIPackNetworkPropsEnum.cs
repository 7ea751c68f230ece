using System.ComponentModel;

namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
    /// <summary>
    /// The iPackModel member starts with a lowercase letter to match its key.
    /// </summary>
    public enum IniIPackNetworkPropsEnum
    {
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
        /// The key is "IpAddress" while the member is IPAddress, so match on the description.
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
        BGAN,

        // Other names the main program (020) uses for the same keys: its writer and its reader
        // name a key differently, so each stands for the key it means.
        [Description("iPackModel")] IPackModel = iPackModel,
        [Description("IpAddress")] IPv4Address = IPAddress,
        [Description("Gateway")] IPv4DefaultGateway = Gateway,
        [Description("Subnet")] IPv4SubnetMask = Subnet,
        [Description("IspPassword")] ISPPassword = IspPassword,
        [Description("IspUserName")] ISPUserName = IspUserName,
        [Description("GsmApn")] InternetPath = GsmApn,
        [Description("IspUserName")] IspUsername = IspUserName,
        [Description("iPackModel")] Model = iPackModel,
        [Description("Pin")] PinNumber = Pin,
        [Description("PrimaryDNS")] PrimaryDNSAddress = PrimaryDNS,
        [Description("PrimaryDNS")] PrimaryDNSServerIPv4 = PrimaryDNS,
        [Description("SecondaryDNS")] SecondaryDNSAddress = SecondaryDNS,
        [Description("SecondaryDNS")] SecondaryDNSServerIPv4 = SecondaryDNS,
        [Description("Subnet")] SubmetMask = Subnet,
        [Description("DialString")] dialstring = DialString,
        [Description("BGAN")] enablebgan = BGAN,
        [Description("EnableDHCP")] enableddhcp = EnableDHCP,
        [Description("Gateway")] gateway = Gateway,
        [Description("GsmApn")] gsmapn = GsmApn,
        [Description("iPackModel")] ipackmodel = iPackModel,
        [Description("IpAddress")] ipaddress = IPAddress,
        [Description("IspPassword")] isppassword = IspPassword,
        [Description("IspUserName")] ispusername = IspUserName,
        [Description("Pin")] pin = Pin,
        [Description("PrimaryDNS")] primarydnsserver = PrimaryDNS,
        [Description("SecondaryDNS")] secondarydnsserver = SecondaryDNS,
        [Description("Subnet")] subnetmask = Subnet,
    }
}
