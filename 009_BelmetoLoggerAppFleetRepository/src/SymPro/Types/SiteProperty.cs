/*
 * Holds the settings of one site: identity, location, a database version, communication and remote
 * options, and separate call-in and call-out schedules. Every field starts at its type's default,
 * so a new instance holds zeros, false and nulls throughout. The nullable fields let callers tell
 * an unset value apart from a real zero.
 */
using Belmeto.LoggerApp.Fleet.Repository.SymPro.Types;
using System;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.Types
{
    public class SiteProperty
    {
        /// <summary>
        /// These explicit initializers repeat the language defaults. Fields without initializers,
        /// such as the strings and wiringPanelType, also start at null or 0.
        /// </summary>
        private int siteNumber = 0;
        private string siteDescription;
        private string project;
        private string location;
        private DateTime? commissionDate = null;
        private bool lockLocationInfo = false;
        private double? elevation = null;
        private double? latitude = null;
        private double? longitude = null;
        private byte[] encryptionKey = null;
        /// <summary>
        /// Decimal, like IDataStoreFoundation.GetDBVersion, so a stored version compares directly
        /// with the store's.
        /// </summary>
        private decimal dbVersion = 0;
        private string phoneNumber = null;
        private string iPAddress = null;
        private bool keepAlive = false;
        private bool skipDownload = false;
        /// <summary>
        /// Decimal rather than an integer, so non-whole values can be stored.
        /// </summary>
        private decimal timezone = 0;
        private string towerType;
        /// <summary>
        /// A bool here, unlike the string Units on SensorHistory and SeriesDefinition.
        /// </summary>
        private bool units = false;
        private Int16 remoteMode = 0;
        /// <summary>
        /// Nullable, so null stays distinct from zero for Pin and CallListenTimeout.
        /// </summary>
        private int? pin = null;
        private int? callListenTimeout = null;
        /// <summary>
        /// The call-in block has an enable flag plus nullable mode, interval, time of day and day
        /// of week. The call-out block below has the same shape and types.
        /// </summary>
        private bool callInEnabled = false;
        private Int16? callInMode = null;
        private int? callInInterval = null;
        private int? callInTimeOfDay = null;
        private byte? callInDayOfWeek = null;

        private bool callOutEnabled = false;
        private Int16? callOutMode = null;
        private int? callOutInterval = null;
        private int? callOutTimeOfDay = null;
        private byte? callOutDayOfWeek = null;
        private byte wiringPanelType;

        public SiteProperty()
        {
        }

        
        public int SiteNumber { get => siteNumber; set => siteNumber = value; }

        public string SiteDescription { get => siteDescription; set => siteDescription = value; }

        public string Project { get => project; set => project = value; }

        public string Location { get => location; set => location = value; }

        public DateTime? CommissionDate { get => commissionDate; set => commissionDate = value; }

        public bool LockLocationInfo { get => lockLocationInfo; set => lockLocationInfo = value; }

        public Double? Elevation { get => elevation; set => elevation = value; }


        public double? Latitude { get => latitude; set => latitude = value; }


        public double? Longitude { get => longitude; set => longitude = value; }

        /// <summary>
        /// Stores and returns the array reference itself, so a caller that edits the returned array
        /// changes this object's key too.
        /// </summary>
        public byte[] EncryptionKey { get => encryptionKey; set => encryptionKey = value; }

        public decimal DBVersion { get => dbVersion; set => dbVersion = value; }

        public string PhoneNumber { get => phoneNumber; set => phoneNumber = value; }

        public string IPAddress { get => iPAddress; set => iPAddress = value; }

        public bool KeepAlive { get => keepAlive; set => keepAlive = value; }

        public bool SkipDownload { get => skipDownload; set => skipDownload = value; }

        public decimal Timezone { get => timezone; set => timezone = value; }

        public string TowerType { get => towerType; set => towerType = value; }

        public bool Units { get => units; set => units = value; }

        public Int16 RemoteMode { get => remoteMode; set => remoteMode = value; }

        public int? Pin { get => pin; set => pin = value; }

        public int? CallListenTimeout { get => callListenTimeout; set => callListenTimeout = value; }

        public bool CallInEnabled { get => callInEnabled; set => callInEnabled = value; }

        public Int16? CallInMode { get => callInMode; set => callInMode = value; }

        public int? CallInInterval { get => callInInterval; set => callInInterval = value; }

        public int? CallInTimeOfDay { get => callInTimeOfDay; set => callInTimeOfDay = value; }

        public byte? CallInDayOfWeek { get => callInDayOfWeek; set => callInDayOfWeek = value; }


        public bool CallOutEnabled { get => callOutEnabled; set => callOutEnabled = value; }

        public Int16? CallOutMode { get => callOutMode; set => callOutMode = value; }

        public int? CallOutInterval { get => callOutInterval; set => callOutInterval = value; }

        public int? CallOutTimeOfDay { get => callOutTimeOfDay; set => callOutTimeOfDay = value; }

        public byte? CallOutDayOfWeek { get => callOutDayOfWeek; set => callOutDayOfWeek = value; }

        public byte WiringPanelType { get => wiringPanelType; set => wiringPanelType = value; }

    }
}
