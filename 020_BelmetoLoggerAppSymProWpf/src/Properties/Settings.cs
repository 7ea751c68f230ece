using System.Configuration;

namespace Belmeto.LoggerApp.SymPro.Wpf.Properties
{
    /// <summary>
    /// The program's application settings.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Where the logger's user manual is opened from (About).
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("SymphoniePRO Data Logger Manual.pdf")]
        public string SymphoniePRODataLoggerManualLocation => (string)this[nameof(SymphoniePRODataLoggerManualLocation)];
    }
}
