/*
 * Builds the shared descriptor from site descriptors; Project becomes ProjectDescription and
 * AltInMeters becomes Elevation.
 */
using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;
using Belmeto.SymProCommon.Objects;

namespace Belmeto.Logger.Export.SymphoniePro
{
    public class Descriptor : CommonDescriptor
    {
        /// <summary>
        /// Assigns into the inherited Identification and Location objects without creating them, so
        /// they must already exist when this body runs.
        /// </summary>
        public Descriptor(SiteDescriptors siteDescriptors)
        {
            Identification.SiteDescription = siteDescriptors.SiteDescription;
            Identification.SiteNumber = siteDescriptors.SiteNumber;
            Identification.Units = siteDescriptors.Units;
            Identification.ProjectDescription = siteDescriptors.Project;
            Location.Description = siteDescriptors.Location;
            Location.Elevation = siteDescriptors.AltInMeters;
            Location.Latitude = siteDescriptors.DegLat;
            Location.Longitude = siteDescriptors.DegLon;
        }
    }
}
