/*
 * Parsed contents of one data file: site and logger header fields, plus lists of events, sensor
 * histories, data points and voltage/temperature readings.
 */
using System;
using System.Collections.Generic;

namespace Belmeto.Common.Fusion.RwdData
{
    [Serializable]
    public class SdrData
    {
        // Site
        public int SiteNumber { get; set; }
        public string SiteDescription { get; set; }
        public string ProjectCode { get; set; }
        public string ProjectDesc { get; set; }
        public string SiteLoc { get; set; }
        public string SiteElev { get; set; }
        /// <summary>
        /// Coordinates and elevation are kept as text, so nothing here parses or range-checks them.
        /// </summary>
        public string Latitude { get; set; }
        public string Longitude { get; set; }

        // Logger
        public int SerialNumber { get; set; }
        public string SerialNoStr { get; set; }
        public string SerialNoPreStr { get; set; }
        public string HardRev { get; set; }
        public string ModelNo { get; set; }
        public double TimeZone { get; set; }

        /// <summary>
        /// None of the four lists is initialized here, so each stays null until the code that fills
        /// this object assigns it.
        /// </summary>
        public List<EventLog> EventLogs { get; set; }
        public List<SensorHistory> SensorHistories { get; set; }
        public List<DataPoint> DataPoints { get; set; }
        public List<VoltTemp> VoltsTemps { get; set; }
    }
}
