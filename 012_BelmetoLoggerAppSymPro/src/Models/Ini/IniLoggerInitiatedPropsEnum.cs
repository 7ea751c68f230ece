using System.ComponentModel;

namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
    /// <summary>
    /// Time is stored under "Time(UTC)", so the value is read as UTC.
    /// </summary>
    public enum IniLoggerInitiatedPropsEnum
    {
        [Description("Frequency")]
        Frequency,
        [Description("Time(UTC)")]
        Time,
        [Description("PrimaryHost")]
        PrimaryHost,
        [Description("PrimaryPort")]
        PrimaryPort,
        [Description("SecondaryHost")]
        SecondaryHost,
        [Description("SecondaryPort")]
        SecondaryPort,
        /// <summary>
        /// Backup is a key of the logger initiated schedule.
        /// </summary>
        [Description("Backup")]
        Backup,

        // Other names the main program (020) uses for the same keys: its writer and its reader
        // name a key differently, so each stands for the key it means.
        [Description("Backup")] BackupHostEnabled = Backup,
        [Description("Frequency")] DialoutFrequency = Frequency,
        [Description("Backup")] EnableBackup = Backup,
        [Description("Frequency")] FrequencyField = Frequency,
        [Description("PrimaryHost")] HostName1 = PrimaryHost,
        [Description("SecondaryHost")] HostName2 = SecondaryHost,
        [Description("Frequency")] LoggerInitiatedFrequency = Frequency,
        [Description("PrimaryHost")] LoggerInitiatedHostPrimary = PrimaryHost,
        [Description("SecondaryHost")] LoggerInitiatedHostSecondary = SecondaryHost,
        [Description("PrimaryPort")] LoggerInitiatedPortPrimary = PrimaryPort,
        [Description("SecondaryPort")] LoggerInitiatedPortSecondary = SecondaryPort,
        [Description("Time(UTC)")] LoggerInitiatedTime = Time,
        [Description("PrimaryPort")] Port1 = PrimaryPort,
        [Description("SecondaryPort")] Port2 = SecondaryPort,
        [Description("PrimaryHost")] PrimaryHostName = PrimaryHost,
        [Description("SecondaryHost")] SecondaryHostName = SecondaryHost,
    }
}
