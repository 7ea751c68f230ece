using System;

namespace Belmeto.SymProCommon.Objects
{
    /// <summary>
    /// What every site, logger and iPack descriptor has in common.
    /// </summary>
    [Serializable()]
    public class CommonDescriptor
    {
        public SiteIdentification Identification { get; set; } = new SiteIdentification();
        public SiteLocation Location { get; set; } = new SiteLocation();
        public string TowerType { get; set; }
        // Read and written by the site store (010) when it builds a DataStoreDescriptor.
        public KnownEquipment LastKnownEquipment { get; set; } = new KnownEquipment();
        public ConnectionSummary LastConnection { get; set; } = new ConnectionSummary();
        public ConnectionSchedule LoggerInitiatedDescriptor { get; set; } = new ConnectionSchedule();
        public ConnectionSchedule LoggerListeningDescriptor { get; set; } = new ConnectionSchedule();
        public bool AutomationIsEnabled { get; set; }
    }

    /// <summary>
    /// Who the site is: its number, names and units.
    /// </summary>
    [Serializable()]
    public class SiteIdentification
    {
        public uint SiteNumber { get; set; }
        public string SiteDescription { get; set; }
        public string ProjectDescription { get; set; }
        public Enums.SvUnits Units { get; set; }
        public DateTime? CommissionDate { get; set; }

        /// <summary>
        /// The site as lists show it: the number in six digits and the description, e.g.
        /// "000123 North ridge".
        /// </summary>
        public string PrintableSiteDescription => $"{SiteNumber:000000} {SiteDescription}";
    }

    /// <summary>
    /// Where the site is; the coordinates stay null until known.
    /// </summary>
    [Serializable()]
    public class SiteLocation
    {
        public string Description { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public double? Elevation { get; set; }
        public double TimeZoneOffset { get; set; }
        public bool LockLocationInfo { get; set; }
    }

    /// <summary>
    /// The logger and iPack last seen at the site; numbers stay null until known.
    /// </summary>
    [Serializable()]
    public class KnownEquipment
    {
        public int? LoggerFW { get; set; }
        public int? LoggerSN { get; set; }
        public string LoggerModel { get; set; }
        public int? LoggerModelNum { get; set; }
        public int? iPackFW { get; set; }
        public int? iPackSN { get; set; }
        public string iPackModel { get; set; }
        public int? iPackModelNum { get; set; }

        /// <summary>
        /// Model number and serial number as one, as the connected devices show it (e.g.
        /// 820600042); empty while the serial number is unknown.
        /// </summary>
        public string LoggerSerialWithModel => LoggerSN.HasValue ? LoggerModelNum.GetValueOrDefault().ToString("000") + LoggerSN.Value.ToString("00000") : string.Empty;
        public string iPackSerialWithModel => iPackSN.HasValue ? iPackModelNum.GetValueOrDefault().ToString("000") + iPackSN.Value.ToString("00000") : string.Empty;
    }

    /// <summary>
    /// The last connection to the site and the state of its automation.
    /// </summary>
    [Serializable()]
    public class ConnectionSummary
    {
        public DateTime? Start { get; set; }
        public short? MainBattery { get; set; }
        public int? SignalStrength { get; set; }
        public string AutomationSummary { get; set; }
        public bool AutomationRunning { get; set; }
        public bool AutomationError { get; set; }
        public bool AutomationHasCompleted { get; set; }
        public string AutomationCurrentStatus { get; set; }
        public int? DurationSec { get; set; }
        public Enums.ConnectionProtocol? Protocol { get; set; }
    }

    /// <summary>
    /// When the logger calls out, or listens for calls: on/off, interval, time of day and timeout.
    /// </summary>
    [Serializable()]
    public class ConnectionSchedule
    {
        public bool Enabled { get; set; }
        public int? Interval { get; set; }
        public int? TimeOfDay { get; set; }
        public uint? Timeout { get; set; }
    }
}
