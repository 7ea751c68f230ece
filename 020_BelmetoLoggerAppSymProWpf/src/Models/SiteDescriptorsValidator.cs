using System;
using System.Collections.Generic;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using App = Belmeto.LoggerApp.SymPro.Wpf.App;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;

namespace Belmeto.LoggerApp.SymPro.Models
{
    /// <summary>
    /// Validates the site descriptors (site number, texts, position, time zone, units) before they
    /// are written to a logger, a site file or an instrument configuration file. The logger keeps
    /// each text in 20 bytes with a closing zero, the position in 1e-7 degrees, the elevation in a
    /// signed 16-bit number and the time zone in quarter hours.
    /// </summary>
    public sealed class SiteDescriptorsValidator
    {
        public const int MaxTextLength = 19;
        public const uint MaxSiteNumber = 999999;

        private static readonly Lazy<SiteDescriptorsValidator> lazy = new Lazy<SiteDescriptorsValidator>(() => new SiteDescriptorsValidator());

        private SiteDescriptorsValidator()
        {
        }

        public static SiteDescriptorsValidator Validator => lazy.Value;

        public IList<string> Validate(SiteDescriptors descriptors)
        {
            var errors = new List<string>();
            errors.AddRange(ValidateSiteNumber(descriptors.SiteNumber));
            errors.AddRange(ValidateLatitude(descriptors.DegLat));
            errors.AddRange(ValidateLongitude(descriptors.DegLon));
            errors.AddRange(ValidateElevation(descriptors.AltInMeters));
            errors.AddRange(ValidateTimeZoneOffset(descriptors.TimeZoneOffset, false));
            return errors;
        }

        public IList<string> ValidateSiteNumber(uint siteNumber)
        {
            return Check(siteNumber >= 1 && siteNumber <= MaxSiteNumber, "ValidateSiteNumber", siteNumber);
        }

        public IList<string> ValidateLatitude(double latitude)
        {
            return Check(latitude >= -90 && latitude <= 90, "ValidateLatitude", latitude);
        }

        public IList<string> ValidateLongitude(double longitude)
        {
            return Check(longitude >= -180 && longitude <= 180, "ValidateLongitude", longitude);
        }

        public IList<string> ValidateElevation(double elevation)
        {
            return Check(elevation >= short.MinValue && elevation <= short.MaxValue, "ValidateElevation", elevation);
        }

        /// <summary>
        /// The offset must be whole quarter hours from -12 to +14 hours; with allowNull a missing
        /// offset passes.
        /// </summary>
        public IList<string> ValidateTimeZoneOffset(double? offset, bool allowNull)
        {
            if (offset == null)
            {
                return Check(allowNull, "ValidateTimeZoneOffset", string.Empty);
            }
            var quarters = offset.Value * 4;
            return Check(offset >= -12 && offset <= 14 && Math.Abs(quarters - Math.Round(quarters)) < 1e-9, "ValidateTimeZoneOffset", offset);
        }

        public IList<string> ValidateSiteUnitsString(string units)
        {
            var valid = units != null && Enum.TryParse(units.Trim(), true, out SvUnits parsed) && Enum.IsDefined(typeof(SvUnits), parsed);
            return Check(valid, "ValidateSiteUnits", units);
        }

        /// <summary>
        /// Accepts "true" or "false" (any case, spaces trimmed) and writes back the trimmed text.
        /// </summary>
        public IList<string> ValidateLocationLocked(ref string value)
        {
            var trimmed = value?.Trim() ?? string.Empty;
            var valid = bool.TryParse(trimmed, out _);
            if (valid)
            {
                value = trimmed;
            }
            return Check(valid, "ValidateLocationLocked", trimmed);
        }

        public IList<string> TrimLocation(ref string value)
        {
            return Trim(ref value, "TrimLocation");
        }

        public IList<string> TrimSiteDescription(ref string value)
        {
            return Trim(ref value, "TrimSiteDescription");
        }

        public IList<string> TrimSiteProject(ref string value)
        {
            return Trim(ref value, "TrimSiteProject");
        }

        /// <summary>
        /// Cuts a text to the length the logger keeps and says so when it did.
        /// </summary>
        private static IList<string> Trim(ref string value, string key)
        {
            var warnings = new List<string>();
            if (value != null && value.Length > MaxTextLength)
            {
                warnings.Add(App.GetUIStringFormatted(key, false, value, MaxTextLength.ToString()));
                value = value.Substring(0, MaxTextLength);
            }
            return warnings;
        }

        private static IList<string> Check(bool valid, string key, object value)
        {
            var errors = new List<string>();
            if (!valid)
            {
                errors.Add(App.GetUIStringFormatted(key, false, Convert.ToString(value)));
            }
            return errors;
        }
    }
}
