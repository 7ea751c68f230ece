/*
 * Lists the 27 site-list export columns, with implicit values 0 to 26 in declared order, so
 * inserting a member shifts every later value; a ResourceKey attribute ties each column to a
 * resource string key.
 */
using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.SymPro.Export
{
    public enum SiteListExportColumns
    {
        /// <summary>
        /// The key is a separate string from the member name, so renaming one leaves the other as
        /// it is; ProjectName, for one, uses Project.
        /// </summary>
        [ResourceKey("Project")]
        ProjectName,
        [ResourceKey("SiteNumber")]
        SiteNumber,
        [ResourceKey("SiteDescription")]
        SiteDescription,
        [ResourceKey("Tower")]
        TowerName,
        [ResourceKey("Location")]
        LocationDescription,
        [ResourceKey("Latitude")]
        Latitude,
        [ResourceKey("Longitude")]
        Longitude,
        [ResourceKey("Elevation")]
        Elevation,
        /// <summary>
        /// The key is spelled TimezoneOffset, with a lowercase z, unlike the member.
        /// </summary>
        [ResourceKey("TimezoneOffset")]
        TimeZoneOffset,
        [ResourceKey("LoggerSerialNumber")]
        LoggerSerialNumber,
        [ResourceKey("LoggerFirmware")]
        LoggerFirmware,
        [ResourceKey("iPackSerialNumber")]
        iPackSerialNumber,
        [ResourceKey("iPackFirmware")]
        iPackFirmware,
        [ResourceKey("StartDate")]
        StartDate,
        [ResourceKey("EndDate")]
        EndDate,
        [ResourceKey("LastConnected")]
        LastConnectedDate,
        [ResourceKey("BatteryVoltage")]
        LastConnectedBatteryVoltage,
        /// <summary>
        /// NextConnectionDate uses the short key Connection, just as LastConnectedBatteryVoltage
        /// above uses BatteryVoltage.
        /// </summary>
        [ResourceKey("Connection")]
        NextConnectionDate,
        [ResourceKey("LoggerListenEnabled")]
        LoggerListenEnabled,
        [ResourceKey("LoggerListenDuration")]
        LoggerListenDuration,
        [ResourceKey("LoggerListenFrequency")]
        LoggerListenFrequency,
        [ResourceKey("LoggerListenTime")]
        LoggerListenTime,
        [ResourceKey("LoggerInitiatedEnabled")]
        LoggerInitiatedEnabled,
        [ResourceKey("LoggerInitiatedFrequency")]
        LoggerInitiatedFrequency,
        [ResourceKey("LoggerInitiatedTime")]
        LoggerInitiatedTime,
        /// <summary>
        /// LoggerAccessPinEnabled uses the reordered key PinAccessEnabled.
        /// </summary>
        [ResourceKey("PinAccessEnabled")]
        LoggerAccessPinEnabled,
        [ResourceKey("AutomatedActionsEnabled")]
        AutomatedActionsEnabled
    }
}
