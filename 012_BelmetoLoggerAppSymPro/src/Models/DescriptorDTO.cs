/*
 * Builds the shared descriptor model from a SiteDescriptors payload. It copies the identification
 * fields into the inherited Identification object, the location fields into the inherited Location
 * object, and sets the tower type.
 */
using Belmeto.SymProCommon.Objects;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;

namespace Belmeto.LoggerApp.SymPro.Models
{
    public class DescriptorDTO : CommonDescriptor
    {
        public DescriptorDTO(SiteDescriptors siteDescriptors)
        {
            // Identification and Location are written here, not created, so they must already
            // exist once the base constructor has run.
            Identification.SiteDescription = siteDescriptors.SiteDescription;
            Identification.SiteNumber = siteDescriptors.SiteNumber;
            Identification.Units = siteDescriptors.Units;
            Identification.ProjectDescription = siteDescriptors.Project;

            Location.Description = siteDescriptors.Location;
            Location.Elevation = siteDescriptors.AltInMeters;
            Location.Latitude = siteDescriptors.DegLat;
            Location.Longitude = siteDescriptors.DegLon;
            Location.TimeZoneOffset = siteDescriptors.TimeZoneOffset;
            Location.LockLocationInfo = siteDescriptors.IsLocationLocked;
            
            TowerType = siteDescriptors.TowerType;
        }
    }
}
