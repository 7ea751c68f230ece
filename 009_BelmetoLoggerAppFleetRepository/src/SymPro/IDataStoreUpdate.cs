using Belmeto.LoggerApp.Fleet.Repository.SymPro.Types;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro
{
    using System;
    using Belmeto.SymProCommon.Enums;

    /// <summary>
    /// Write side of the store; each overload of UpdateSiteProperty changes only the group of
    /// settings in its own parameters.
    /// </summary>
    public interface IDataStoreUpdate
    {
        /// <summary>
        /// Changes only the site number; other site settings stay as they are.
        /// </summary>
        void UpdateSiteProperty(uint siteNumber);

        /// <summary>
        /// Updates the site property encryption key.
        /// </summary>
        /// <param name="encryptionKey">The encryption key.</param>
        void UpdateSitePropertyEncryptionKey(byte[] encryptionKey);

        /// <summary>
        /// Updates the site property pin.
        /// </summary>
        /// <param name="pin">The pin.</param>
        void UpdateSitePropertyPin(int? pin);

        /// <summary>
        /// Updates the site property wiring panel type.
        /// </summary>
        /// <param name="wiringPanelType">Type of the wiring panel.</param>
        void UpdateSitePropertyWiringPanelType(byte wiringPanelType);

        /// <summary>
        /// Updates the site property.
        /// </summary>
        /// <param name="siteDescription">The site description.</param>
        /// <param name="project">The project.</param>
        /// <param name="towerType">Type of the tower.</param>
        /// <param name="commissionDate">The commission date.</param>
        /// <param name="unit">The unit.</param>
        void UpdateSiteProperty(string siteDescription, string project,
            string towerType, DateTime? commissionDate, SVUnits unit);

        /// <summary>
        /// Updates the site property.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="locklocationinfo">if set to <c>true</c> [locklocationinfo].</param>
        /// <param name="latitude">The latitude.</param>
        /// <param name="longitude">The longitude.</param>
        /// <param name="elevation">The elevation.</param>
        /// <param name="timezone">The timezone.</param>
        void UpdateSiteProperty(string location, bool locklocationinfo,
            double? latitude, double? longitude, double? elevation, decimal timezone);

        /// <summary>
        /// Updates the site property.
        /// </summary>
        /// <param name="latitude">The latitude.</param>
        /// <param name="longitude">The longitude.</param>
        /// <param name="elevation">The elevation.</param>
        void UpdateSiteProperty(double? latitude, double? longitude, double? elevation);

        /// <summary>
        /// Updates property
        /// </summary>
        /// <param name="IPAddress">IPAddress used by Remote server to verify incoming data calls come from an authenticated site</param>
        /// <param name="keepAlive">Keep Alive mode</param>
        /// <param name="skipDownload">Skip Download</param>
        void UpdateSiteProperty(string IPAddress, bool keepAlive, bool skipDownload, string phoneNumber, short remoteMode, int? pin);

        /// <summary>
        /// Updates include PakBus options
        /// </summary>
        void UpdateSiteProperty(int callListenTimeout, bool callInEnabled, short callInMode, int callInInterval, int callInTimeOfDay, byte callInDayOfWeek);

        /// <summary>
        /// Updates PakBus Outgoing options
        /// </summary>
        void UpdateSiteProperty(bool callOutEnabled, short callOutMode, int callOutInterval, int callOutTimeOfDay, byte callOutDayOfWeek);
        
        /// <summary>
        /// Updates the last connection.
        /// </summary>
        /// <param name="lastConnectionTime">The last connection time.</param>
        /// <param name="lastBatteryTenths">The last battery tenths.</param>
        /// <param name="lastSignalStrength">The last signal strength.</param>
        void UpdateLastConnection(DateTime lastConnectionTime, short? lastBatteryTenths, int? lastSignalStrength);

        /// <summary>
        /// Updates the last connection logger.
        /// </summary>
        /// <param name="lastConnectionTime">The last connection time.</param>
        /// <param name="lastLoggerFirmware">The last logger firmware.</param>
        /// <param name="lastLoggerSerialNumber">The last logger serial number.</param>
        /// <param name="lastLoggerModel">The last logger model.</param>
        void UpdateLastConnectionLogger(DateTime lastConnectionTime, int? lastLoggerFirmware, int? lastLoggerSerialNumber, int? lastLoggerModel);

        /// <summary>
        /// Updates the last connectioni pack.
        /// </summary>
        /// <param name="lastConnectionTime">The last connection time.</param>
        /// <param name="lastiPackFirmware">The last i pack firmware.</param>
        /// <param name="lastiPackSerialNumber">The last i pack serial number.</param>
        /// <param name="lastiPackModel">The last i pack model.</param>
        void UpdateLastConnectioniPack(DateTime lastConnectionTime, int? lastiPackFirmware, int? lastiPackSerialNumber, int? lastiPackModel);

        #region AutoActionSettings

        /// <summary>
        /// Nullable arguments let callers say "no value" for each automation setting; this form
        /// also takes the start time and the last summary.
        /// </summary>
        void UpdateAutoActionSettings(DateTime? earliestFileToRetrieveDate, DateTime? automationStarted, bool? autoActionEnabled, bool? autoActionUpdateLoggerFW, string autoActionLoggerFWLocation, bool? autoActionUpdateiPackFW, string autoActioniPackFWLocation, bool? autoActionRetriveUnsentFiles, bool? autoActionImportFiles, bool? disconnectAfterAutomation, string lastAutoActionSummary);

        /// <summary>
        /// Same settings as the overload above minus automationStarted and lastAutoActionSummary,
        /// so those two stay untouched.
        /// </summary>
        void UpdateAutoActionSettings(DateTime? earliestFileToRetrieveDate, bool? autoActionEnabled, bool? autoActionUpdateLoggerFW, string autoActionLoggerFWLocation, bool? autoActionUpdateiPackFW, string autoActioniPackFWLocation, bool? autoActionRetriveUnsentFiles, bool? autoActionImportFiles, bool? disconnectAfterAutomation);

        /// <summary>
        /// Lets the automation start time be set without resending every automation flag.
        /// </summary>
        void UpdateAutomationStarted(DateTime? automationStarted);
        #endregion

        /// <summary>
        /// Updates the event item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="Class">The class.</param>
        /// <param name="code">The code.</param>
        /// <param name="param1">The param1.</param>
        /// <param name="param2">The param2.</param>
        /// <param name="param3">The param3.</param>
        void UpdateEventItem(EventItem item, byte Class, short code, 
            int? param1, int? param2, int? param3);

        /// <summary>
        /// Updates the sensor history item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="boomAngle">The boom angle.</param>
        /// <param name="description">The description.</param>
        /// <param name="height">The height.</param>
        /// <param name="dataType">Type of the data.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="scaleFactor">The scale factor.</param>
        /// <param name="SCMType">Type of the SCM.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="units">The units.</param>
        /// <param name="vaneOffset">The vane offset.</param>
        void UpdateSensorHistoryItem(SensorHistory item, 
            double? boomAngle, string description, decimal? height, short dataType,
            double offset, double scaleFactor, byte? SCMType,
            string serialNumber, string units, double vaneOffset);

        /// <summary>
        /// Saves changes to a note the caller has already edited.
        /// </summary>
        void UpdateNote(Note note);

        /// <summary>
        /// Takes the record before and after the edit so the store can match the stored entry
        /// against the original.
        /// </summary>
        void EditSensorHistory(SensorHistory originalHistory, SensorHistory modifiedHistory);

        /// <summary>
        /// Marks a Sensor History that has been deleted. Does NOT reorder any other Sensor History.
        /// </summary>
        /// <param name="sh">The sensor History to delete.</param>
        void DeleteSensorHistory(SensorHistory sh);

        /// <summary>
        /// Marks a package, its associated events, and its associated sensor histories as deleted.
        /// </summary>
        /// <param name="packageID">The ID of the package to delete</param>
        void DeletePackageData(int packageID);

        /// <summary>
        /// Goes through the entire data set, ensures that each Sensor
        /// History is not the same Sensor as the previous and next Sensor History. 
        /// If it is, the center Sensor History is deemed a duplicate and deleted. 
        /// </summary>
        void CollapseDuplicateAdjacentHistories();

    }
}
