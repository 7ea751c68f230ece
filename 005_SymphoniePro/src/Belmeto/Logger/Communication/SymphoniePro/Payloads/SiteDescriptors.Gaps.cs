using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Communication.SymphoniePro.Payloads
{
    public partial class SiteDescriptors
    {
        /// <summary>Tower type of the site; the logger's block does not hold it.</summary>
        public string TowerType;

        /// <summary>Whether the location fields are locked against change.</summary>
        public bool IsLocationLocked;

        /// <summary>
        /// Set after an edit, cleared when the descriptors were read again from the logger (020).
        /// </summary>
        public bool IsDirty;

        /// <summary>
        /// The descriptors as the main program's site pages edit them (020).
        /// </summary>
        public SiteDescriptors(uint siteNumber, string siteDescription, string location, string project, double latitude, double longitude,
            double elevation, decimal timeZoneOffset, SvUnits units, bool isLocationLocked)
        {
            SiteNumber = siteNumber;
            SiteDescription = siteDescription;
            Location = location;
            Project = project;
            DegLat = latitude;
            DegLon = longitude;
            AltInMeters = (short)elevation;
            TimeZoneOffset = (double)timeZoneOffset;
            Units = units;
            IsLocationLocked = isLocationLocked;
        }

        /// <summary>
        /// Takes the site number, description, project and units of other descriptors.
        /// </summary>
        public void SetDeviceInfo(SiteDescriptors other)
        {
            SiteNumber = other.SiteNumber;
            SiteDescription = other.SiteDescription;
            Project = other.Project;
            Units = other.Units;
            TowerType = other.TowerType;
        }

        /// <summary>
        /// Takes the location, position, elevation, time zone and lock of other descriptors.
        /// </summary>
        public void SetDeviceLocationInfo(SiteDescriptors other)
        {
            Location = other.Location;
            DegLat = other.DegLat;
            DegLon = other.DegLon;
            AltInMeters = other.AltInMeters;
            TimeZoneOffset = other.TimeZoneOffset;
            IsLocationLocked = other.IsLocationLocked;
        }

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
