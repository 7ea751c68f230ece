/*
 * Carries a failed configuration load's file path and error text to handlers. ErrorMessage
 * combines both into a fixed two-line text, and both properties start empty, so neither part shows
 * as null.
 */
using System;
using System.Text;

namespace Belmeto.Logger.Export.SymphoniePro.SensorConfiguration
{
    public class SensorConfigurationLoadFailureEventArgs : EventArgs
    {
        public SensorConfigurationLoadFailureEventArgs()
        {
            FilePath = string.Empty;
            Message = String.Empty;
        }

        public string FilePath { get; set; }
        public string ErrorMessage
        {
            get
            {
                var stringBuilder = new StringBuilder();
                stringBuilder.AppendLine("Sensor configuration file failed to load");
                stringBuilder.AppendLine($"File Path: {FilePath}; Error:{Message}");

                return stringBuilder.ToString();
            }
        }
        public string Message { get; set; }
    }
}
