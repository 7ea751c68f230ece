/*
 * LINQ to SQL entity class that maps one table row per site to properties holding the details of
 * that site's most recent connection: time, logger and iPack firmware, serial and model, battery
 * value and signal strength. Each property is backed by a private field named in its Column
 * attribute. Each setter first compares the new value with the field, then raises
 * PropertyChanging, assigns, and raises PropertyChanged with the property's name. A DataContext
 * that tracks the object listens to PropertyChanging to record original values, so that event has
 * to fire before the field changes.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    /// <summary>
    /// With no Name given, LINQ to SQL maps this class to a table with the same name as the class.
    /// </summary>
    [Table()]
    public class LastConnection : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// One shared instance is passed with every PropertyChanging event, so no property change
        /// allocates event args for it.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        private int _SiteNumber;
        /// <summary>
        /// All fields but the key are Nullable because their columns omit NOT NULL, and a NULL read
        /// from the database has to be representable.
        /// </summary>
        private Nullable<DateTime> _LastConnectionTime;
        private Nullable<int> _LastLoggerFirmware;
        private Nullable<int> _LastLoggerSerialNumber;
        private Nullable<int> _LastLoggerModel;
        private Nullable<int> _LastiPackFirmware;
        private Nullable<int> _LastiPackSerialNumber;
        private Nullable<int> _LastiPackModel;
        private Nullable<Int16> _LastBatteryTenths;
        private Nullable<int> _LastSignalStrength;
        #region Constructor
        public LastConnection()
        {
        }
        #endregion
        /// <summary>
        /// Storage points LINQ to SQL at the private field, so values loaded from the database are
        /// written straight to the field and raise no change events. IsPrimaryKey makes SiteNumber
        /// the row identity, so there is one row per site number.
        /// </summary>
        [Column(Storage = "_SiteNumber", DbType = "Int NOT NULL", IsPrimaryKey=true)]
        public int SiteNumber
        {
            get
            {
                return this._SiteNumber;
            }
            set
            {
                // The guard means assigning an unchanged value raises no events, so the entity is
                // not reported as changed. For example, setting 7 when the field already holds 7
                // does nothing.
                if ((this._SiteNumber != value))
                {
                    // Raised before the assignment so that a tracking DataContext can capture the
                    // old value first.
                    this.SendPropertyChanging();
                    this._SiteNumber = value;
                    this.SendPropertyChanged("SiteNumber");
                }
            }
        }
        [Column(Storage = "_LastConnectionTime", DbType = "DateTime")]
        public Nullable<DateTime> LastConnectionTime
        {
            get
            {
                return this._LastConnectionTime;
            }
            set
            {
                // Comparison of Nullable values is lifted: null equals null, and null differs from
                // any value. Assigning null over null is skipped, while clearing a stored time
                // raises both events.
                if ((this._LastConnectionTime != value))
                {
                    this.SendPropertyChanging();
                    this._LastConnectionTime = value;
                    this.SendPropertyChanged("LastConnectionTime");
                }
            }
        }
        [Column(Storage = "_LastLoggerFirmware", DbType = "Int")]
        public Nullable<int> LastLoggerFirmware
        {
            get
            {
                return this._LastLoggerFirmware;
            }
            set
            {
                if ((this._LastLoggerFirmware != value))
                {
                    this.SendPropertyChanging();
                    this._LastLoggerFirmware = value;
                    this.SendPropertyChanged("LastLoggerFirmware");
                }
            }
        }
        [Column(Storage = "_LastLoggerSerialNumber", DbType = "Int")]
        public Nullable<int> LastLoggerSerialNumber
        {
            get
            {
                return this._LastLoggerSerialNumber;
            }
            set
            {
                if ((this._LastLoggerSerialNumber != value))
                {
                    this.SendPropertyChanging();
                    this._LastLoggerSerialNumber = value;
                    this.SendPropertyChanged("LastLoggerSerialNumber");
                }
            }
        }
        [Column(Storage = "_LastLoggerModel", DbType = "Int")]
        public Nullable<int> LastLoggerModel
        {
            get
            {
                return this._LastLoggerModel;
            }
            set
            {
                if ((this._LastLoggerModel != value))
                {
                    this.SendPropertyChanging();
                    this._LastLoggerModel = value;
                    this.SendPropertyChanged("LastLoggerModel");
                }
            }
        }
        [Column(Storage = "_LastiPackFirmware", DbType = "Int")]
        public Nullable<int> LastiPackFirmware
        {
            get
            {
                return this._LastiPackFirmware;
            }
            set
            {
                if ((this._LastiPackFirmware != value))
                {
                    this.SendPropertyChanging();
                    this._LastiPackFirmware = value;
                    this.SendPropertyChanged("LastiPackFirmware");
                }
            }
        }
        [Column(Storage = "_LastiPackSerialNumber", DbType = "Int")]
        public Nullable<int> LastiPackSerialNumber
        {
            get
            {
                return this._LastiPackSerialNumber;
            }
            set
            {
                if ((this._LastiPackSerialNumber != value))
                {
                    this.SendPropertyChanging();
                    this._LastiPackSerialNumber = value;
                    this.SendPropertyChanged("LastiPackSerialNumber");
                }
            }
        }
        [Column(Storage = "_LastiPackModel", DbType = "Int")]
        public Nullable<int> LastiPackModel
        {
            get
            {
                return this._LastiPackModel;
            }
            set
            {
                if ((this._LastiPackModel != value))
                {
                    this.SendPropertyChanging();
                    this._LastiPackModel = value;
                    this.SendPropertyChanged("LastiPackModel");
                }
            }
        }
        /// <summary>
        /// Int16 matches the SmallInt column, so the property cannot hold values outside -32768 to
        /// 32767.
        /// </summary>
        [Column(Storage = "_LastBatteryTenths", DbType = "SmallInt")]
        public Nullable<Int16> LastBatteryTenths
        {
            get
            {
                return this._LastBatteryTenths;
            }
            set
            {
                if ((this._LastBatteryTenths != value))
                {
                    this.SendPropertyChanging();
                    this._LastBatteryTenths = value;
                    this.SendPropertyChanged("LastBatteryTenths");
                }
            }
        }
        /// <summary>
        /// Follows the same compare, notify, assign, notify pattern as the other nullable columns.
        /// </summary>
        [Column(Storage = "_LastSignalStrength", DbType = "Int")]
        public Nullable<int> LastSignalStrength
        {
            get
            {
                return this._LastSignalStrength;
            }
            set
            {
                if ((this._LastSignalStrength != value))
                {
                    this.SendPropertyChanging();
                    this._LastSignalStrength = value;
                    this.SendPropertyChanged("LastSignalStrength");
                }
            }
        }

        /// <summary>
        /// Raised before any property value changes. Listeners receive the shared args instance
        /// rather than the name of the property.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;
        /// <summary>
        /// Raised after a property changes, carrying the property name passed by the setter.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Virtual so that a derived class can change or extend how change notification is sent.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            // The null check skips raising the event when nothing is subscribed, which avoids a
            // NullReferenceException.
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// The name comes from a string literal in each setter, so that literal has to be updated
        /// whenever a property is renamed, or listeners will see a stale name.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                // A new args object is created on each call because it carries the name of the
                // property that changed.
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
#pragma warning restore 1591
