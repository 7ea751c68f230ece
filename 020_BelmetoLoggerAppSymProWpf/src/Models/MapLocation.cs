/*
 * Map pin model for a site: CreateAsync builds it through the private constructor, which sets the
 * position and a two-line title, and then, only when a tooltip is wanted, awaits GenerateTooltip
 * to fill Description. Tooltip times are shifted either by the site's time zone offset or to the
 * machine's local time, depending on the fleet view's ShowLoggerTime setting.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Microsoft.Maps.MapControl.WPF;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    public class MapLocation
    {
        private Location _Location;

        public string Title { get; set; }
        public string Description { get; set; }
        public ISymPROSite Site { get; set; }

        /// <summary>
        /// Never returns null; an unset location reads as latitude 0, longitude 0.
        /// </summary>
        public Location Location
        {
            get
            {
                if (_Location == null)
                    _Location = new Location(0.0, 0.0);
                return _Location;
            }
            set { _Location = value; }
        }

        public static async Task<MapLocation> CreateAsync(double latitude, double longitude, ISymPROSite site, bool showToolTip)
        {
            var mapLocation = new MapLocation(latitude, longitude, site, showToolTip);
            if (showToolTip)
                mapLocation.Description = await mapLocation.GenerateTooltip(site);
            return mapLocation;
        }

        private MapLocation(double latitude, double longitude, ISymPROSite site, bool showToolTip)
        {
            Site = site;
            Location = new Location(latitude, longitude);
            // The site number is zero-padded to six digits, so 42 becomes 000042, on the line
            // above the site description.
            Title = string.Format("{0}\r\n{1}", site.CommonDescriptor.Identification.SiteNumber.ToString(CultureInfo.InvariantCulture).PadLeft(6, '0'), site.CommonDescriptor.Identification.SiteDescription);
        }

        private async Task<string> GenerateTooltip(ISymPROSite site)
        {
            // The data summary stays empty unless the site has both a data store and its file.
            var dataSummary = !site.HasDataStore() || !site.HasDataStoreFile() ? string.Empty : site.DataStore.GetFormattedDataSummaryInLocalTime();
            var lastTime = site.CommonDescriptor.LastConnection.Start;
            var connectionDescriptorTime = (await site.GetConnectionDescriptorAsync()).Start;
            if (SymProAppContext.Instance.GetFleetViewModel().ShowLoggerTime)
            {
                // Splits a fractional hour offset into hours and minutes. Convert.ToInt32 rounds
                // halves to even, so 5.5 gives hour 6 and minutes -30, and TimeSpan(6, -30, 0)
                // still totals 5:30; 4.5 gives 4 and 30.
                var hour = Convert.ToInt32(site.CommonDescriptor.Location.TimeZoneOffset);
                var minutes = Convert.ToInt32((site.CommonDescriptor.Location.TimeZoneOffset - Convert.ToInt32(site.CommonDescriptor.Location.TimeZoneOffset)) * 60);

                var delta = new TimeSpan(hour, minutes, 0);

                if (lastTime != null)
                    lastTime = lastTime.Value + delta;
                if (connectionDescriptorTime != null)
                    connectionDescriptorTime = connectionDescriptorTime.Value + delta;
            }
            else
            {
                if (lastTime != null)
                    lastTime = lastTime.Value.ToLocalTime();
                if (connectionDescriptorTime != null)
                    connectionDescriptorTime = connectionDescriptorTime.Value.ToLocalTime();
            }

            // The text comes from the MapPointTooltip resource format with six placeholders; a
            // missing last connection shows empty, and a missing expected connection shows the
            // NoneExpected string.
            return string.Format(App.GetUIString("MapPointTooltip", false), site.CommonDescriptor.Identification.ProjectDescription,
                                                                            site.CommonDescriptor.Identification.SiteDescription,
                                                                            site.CommonDescriptor.Location.Description,
                                                                            dataSummary,
                                                                            lastTime == null ? string.Empty : lastTime.Value.ToString("yyyy-MM-dd HH:mm"),
                                                                            connectionDescriptorTime == null ? App.GetUIString("NoneExpected", false) : connectionDescriptorTime.Value.ToString("yyyy-MM-dd HH:mm"));
        }
    }
}
