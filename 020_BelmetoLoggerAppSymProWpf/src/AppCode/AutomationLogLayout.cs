/*
 * A log4net pattern layout that adds a "site" pattern keyword and writes a header of software and
 * machine details at the top of each log. The header text is rebuilt from live environment values
 * every time log4net reads it.
 */
using System;
using log4net.Layout;
using log4net.Util;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    public class AutomationLogLayout : PatternLayout
    {
        #region Constructors

        public AutomationLogLayout()
        {
            // Registered in the constructor so that %site is known before the conversion pattern
            // is parsed; CustomPatternConverter then renders it.
            AddConverter(new ConverterInfo { Name = "site", Type = typeof(CustomPatternConverter) });
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Expression-bodied, so both timestamps show the moment of reading. Log version is the
        /// fixed value 1. Slot {9} is a whole line whose label is chosen by bitness. Memory uses
        /// two decimals, so 15.9 becomes "15.90". The closing "Timestamp" line heads the entries
        /// below.
        /// </summary>
        public override string Header => string.Format(
            "BELMETO Systems SymphoniePRO Desktop Application" + Environment.NewLine +
            "Software version:\t{0}" + Environment.NewLine +
            "Log version:\t{1}" + Environment.NewLine +
            "Generated (local):\t{2:yyyy-MM-dd HH.mm.ss}" + Environment.NewLine +
            "Generated (UTC):\t{3:yyyy-MM-dd HH.mm.ss}" + Environment.NewLine +
            Environment.NewLine +
            "User:\t{4}" + Environment.NewLine +
            "Machine:\t{5}" + Environment.NewLine +
            "CPU:\t{6}" + Environment.NewLine +
            "Memory:\t{7} GB" + Environment.NewLine +
            "Windows:\t{8}" + Environment.NewLine +
            "{9}" + Environment.NewLine +
            ".Net Version:\t{10}" + Environment.NewLine +
            "System Culture:\t{11}" + Environment.NewLine +
            "Decimal Separator:\t\"{12}\"" + Environment.NewLine +
            Environment.NewLine +
            "Timestamp" + Environment.NewLine, 
            Utilities.GetFormattedSoftwareVersion(), 
            1, 
            DateTime.Now, 
            DateTime.UtcNow,
            Environment.UserName,
            Environment.MachineName,
            Utilities.GetCPUInfo(),
            Utilities.GetRAMInGB().ToString("0.00"),
            Environment.OSVersion,
            Environment.Is64BitOperatingSystem ? "Operating System:\t64 bit" : "Operating System:\t32 bit",
            Environment.Version,
            System.Threading.Thread.CurrentThread.CurrentCulture.EnglishName,
            System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator);

        #endregion
    }
}
