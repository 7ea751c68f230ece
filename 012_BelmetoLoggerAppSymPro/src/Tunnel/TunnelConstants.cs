namespace Belmeto.LoggerApp.SymPro.Tunnel
{
    /// <summary>
    /// Name and type of the tunnel configuration file in the user settings folder: the file that
    /// 020 TunnelConfigurationsViewModel saves (TunnelConfiguration.xml).
    /// </summary>
    internal static class Constants
    {
        internal const string ConfigurationFileName = "TunnelConfiguration";
        internal const string ConfigurationFileType = "xml";
    }
}
