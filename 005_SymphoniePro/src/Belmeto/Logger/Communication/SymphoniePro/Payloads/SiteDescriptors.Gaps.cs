namespace Belmeto.Logger.Communication.SymphoniePro.Payloads
{
    public partial class SiteDescriptors
    {
        /// <summary>Tower type of the site; the logger's block does not hold it.</summary>
        public string TowerType;

        /// <summary>Whether the location fields are locked against change.</summary>
        public bool IsLocationLocked;

        /// <summary>
        /// The site descriptor the logger session reads (IGppiSV.GetSiteDescriptor), as the
        /// business layer's SiteDescriptors.
        /// </summary>
        public static implicit operator SiteDescriptors(SiteDescriptor descriptor)
        {
            if (descriptor == null)
            {
                return null;
            }
            return new SiteDescriptors
            {
                SiteNumber = descriptor.SiteNumber,
                SiteDescription = descriptor.SiteDescription,
                Location = descriptor.Location,
                Project = descriptor.Project,
                DegLon = descriptor.DegreesLongitude,
                DegLat = descriptor.DegreesLatitude,
                AltInMeters = descriptor.AltitudeInMeters,
                TimeZoneOffset = descriptor.TimeZoneOffset,
                Units = descriptor.Units,
                IsLocationLocked = descriptor.IsLocationLocked
            };
        }

        /// <summary>
        /// These descriptors as the site descriptor the logger session writes
        /// (IGppiSV.SetSiteDescriptor).
        /// </summary>
        public SiteDescriptor ToSiteDescriptor()
        {
            return new SiteDescriptor
            {
                SiteNumber = SiteNumber,
                SiteDescription = SiteDescription,
                Location = Location,
                Project = Project,
                DegreesLongitude = DegLon,
                DegreesLatitude = DegLat,
                AltitudeInMeters = AltInMeters,
                TimeZoneOffset = TimeZoneOffset,
                Units = Units,
                IsLocationLocked = IsLocationLocked
            };
        }
    }
}
