namespace Belmeto.LoggerApp.SymPro.Managers
{
    public partial class AutomationManager
    {
        /// <summary>
        /// Starts the automation cycle (download, import, firmware) for the database extension
        /// and raw file pattern the connection was made with; AutomationCompleted tells its end.
        /// </summary>
        internal void Configure(string databaseExtension, string rawFileSearch)
        {
            _ = this.StartAsync(databaseExtension, rawFileSearch);
        }
    }

    /// <summary>
    /// Extension of the files the automation imports, removed when it files them away.
    /// </summary>
    internal static class FileTypes
    {
        internal const string NSD = ".nsd";
    }
}
