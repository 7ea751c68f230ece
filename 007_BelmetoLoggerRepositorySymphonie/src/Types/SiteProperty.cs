/*
 * Carries a site's stored settings as plain get/set properties over private fields, with no
 * validation or logic linking them. The fields cover site identity and location, database and key
 * values, remote connection and scheduling, and wiring panel type. Nullable types mark values that
 * can be absent, so null is a separate state from zero for elevation, coordinates, commission
 * date, the PIN and the call timing fields.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Repository.SymphoniePro.Types
{
    [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNamespaceShouldNotContainPublicTypes", Justification = "NOTE TO FUTURE:  we put them in a folder anyway.")]
    public class SiteProperty
    {
        #region Variables

        int _siteNumber;
        string _siteDescription;
        string _project;
        string _location;
        DateTime? _commissionDate;
        /// <summary>
        /// Stored only as a flag; nothing in this class blocks setting Location, Elevation,
        /// Latitude or Longitude when it is true.
        /// </summary>
        bool _lockLocationInfo;
        double? _elevation;
        double? _latitude;
        double? _longitude;
        /// <summary>
        /// The property hands out and accepts the array reference itself, so a caller that changes
        /// its bytes changes this object's key too.
        /// </summary>
        byte[] _encryptionKey;
        /// <summary>
        /// Stored as decimal, which keeps fractional values exact rather than approximated in
        /// binary.
        /// </summary>
        decimal _dbVersion;
        string _phoneNumber;
        string _ipAddress;
        bool _keepAlive;
        bool _skipDownload;
        /// <summary>
        /// Like DBVersion, this is a decimal, so fractional values are kept exactly.
        /// </summary>
        decimal _timezone;
        string _towerType;
        bool _units;

        /// <summary>
        /// The remote-communication fields below are independent of each other. RemoteMode,
        /// CallInEnabled and CallOutEnabled are not consulted by any other member here.
        /// </summary>
        short _remoteMode;
        int? _pin;
        int? _callListenTimeout;
        /// <summary>
        /// The call-in and call-out groups mirror each other field for field. Each has an enabled
        /// flag that defaults to false, plus nullable mode, interval, time of day and day of week
        /// that stay null until assigned.
        /// </summary>
        bool _callInEnabled;
        short? _callInMode;
        int? _callInInterval;
        int? _callInTimeOfDay;
        /// <summary>
        /// The day of week is held as byte?, not DayOfWeek, and the class puts no bound on its
        /// value.
        /// </summary>
        byte? _callInDayOfWeek;
        bool _callOutEnabled;
        short? _callOutMode;
        int? _callOutInterval;
        int? _callOutTimeOfDay;
        byte? _callOutDayOfWeek;
        /// <summary>
        /// Non-nullable byte, so an unset panel type reads as 0.
        /// </summary>
        byte _wiringPanelType;

        #endregion Variables

        public int SiteNumber
        {
            get { return _siteNumber; }
            set { _siteNumber = value; }
        }

        public string SiteDescription
        {
            get { return _siteDescription; }
            set { _siteDescription = value; }
        }

        public string Project
        {
            get { return _project; }
            set { _project = value; }
        }

        public string Location
        {
            get { return _location; }
            set { _location = value; }
        }

        public DateTime? CommissionDate
        {
            get { return _commissionDate; }
            set { _commissionDate = value; }
        }

        public bool LockLocationInfo
        {
            get { return _lockLocationInfo; }
            set { _lockLocationInfo = value; }
        }

        public double? Elevation
        {
            get { return _elevation; }
            set { _elevation = value; }
        }

        public double? Latitude
        {
            get { return _latitude; }
            set { _latitude = value; }
        }

        public double? Longitude
        {
            get { return _longitude; }
            set { _longitude = value; }
        }

        public byte[] EncryptionKey
        {
            get { return _encryptionKey; }
            set { _encryptionKey = value; }
        }

        public decimal DBVersion
        {
            get { return _dbVersion; }
            set { _dbVersion = value; }
        }

        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set { _phoneNumber = value; }
        }

        public string IPAddress
        {
            get { return _ipAddress; }
            set { _ipAddress = value; }
        }

        public bool KeepAlive
        {
            get { return _keepAlive; }
            set { _keepAlive = value; }
        }

        public bool SkipDownload
        {
            get { return _skipDownload; }
            set { _skipDownload = value; }
        }

        public decimal Timezone
        {
            get { return _timezone; }
            set { _timezone = value; }
        }

        public string TowerType
        {
            get { return _towerType; }
            set { _towerType = value; }
        }

        /// <summary>
        /// Units is a bool here, so it can hold only two settings.
        /// </summary>
        public bool Units
        {
            get { return _units; }
            set { _units = value; }
        }



        public short RemoteMode
        {
            get { return _remoteMode; }
            set { _remoteMode = value; }
        }

        /// <summary>
        /// int? lets an absent PIN be told apart from 0.
        /// </summary>
        public int? Pin
        {
            get { return _pin; }
            set { _pin = value; }
        }

        public int? CallListenTimeout
        {
            get { return _callListenTimeout; }
            set { _callListenTimeout = value; }
        }

        public bool CallInEnabled
        {
            get { return _callInEnabled; }
            set { _callInEnabled = value; }
        }

        public short? CallInMode
        {
            get { return _callInMode; }
            set { _callInMode = value; }
        }

        public int? CallInInterval
        {
            get { return _callInInterval; }
            set { _callInInterval = value; }
        }

        /// <summary>
        /// An int? with no unit or range enforced here; the call-out time of day is held the same
        /// way.
        /// </summary>
        public int? CallInTimeOfDay
        {
            get { return _callInTimeOfDay; }
            set { _callInTimeOfDay = value; }
        }

        public byte? CallInDayOfWeek
        {
            get { return _callInDayOfWeek; }
            set { _callInDayOfWeek = value; }
        }

        public bool CallOutEnabled
        {
            get { return _callOutEnabled; }
            set { _callOutEnabled = value; }
        }

        public short? CallOutMode
        {
            get { return _callOutMode; }
            set { _callOutMode = value; }
        }

        public int? CallOutInterval
        {
            get { return _callOutInterval; }
            set { _callOutInterval = value; }
        }

        public int? CallOutTimeOfDay
        {
            get { return _callOutTimeOfDay; }
            set { _callOutTimeOfDay = value; }
        }

        public byte? CallOutDayOfWeek
        {
            get { return _callOutDayOfWeek; }
            set { _callOutDayOfWeek = value; }
        }

        public byte WiringPanelType
        {
            get { return _wiringPanelType; }
            set { _wiringPanelType = value; }
        }
    }
}
