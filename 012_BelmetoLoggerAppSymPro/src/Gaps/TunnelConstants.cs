namespace Belmeto.LoggerApp.SymPro.Tunnel
{
    /// <summary>
    /// Name and type of the tunnel configuration file in the user settings folder.
    /// </summary>
    internal static class Constants
    {
        internal const string ConfigurationFileName = "TunnelConfigurations";
        internal const string ConfigurationFileType = "xml";
    }
}
