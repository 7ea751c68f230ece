/*
 * Holds the state and settings read from or written to a data logger as plain fields, each exposed
 * through a getter/setter pair with no validation, conversion or change notification. Nearly every
 * property is virtual so a derived class can intercept reads and writes; SerialNumber and
 * IsLockedOut are the exceptions. The constructor assigns nothing, so the strings, CardStatusInfo,
 * PackageStatusInfo, RecentEvents and Constants stay null, and value-typed members hold their
 * defaults, until a caller fills them in. IsLockedOut is the only computed member, and it reads
 * LockoutDays through its property, so an override of LockoutDays also changes it.
 */
using System;
using System.Collections.Generic;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;
using Belmeto.Logger.Repository.SymphoniePro;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Objects;

namespace Belmeto.LoggerApp.SymPro.Models.Logger
{
    /// <summary>
    /// A class containing all information describing a Symphonie Pro data logger.
    /// </summary>
    public class LoggerDescriptor : CommonDescriptor
    {
        /// <summary>
        /// False until a caller sets it; nothing in this class changes it after a failed or
        /// successful login, and it is not tied to AttemptsRemaining or LockoutDays.
        /// </summary>
        private bool _Authenticated;
        private byte _LockoutDays;              // number of days remaining
        private byte _AttemptsRemaining;        // number of password attempts remaining before lockout
        /// <summary>
        /// Stored exactly as assigned; this class applies no unit conversion or range check, and it
        /// stays 0.0 until set.
        /// </summary>
        private double _BatteryVoltage;

        private bool _SDCardInserted;
        private bool _UserPresent;
        /// <summary>
        /// Model, DisplayModelAndNumber and SerialWithModel are stored separately from ModelNumber
        /// and SerialNumber, and nothing here derives one from another, so a caller that changes
        /// one must update the related strings itself.
        /// </summary>
        private ushort _ModelNumber;
        private Activity _Activity;
        private string _Model;
        private string _DisplayModelAndNumber;      
        private string _HardwareVersion;
        /// <summary>
        /// Holds DateTime.MinValue until assigned, so a reader cannot tell an unset date from a
        /// real one by the type alone.
        /// </summary>
        private DateTime _ManufactureDate;
        private bool _IsPINEnabled;
        private bool _IsEncryptionEnabled;
        private bool _IPackPresent;
        private string _FirmwareVersion;
        /// <summary>
        /// Nullable, so a logger with no known serial can be told apart from serial 0.
        /// </summary>
        private uint? _SerialNumber;
        private string _SerialWithModel;
        /// <summary>
        /// Each FrequencyInterval is paired by name with the TimeSpan that follows it; the class
        /// stores them independently and never checks that a frequency and its time agree.
        /// </summary>
        private FrequencyInterval _EmailFrequency;
        private TimeSpan _EmailTime;
        private FrequencyInterval _LoggerInitiatedFrequency;
        private TimeSpan _LoggerInitiatedTime;
        private FrequencyInterval _LoggerListeningFrequency;
        private TimeSpan _LoggerListeningTime;
        private Duration _LoggerListeningDuration;

        /// <summary>
        /// Settings for sending mail from the logger; all are plain strings or numbers with no
        /// format checks, so an invalid address or empty server name is kept as given.
        /// </summary>
        private string _SmtpServer;
        /// <summary>
        /// A ushort, so values run 0–65535; 0 until a caller assigns a port.
        /// </summary>
        private ushort _SmtpPort;
        private string _UserName;
        private string _Password;
        private string _SendersEmail;
        private string _SendersName;
        private string _RecipientsEmail;
        private string _RecipientsName;
        private string _CcEmail;
        private string _CcEmailSecondary;
        private string _SubjectLine;

        /// <summary>
        /// Primary and secondary endpoints are kept as independent host/port pairs; BackupEnabled
        /// is not checked against whether a secondary host is filled in.
        /// </summary>
        private string _PrimaryHostName;
        private ushort _PrimaryPort;
        private string _SecondaryHostName;
        private ushort _SecondaryPort;
        private bool _BackupEnabled;

        /// <summary>
        /// SntpEnabled and GpsEnabled are separate flags, and nothing here stops both from being
        /// true at once.
        /// </summary>
        private string _SntpServer;
        private bool _SntpEnabled;
        private bool _GpsEnabled;

        /// <summary>
        /// Both status objects are null until assigned, so code reading derived values such as
        /// CardStatusInfo.Capacity must check for null first.
        /// </summary>
        private LoggerCardStatusInfo _CardStatusInfo;
        private LoggerPackageStatusInfo _PackageStatusInfo;
        private List<EventItemDetail> _RecentEvents;

        /// <summary>
        /// Null until assigned; the class only stores the reference.
        /// </summary>
        private AnalogToDigitalConverterConstants _Constants;

        /// <summary>
        /// Initializes a new instance of the LoggerDescriptor class.
        /// </summary>
        public LoggerDescriptor()
        {
        }

        public virtual bool Authenticated
        {
            get { return this._Authenticated; }
            set { this._Authenticated = value; }
        }
        /// <summary>
        /// A byte, so 0–255 days; any value above zero makes IsLockedOut true.
        /// </summary>
        public virtual byte LockoutDays
        {
            get { return this._LockoutDays; }
            set { this._LockoutDays = value; }
        }
        /// <summary>
        /// A byte, so 0–255; it is stored only and does not feed IsLockedOut.
        /// </summary>
        public virtual byte AttemptsRemaining
        {
            get { return this._AttemptsRemaining; }
            set { this._AttemptsRemaining = value; }
        }
        public virtual double BatteryVoltage
        {
            get { return this._BatteryVoltage; }
            set { this._BatteryVoltage = value; }
        }

        public virtual bool SDCardInserted
        {
            get { return this._SDCardInserted; }
            set { this._SDCardInserted = value; }
        }
        public virtual bool UserPresent
        {
            get { return this._UserPresent; }
            set { this._UserPresent = value; }
        }
        public virtual ushort ModelNumber
        {
            get { return this._ModelNumber; }
            set { this._ModelNumber = value; }
        }
        /// <summary>
        /// Holds the enum's default value until assigned.
        /// </summary>
        public virtual Activity Activity
        {
            get { return this._Activity; }
            set { this._Activity = value; }
        }
        public virtual string Model
        {
            get { return this._Model; }
            set { this._Model = value; }
        }
        public virtual string DisplayModelAndNumber
        {
            get { return this._DisplayModelAndNumber; }
            set { this._DisplayModelAndNumber = value; }
        }        
        public virtual string HardwareVersion
        {
            get { return this._HardwareVersion; }
            set { this._HardwareVersion = value; }
        }
        public virtual DateTime ManufactureDate
        {
            get { return this._ManufactureDate; }
            set { this._ManufactureDate = value; }
        }
        public virtual bool IsPINEnabled
        {
            get { return this._IsPINEnabled; }
            set { this._IsPINEnabled = value; }
        }
        public virtual bool IsEncryptionEnabled
        {
            get { return this._IsEncryptionEnabled; }
            set { this._IsEncryptionEnabled = value; }
        }
        public virtual bool IPackPresent
        {
            get { return this._IPackPresent; }
            set { this._IPackPresent = value; }
        }
        public virtual string FirmwareVersion
        {
            get { return this._FirmwareVersion; }
            set { this._FirmwareVersion = value; }
        }
        /// <summary>
        /// Not virtual, unlike the other settable properties, so a derived class cannot intercept
        /// reads or writes of the serial number.
        /// </summary>
        public uint? SerialNumber
        {
            // The built-in way to represent null.
            get { return this._SerialNumber; }
            set { this._SerialNumber = value; }
        }
        /// <summary>
        /// Not computed from Model or SerialNumber; it returns whatever string was last assigned,
        /// or null.
        /// </summary>
        public virtual string SerialWithModel
        {
            get { return this._SerialWithModel; }
            set { this._SerialWithModel = value; }
        }

        public virtual FrequencyInterval EmailFrequency
        {
            get { return this._EmailFrequency; }
            set { this._EmailFrequency = value; }
        }
        public virtual TimeSpan EmailTime
        {
            get { return this._EmailTime; }
            set { this._EmailTime = value; }
        }
        public virtual FrequencyInterval LoggerInitiatedFrequency
        {
            get { return this._LoggerInitiatedFrequency; }
            set { this._LoggerInitiatedFrequency = value; }
        }
        public virtual TimeSpan LoggerInitiatedTime
        {
            get { return this._LoggerInitiatedTime; }
            set { this._LoggerInitiatedTime = value; }
        }
        public virtual FrequencyInterval LoggerListeningFrequency
        {
            get { return this._LoggerListeningFrequency; }
            set { this._LoggerListeningFrequency = value; }
        }
        public virtual TimeSpan LoggerListeningTime
        {
            get { return this._LoggerListeningTime; }
            set { this._LoggerListeningTime = value; }
        }
        public virtual Duration LoggerListeningDuration
        {
            get { return this._LoggerListeningDuration; }
            set { this._LoggerListeningDuration = value; }
        }

        public virtual string SmtpServer
        {
            get { return this._SmtpServer; }
            set { this._SmtpServer = value; }
        }
        public virtual ushort SmtpPort
        {
            get { return this._SmtpPort; }
            set { this._SmtpPort = value; }
        }

        public virtual string UserName
        {
            get { return this._UserName; }
            set { this._UserName = value; }
        }
        /// <summary>
        /// Kept as the string given and returned unchanged by the getter.
        /// </summary>
        public virtual string Password
        {
            get { return this._Password; }
            set { this._Password = value; }
        }
        public virtual string SendersEmail
        {
            get { return this._SendersEmail; }
            set { this._SendersEmail = value; }
        }
        public virtual string SendersName
        {
            get { return this._SendersName; }
            set { this._SendersName = value; }
        }
        public virtual string RecipientsEmail
        {
            get { return this._RecipientsEmail; }
            set { this._RecipientsEmail = value; }
        }
        public virtual string RecipientsName
        {
            get { return this._RecipientsName; }
            set { this._RecipientsName = value; }
        }
        public virtual string CcEmail
        {
            get { return this._CcEmail; }
            set { this._CcEmail = value; }
        }
        public virtual string CcEmailSecondary
        {
            get { return this._CcEmailSecondary; }
            set { this._CcEmailSecondary = value; }
        }
        public virtual string SubjectLine
        {
            get { return this._SubjectLine; }
            set { this._SubjectLine = value; }
        }
        public virtual string PrimaryHostName
        {
            get { return this._PrimaryHostName; }
            set { this._PrimaryHostName = value; }
        }
        public virtual ushort PrimaryPort
        {
            get { return this._PrimaryPort; }
            set { this._PrimaryPort = value; }
        }
        public virtual string SecondaryHostName
        {
            get { return this._SecondaryHostName; }
            set { this._SecondaryHostName = value; }
        }
        public virtual ushort SecondaryPort
        {
            get { return this._SecondaryPort; }
            set { this._SecondaryPort = value; }
        }
        public virtual bool BackupEnabled
        {
            get { return this._BackupEnabled; }
            set { this._BackupEnabled = value; }
        }
        public virtual string SntpServer
        {
            get { return this._SntpServer; }
            set { this._SntpServer = value; }
        }
        public virtual bool SntpEnabled
        {
            get { return this._SntpEnabled; }
            set { this._SntpEnabled = value; }
        }
        public virtual bool GpsEnabled
        {
            get { return this._GpsEnabled; }
            set { this._GpsEnabled = value; }
        }

        /// <summary>
        /// The getter hands out the same object reference that was stored, so changes made through
        /// it show up in this descriptor.
        /// </summary>
        public virtual LoggerCardStatusInfo CardStatusInfo
        {
            get { return this._CardStatusInfo; }
            set { this._CardStatusInfo = value; }
        }
        public virtual LoggerPackageStatusInfo PackageStatusInfo
        {
            get { return this._PackageStatusInfo; }
            set { this._PackageStatusInfo = value; }
        }
        /// <summary>
        /// The getter returns the stored List itself, not a copy, so adding or removing items
        /// through it changes this descriptor's list; it is null until assigned.
        /// </summary>
        public virtual List<EventItemDetail> RecentEvents
        {
            get { return this._RecentEvents; }
            set { this._RecentEvents = value; }
        }

        /// <summary>
        /// Whether the logger's recent events are read (QueryLoggerRecentEventsAsync); on unless a
        /// caller turns it off.
        /// </summary>
        public virtual bool ShowErrorMessages { get; set; } = true;

        public virtual AnalogToDigitalConverterConstants Constants
        {
            get { return this._Constants; }
            set { this._Constants = value; }
        }

        /// <summary>
        /// Depends only on the day count: LockoutDays 3 gives true, 0 gives false, whatever
        /// AttemptsRemaining holds.
        /// </summary>
        public bool IsLockedOut
        {
            get { return (this.LockoutDays > 0); }
        }
    }
}
