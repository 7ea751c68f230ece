/*
 * Serializable record of a logger site's identity and position (number, description, location,
 * project, coordinates, altitude, time-zone offset, units and a lock flag), with a ToString that
 * lists each field as a labelled line.
 */
using System;
using Belmeto.Common;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Communication
{
    [Serializable]
    public class SiteDescriptor : BaseDomainType
    {
        /// <summary>
        /// Sets the three text fields to empty strings so a new descriptor never holds null text;
        /// numbers start at zero and the lock flag at false.
        /// </summary>
        public SiteDescriptor()
        {
            Location = string.Empty;
            Project = string.Empty;
            SiteDescription = string.Empty;
        }

        // Basic Site Information
        public uint SiteNumber { get; set; }
        public string SiteDescription { get; set; }
        public string Location { get; set; }
        public string Project { get; set; }
        public double DegreesLongitude { get; set; }
        public double DegreesLatitude { get; set; }
        public short AltitudeInMeters { get; set; }
        public double TimeZoneOffset { get; set; }
        public SvUnits Units { get; set; }
        public bool IsLocationLocked { get; set; }

        /// <summary>
        /// Labels pass through ToSpacedIntercap instead of appearing as the raw name, and the final
        /// line uses Append rather than AppendLine, so the result has no trailing newline.
        /// </summary>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();

            sb.AppendLine($"{nameof(SiteNumber).ToSpacedIntercap()}: {SiteNumber}");
            sb.AppendLine($"{nameof(SiteDescription).ToSpacedIntercap()}: {SiteDescription}");
            sb.AppendLine($"{nameof(Location).ToSpacedIntercap()}: {Location}");
            sb.AppendLine($"{nameof(Project).ToSpacedIntercap()}: {Project}");
            sb.AppendLine($"{nameof(DegreesLongitude).ToSpacedIntercap()}: {DegreesLongitude}");
            sb.AppendLine($"{nameof(DegreesLatitude).ToSpacedIntercap()}: {DegreesLatitude}");
            sb.AppendLine($"{nameof(AltitudeInMeters).ToSpacedIntercap()}: {AltitudeInMeters}");
            sb.AppendLine($"{nameof(TimeZoneOffset).ToSpacedIntercap()}: {TimeZoneOffset}");
            sb.AppendLine($"{nameof(Units).ToSpacedIntercap()}: {Units}");
            sb.Append($"{nameof(IsLocationLocked).ToSpacedIntercap()}: {IsLocationLocked}");

            return sb.ToString();
        }
    }
}
