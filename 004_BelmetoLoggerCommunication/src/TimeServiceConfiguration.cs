/*
 * Serializable choice of time sources: GPS, SNTP or both flags, plus the SNTP server name, empty
 * by default.
 */
using System;

namespace Belmeto.Logger.Communication
{
    [Serializable]
    public class TimeServiceConfiguration
    {
        public TimeServiceConfiguration()
        {
            SntpServer = string.Empty;
        }

        public bool UseGps { get; set; }
        public bool UseSntp { get; set; }
        public string SntpServer { get; set; }
    }
}
