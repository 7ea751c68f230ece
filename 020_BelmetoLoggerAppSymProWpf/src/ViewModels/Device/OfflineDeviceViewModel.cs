/*
 * Sets up a device for offline work. The constructor turns site view off, turns offline mode on
 * and seeds each site-level instrument setting with a default value and its own setting name. It
 * attaches the property change handlers last, after those defaults are in place.
 */
using Belmeto.LoggerApp.Diagnostics;
using static Belmeto.SymProCommon.Enums;
using System.Windows;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device
{
    public class OfflineDeviceViewModel : BaseDeviceViewModel
    {
        public OfflineDeviceViewModel()
        {
            this.IsSiteViewMode = false;
            this.IsOfflineMode = true;

            // Each call passes the same value twice, a true flag and the setting's name. Numeric
            // site fields start at 0.0, text fields at empty, SiteNumber at 1, the lock flag at
            // false and the units at SvUnits.Kpa.
            SiteAltInMetersInstrumentSetting.SetInstrumentSetting(0.0, 0.0, true, "SiteAltInMeters");
            SiteTimeZoneInstrumentSetting.SetInstrumentSetting(0.0, 0.0, true, "SiteTimeZone");
            SiteDegLatInstrumentSetting.SetInstrumentSetting(0.0, 0.0, true, "SiteDegLat");
            SiteDegLonInstrumentSetting.SetInstrumentSetting(0.0, 0.0, true, "SiteDegLon");
            SiteDescriptionInstrumentSetting.SetInstrumentSetting(string.Empty, string.Empty, true, "SiteDescription");
            SiteLockLocationInfo.SetInstrumentSetting(false, false, true, "SiteLockLocationInfo");
            SiteLocationInstrumentSetting.SetInstrumentSetting(string.Empty, string.Empty, true, "SiteLocation");
            SiteNumberInstrumentSetting.SetInstrumentSetting(1, 1, true, "SiteNumber");
            SiteProjectInstrumentSetting.SetInstrumentSetting(string.Empty, string.Empty, true, "SiteProject");
            SiteSvUnitsInstrumentSetting.SetInstrumentSetting(SvUnits.Kpa, SvUnits.Kpa, true, "SiteSvUnits");

            // This runs after seeding, so the handlers are attached only once every setting holds
            // its default.
            SetupInstrumentSettingPropertyChangedHandlers();
        }

    }
}
