/*
 * Keys of the logger-initiated schedule section: frequency, UTC time, primary and secondary host
 * and port, and backup.
 */
using System.ComponentModel;

namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
    public enum IniLoggerInitiatedPropsEnum
    {
        [Description("Frequency")]
        Frequency,
        /// <summary>
        /// Key text includes the "(UTC)" suffix.
        /// </summary>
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
        [Description("Backup")]
        Backup
    }
}
