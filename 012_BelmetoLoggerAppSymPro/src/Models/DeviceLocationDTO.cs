/*
 * Copies the location part of a SiteDescriptors payload, including the tower type and the lock
 * flag, into settable properties. Latitude, longitude and altitude stay nullable, so a missing
 * value stays null.
 */
using Belmeto.Logger.Communication.SymphoniePro.Payloads;

namespace Belmeto.LoggerApp.SymPro.Models
{
    public class DeviceLocationDTO
    {
        public DeviceLocationDTO(SiteDescriptors siteDescriptors)
        {
            Location = siteDescriptors.Location;
            TowerType = siteDescriptors.TowerType;
            DegLat = siteDescriptors.DegLat;
            DegLon = siteDescriptors.DegLon;
            AltInMeters = siteDescriptors.AltInMeters;
            // The offset is explicitly converted to decimal here, while the other values keep the
            // type they have in the payload.
            TimeZoneOffset = (decimal)siteDescriptors.TimeZoneOffset;
            IsLocationLocked = siteDescriptors.IsLocationLocked;
        }

        public string Location { get; set; }
        public string TowerType { get; set; }
        public double? DegLat { get; set; }
        public double? DegLon { get; set; }
        public double? AltInMeters { get; set; }
        public decimal TimeZoneOffset { get; set; }
        public bool IsLocationLocked { get; set; }
    }
}
