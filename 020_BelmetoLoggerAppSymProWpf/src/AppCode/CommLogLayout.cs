using System;
using log4net.Layout;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    /// <summary>
    /// The layout of the communication log: a header that names the program, its version and the
    /// time the log was saved, then one line a message.
    /// </summary>
    public class CommLogLayout : PatternLayout
    {
        public CommLogLayout() : base("%message%newline")
        {
        }

        public override string Header => string.Format(
            "BELMETO Systems SymphoniePRO Desktop Application" + Environment.NewLine +
            "Communication log" + Environment.NewLine +
            "Software version:\t{0}" + Environment.NewLine +
            "Generated (local):\t{1:yyyy-MM-dd HH.mm.ss}" + Environment.NewLine +
            "Generated (UTC):\t{2:yyyy-MM-dd HH.mm.ss}" + Environment.NewLine +
            Environment.NewLine,
            Utilities.GetFormattedSoftwareVersion(),
            DateTime.Now,
            DateTime.UtcNow);
    }
}
