using System.IO;
using log4net.Core;
using log4net.Layout.Pattern;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    /// <summary>
    /// The %site keyword of AutomationLogLayout: the "site" property of the logging event.
    /// </summary>
    public class CustomPatternConverter : PatternLayoutConverter
    {
        protected override void Convert(TextWriter writer, LoggingEvent loggingEvent)
        {
            writer.Write(loggingEvent.LookupProperty("site"));
        }
    }
}
