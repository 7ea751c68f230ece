/*
 * Maps one row of the Product_DailySerialChannel table for LINQ to SQL. The row describes a logged
 * channel's settings: calibration slope and offset, labels, communication addressing, sampling
 * periods and enable flags. Its composite primary key is PackageID, TimeStamp and Channel. Every
 * column setter does nothing when the value is unchanged; otherwise it raises PropertyChanging
 * before writing the field and PropertyChanged after it, which lets change tracking see the edit.
 * The Package association keeps the PackageID key and the parent's DailySerialChannels collection
 * in step, and once a Package is loaded or assigned, the key can only change through Package.
 */
namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;

    /// <summary>
    /// The Table attribute binds the class to this table name, so queries and inserts through a
    /// DataContext read and write this table.
    /// </summary>
    [Table(Name="Product_DailySerialChannel")]
    public class DailySerialChannel : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private int _PackageID;
        private System.DateTime _TimeStamp;
        private byte _Channel;
        private System.Nullable<double> _Height;
        private System.Nullable<double> _Bearing;
        private double _Slope;
        private double _Offset;
        private string _Description;
        private string _SerialNum;
        private string _Units;
        private int _DeviceId;
        private byte _CommPort;
        private byte _SlaveAddress;
        private int _RegisterAddress;
        private int _DataPointPeriodSec;
        private int _SampleRateMs;
        private bool _StatDataEnable;
        private bool _RawSampleEnable;
        private byte _DataType;
        /// <summary>
        /// Holds the parent Package, whether lazily loaded or explicitly assigned; its
        /// HasLoadedOrAssignedValue flag is what the PackageID setter and the Package setter check.
        /// </summary>
        private EntityRef<Package> _Package;

        public DailySerialChannel()
        {
            // A default EntityRef has neither loaded nor assigned a value, so PackageID can be set
            // directly until Package is assigned or loaded.
            this._Package = default(EntityRef<Package>);
        }


        /// <summary>
        /// One shared instance with an empty property name serves every PropertyChanging raise, so
        /// listeners learn that something is about to change but not which property, and no
        /// allocation is made per set.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// PackageID, TimeStamp and Channel together form the primary key, so two rows may share a
        /// package only if their time stamp or channel differs.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PackageID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int PackageID
        {
            get
            {
                return this._PackageID;
            }
            set
            {
                // An equal value returns early, so no events fire and the entity is not marked as
                // changed.
                if ((this._PackageID != value))
                {
                    // Once the Package reference is loaded or assigned, changing only the key
                    // would leave the key and the reference naming different packages, so the
                    // setter throws and the change must go through Package.
                    if (this._Package.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    // PropertyChanging is raised while the field still holds the old value, so a
                    // listener can capture the original before it is overwritten.
                    this.SendPropertyChanging();
                    this._PackageID = value;
                    this.SendPropertyChanged("PackageID");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_TimeStamp", DbType = "DateTime NOT NULL", IsPrimaryKey = true)]
        public System.DateTime TimeStamp
        {
            get
            {
                return this._TimeStamp;
            }
            set
            {
                if ((this._TimeStamp != value))
                {
                    this.SendPropertyChanging();
                    this._TimeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Channel", DbType = "TinyInt NOT NULL", IsPrimaryKey = true)]
        public byte Channel
        {
            get
            {
                return this._Channel;
            }
            set
            {
                if ((this._Channel != value))
                {
                    this.SendPropertyChanging();
                    this._Channel = value;
                    this.SendPropertyChanged("Channel");
                }
            }
        }

        /// <summary>
        /// Height and Bearing are the only nullable columns. Nullable comparison treats null and
        /// null as equal, so setting null twice raises nothing, while null then 2.5 raises both
        /// events.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Height", DbType = "Float")]
        public System.Nullable<double> Height
        {
            get
            {
                return this._Height;
            }
            set
            {
                if ((this._Height != value))
                {
                    this.SendPropertyChanging();
                    this._Height = value;
                    this.SendPropertyChanged("Height");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Bearing", DbType = "Float")]
        public System.Nullable<double> Bearing
        {
            get
            {
                return this._Bearing;
            }
            set
            {
                if ((this._Bearing != value))
                {
                    this.SendPropertyChanging();
                    this._Bearing = value;
                    this.SendPropertyChanged("Bearing");
                }
            }
        }

        /// <summary>
        /// Comparing doubles with != means NaN never equals itself, so assigning NaN again still
        /// raises both events each time.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Slope", DbType = "Float NOT NULL")]
        public double Slope
        {
            get
            {
                return this._Slope;
            }
            set
            {
                if ((this._Slope != value))
                {
                    this.SendPropertyChanging();
                    this._Slope = value;
                    this.SendPropertyChanged("Slope");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Offset", DbType = "Float NOT NULL")]
        public double Offset
        {
            get
            {
                return this._Offset;
            }
            set
            {
                if ((this._Offset != value))
                {
                    this.SendPropertyChanging();
                    this._Offset = value;
                    this.SendPropertyChanged("Offset");
                }
            }
        }

        /// <summary>
        /// CanBeNull = false tells the mapping that null is not allowed, but the setter itself
        /// accepts null and any length; the 20-character limit lives only in the column type.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Description", DbType = "NVarChar(20) NOT NULL", CanBeNull = false)]
        public string Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                // String != compares text, not references, so assigning an equal string held in a
                // different instance raises no events.
                if ((this._Description != value))
                {
                    this.SendPropertyChanging();
                    this._Description = value;
                    this.SendPropertyChanged("Description");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_SerialNum", DbType = "NVarChar(20) NOT NULL", CanBeNull = false)]
        public string SerialNum
        {
            get
            {
                return this._SerialNum;
            }
            set
            {
                if ((this._SerialNum != value))
                {
                    this.SendPropertyChanging();
                    this._SerialNum = value;
                    this.SendPropertyChanged("SerialNum");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Units", DbType = "NVarChar(10) NOT NULL", CanBeNull = false)]
        public string Units
        {
            get
            {
                return this._Units;
            }
            set
            {
                if ((this._Units != value))
                {
                    this.SendPropertyChanging();
                    this._Units = value;
                    this.SendPropertyChanged("Units");
                }
            }
        }

        /// <summary>
        /// DeviceId, CommPort, SlaveAddress and RegisterAddress are stored exactly as given; the
        /// setters apply no range checks beyond what the int and byte types allow.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DeviceId", DbType = "Int NOT NULL")]
        public int DeviceId
        {
            get
            {
                return this._DeviceId;
            }
            set
            {
                if ((this._DeviceId != value))
                {
                    this.SendPropertyChanging();
                    this._DeviceId = value;
                    this.SendPropertyChanged("DeviceId");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CommPort", DbType = "TinyInt NOT NULL")]
        public byte CommPort
        {
            get
            {
                return this._CommPort;
            }
            set
            {
                if ((this._CommPort != value))
                {
                    this.SendPropertyChanging();
                    this._CommPort = value;
                    this.SendPropertyChanged("CommPort");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_SlaveAddress", DbType = "TinyInt NOT NULL")]
        public byte SlaveAddress
        {
            get
            {
                return this._SlaveAddress;
            }
            set
            {
                if ((this._SlaveAddress != value))
                {
                    this.SendPropertyChanging();
                    this._SlaveAddress = value;
                    this.SendPropertyChanged("SlaveAddress");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_RegisterAddress", DbType = "Int NOT NULL")]
        public int RegisterAddress
        {
            get
            {
                return this._RegisterAddress;
            }
            set
            {
                if ((this._RegisterAddress != value))
                {
                    this.SendPropertyChanging();
                    this._RegisterAddress = value;
                    this.SendPropertyChanged("RegisterAddress");
                }
            }
        }

        /// <summary>
        /// DataPointPeriodSec is in seconds and SampleRateMs in milliseconds, going by their names;
        /// the code stores both as plain ints with no conversion between them.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DataPointPeriodSec", DbType = "Int NOT NULL")]
        public int DataPointPeriodSec
        {
            get
            {
                return this._DataPointPeriodSec;
            }
            set
            {
                if ((this._DataPointPeriodSec != value))
                {
                    this.SendPropertyChanging();
                    this._DataPointPeriodSec = value;
                    this.SendPropertyChanged("DataPointPeriodSec");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_SampleRateMs", DbType = "Int NOT NULL")]
        public int SampleRateMs
        {
            get
            {
                return this._SampleRateMs;
            }
            set
            {
                if ((this._SampleRateMs != value))
                {
                    this.SendPropertyChanging();
                    this._SampleRateMs = value;
                    this.SendPropertyChanged("SampleRateMs");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_StatDataEnable", DbType = "Bit NOT NULL")]
        public bool StatDataEnable
        {
            get
            {
                return this._StatDataEnable;
            }
            set
            {
                if ((this._StatDataEnable != value))
                {
                    this.SendPropertyChanging();
                    this._StatDataEnable = value;
                    this.SendPropertyChanged("StatDataEnable");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_RawSampleEnable", DbType = "Bit NOT NULL")]
        public bool RawSampleEnable
        {
            get
            {
                return this._RawSampleEnable;
            }
            set
            {
                if ((this._RawSampleEnable != value))
                {
                    this.SendPropertyChanging();
                    this._RawSampleEnable = value;
                    this.SendPropertyChanged("RawSampleEnable");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DataType", DbType = "TinyInt NOT NULL")]
        public byte DataType
        {
            get
            {
                return this._DataType;
            }
            set
            {
                if ((this._DataType != value))
                {
                    this.SendPropertyChanging();
                    this._DataType = value;
                    this.SendPropertyChanged("DataType");
                }
            }
        }

        /// <summary>
        /// The association joins this row's PackageID to Package.PackageID and is marked as the
        /// foreign key side, so this entity owns the key value.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "DailySerialChannel_Packages_FK", Storage = "_Package", ThisKey = "PackageID", OtherKey = "PackageID", IsForeignKey = true)]
        public Package Package
        {
            get
            {
                return this._Package.Entity;
            }
            set
            {
                Package previousValue = this._Package.Entity;
                // The setter also runs when nothing has been assigned yet. For example, on a new
                // entity, assigning null finds previousValue null and HasLoadedOrAssignedValue
                // false, so it proceeds, records the assignment and sets PackageID to 0.
                if (((previousValue != value)
                            || (this._Package.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        // The reference is cleared before Remove, so if removing from the
                        // collection calls back into this setter, it finds previousValue already
                        // null and does not remove again.
                        this._Package.Entity = null;
                        previousValue.DailySerialChannels.Remove(this);
                    }
                    this._Package.Entity = value;
                    if ((value != null))
                    {
                        // The row is added to the new parent's collection so both sides of the
                        // relationship agree without a separate call.
                        value.DailySerialChannels.Add(this);
                        // The key is copied straight into the field because the PackageID setter
                        // would throw now that the reference is assigned. This raises no PackageID
                        // events; only the Package event follows.
                        this._PackageID = value.PackageID;
                    }
                    else
                    {
                        // Detaching from every package resets the key to 0, which the NOT NULL key
                        // column will still accept as a value.
                        this._PackageID = default(int);
                    }
                    this.SendPropertyChanged("Package");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Protected virtual, so a subclass can add behaviour to every column setter's pre-change
        /// notification in one place.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                // With no subscribers nothing is raised. Every call passes the same shared args,
                // so the property name is always empty.
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                // A new args object is created per call because, unlike the changing event, it
                // carries the specific property name.
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
