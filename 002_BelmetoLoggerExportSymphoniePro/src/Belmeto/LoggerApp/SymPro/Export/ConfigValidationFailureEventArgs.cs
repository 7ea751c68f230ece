/*
 * Carries a failed export-configuration check to event handlers. FilePath and a raw message are
 * stored, and reading Message builds multi-line text: a fixed heading, the path if it is not
 * blank, then the indented raw message.
 */
namespace Belmeto.LoggerApp.SymPro.Export
{
    using System;
    using System.Text;

    public class ConfigValidationFailureEventArgs : EventArgs
    {
        private string _message;

        public ConfigValidationFailureEventArgs()
        {
            FilePath = string.Empty;
            Message  = string.Empty;
        }

        //.....................................................Properties 

        public string FilePath { get; set; }

        public string Message
        {
            get
            {
                var msg = new StringBuilder();

                msg.AppendLine("EXPORT CONFIGURATION FAILED TO VALIDATE");

                if (!string.IsNullOrWhiteSpace(FilePath))
                {
                    msg.AppendFormat("  {0}: {1}", "FilePath", FilePath);
                    msg.AppendLine();
                }

                // The setter stores only the raw text and the getter wraps it, so assigning a read
                // Message back nests a second heading.
                msg.AppendLine("  " + _message);

                return msg.ToString();
            }
            set { _message = value; }
        }
    }
}
