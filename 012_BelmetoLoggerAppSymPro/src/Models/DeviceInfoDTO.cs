/*
 * Holds the site number, description, project and units copied from a SiteDescriptors payload. The
 * parameterless constructor leaves them at their defaults (zero, null strings and the default enum
 * value) so they can be filled in through the setters.
 */
using static Belmeto.SymProCommon.Enums;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;

namespace Belmeto.LoggerApp.SymPro.Models
{
    public class DeviceInfoDTO
    {
        public DeviceInfoDTO()
        {
        }

        public DeviceInfoDTO(SiteDescriptors siteDescriptors)
        {
            SiteNumber = siteDescriptors.SiteNumber;
            SiteDescription = siteDescriptors.SiteDescription;
            Project = siteDescriptors.Project;
            Units = siteDescriptors.Units;
        }

        public uint SiteNumber { get; set; }
        public string SiteDescription { get; set; }
        public string Project { get; set; }
        public SvUnits Units { get; set; }
    }
}
