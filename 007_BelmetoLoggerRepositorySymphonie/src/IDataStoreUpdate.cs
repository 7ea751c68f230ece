using System;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Repository.SymphoniePro;

/// <summary>
/// Contract for editing records that already exist in an opened store.
/// </summary>
public interface IDataStoreUpdate
{
    /// <summary>
    /// Each UpdateSiteProperty overload changes only its own group of settings: site number,
    /// description, location, position, remote link, call-in or call-out.
    /// </summary>
    void UpdateSiteProperty(uint siteNumber);

    /// <summary>
    /// Stores the site's encryption key as raw bytes.
    /// </summary>
    void UpdateSitePropertyEncryptionKey(byte[] encryptionKey);

    /// <summary>
    /// A null pin is accepted here.
    /// </summary>
    void UpdateSitePropertyPin(int? pin);

    void UpdateSitePropertyWiringPanelType(byte wiringPanelType);

    void UpdateSiteProperty(string siteDescription, string project, string towerType, DateTime? commissionDate, SvUnits unit);
    void UpdateSiteProperty(string location, bool locklocationinfo, double? latitude, double? longitude, double? elevation, decimal timezone);
    /// <summary>
    /// Updates only the coordinates and elevation; the location text and lock flag stay as they
    /// are.
    /// </summary>
    void UpdateSiteProperty(double? latitude, double? longitude, double? elevation);
    void UpdateSiteProperty(string ipAddress, bool keepAlive, bool skipDownload, string phoneNumber, short remoteMode, int? pin);
    void UpdateSiteProperty(int callListenTimeout, bool callInEnabled, short callInMode, int callInInterval, int callInTimeOfDay, byte callInDayOfWeek);
    void UpdateSiteProperty(bool callOutEnabled, short callOutMode, int callOutInterval, int callOutTimeOfDay, byte callOutDayOfWeek);
        
    /// <summary>
    /// Logger details and iPack details are updated by separate calls; both take the connection
    /// time.
    /// </summary>
    void UpdateLastConnection(DateTime lastConnectionTime, int? lastLoggerFirmware, int? lastLoggerSerialNumber, int? lastLoggerModel, short? lastBatteryTenths, int? lastSignalStrength);
    void UpdateLastConnectioniPack(DateTime lastConnectionTime, int? lastiPackFirmware, int? lastiPackSerialNumber, int? lastiPackModel);

    /// <summary>
    /// The nullable bool and date parameters allow a value to be absent.
    /// </summary>
    void UpdateAutoActionSettings(DateTime? earliestFileToRetrieveDate,
        DateTime? automationStarted,
        bool? autoActionEnabled,
        bool? autoActionUpdateLoggerFirmware,
        string autoActionLoggerFirmwareLocation,
        bool? autoActionUpdateiPackFirmware,
        string autoActioniPackFirmwareLocation,
        bool? autoActionRetriveUnsentFiles,
        bool? autoActionImportFiles,
        bool? disconnectAfterAutomation,
        string lastAutoActionSummary);

    /// <summary>
    /// Same as the overload above, but without the automation start time and the last summary text.
    /// </summary>
    void UpdateAutoActionSettings(DateTime? earliestFileToRetrieveDate,
        bool? autoActionEnabled,
        bool? autoActionUpdateLoggerFirmware, 
        string autoActionLoggerFirmwareLocation,
        bool? autoActionUpdateiPackFirmware,
        string autoActioniPackFirmwareLocation,
        bool? autoActionRetriveUnsentFiles,
        bool? autoActionImportFiles,
        bool? disconnectAfterAutomation);
        
    /// <summary>
    /// Sets only the automation start time; null is accepted.
    /// </summary>
    void UpdateAutomationStarted(DateTime? automationStarted);

    /// <summary>
    /// Replaces the class, code and parameters of an event that already exists.
    /// </summary>
    void UpdateEventItem(EventItem item, byte Class, short code, int? param1, int? param2, int? param3);

    /// <summary>
    /// Overwrites the settings of an existing sensor history item with the values passed in.
    /// </summary>
    void UpdateSensorHistoryItem(SensorHistory item,
        double? boomAngle,
        string description,
        decimal? height,
        short dataType,
        double offset,
        double scaleFactor,
        byte? scmType,
        string serialNumber,
        string units,
        double vaneMountingAngle,
        byte referenceVoltage,
        byte mathType,
        float thermistorA,
        float thermistorB,
        float thermistorC,
        float deadBandEastSide,
        float deadBandWestSide,
        bool statDataEnable,
        bool rawSampleEnable);

    void UpdateNote(Note note);

    /// <summary>
    /// Modify historical detail for a sensor.
    /// </summary>
    void EditSensorHistory(SensorHistory originalHistory, SensorHistory modifiedHistory);

    /// <summary>
    /// Delete the specified sensor history object.  While this performs a hard delete, it's important to understand the implications of this operation as it affects downstream data.
    /// </summary>
    void DeleteSensorHistory(SensorHistory sh);

    /// <summary>
    /// Delete a package and all associated datapoints.
    /// </summary>
    void DeletePackageData(int packageId);

    /// <summary>
    /// Collapse sensor histories that overlap in time. This occurs when two histories exist on the same sensor channel with the same timestamp.  
    /// This will remove the second history(s) and update the parent packages to reference the first SensorHistory as the source of truth.
    /// </summary>
    void CollapseDuplicateAdjacentHistories();
}
