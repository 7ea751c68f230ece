/*
 * Maps one row of the Product_DailySVDiagnostic table to a LINQ to SQL entity. The row is
 * identified by PackageID and TimeStamp together and is linked to one Package. Each column setter
 * does nothing when the value is unchanged. Otherwise it raises PropertyChanging before storing
 * the value and PropertyChanged after it, so change tracking sees the old state first. The Package
 * setter keeps both sides of the link in step and copies the package's key into PackageID.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{

    [global::System.Data.Linq.Mapping.TableAttribute(Name="Product_DailySVDiagnostic")]
    public class DailySVDiagnostic : DataPoint, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// One shared instance with an empty property name is reused for every changing
        /// notification, so listeners are not told which property is about to change.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);

        private int _PackageID;

        private System.DateTime _TimeStamp;

        private int _DataPointPeriodSec;

        private int _SampleRateMs;

        private bool _StatDataEnable;

        private bool _RawSampleEnable;

        private byte _Mode;

        /// <summary>
        /// Holds the linked Package and records whether it has been loaded or assigned; both the
        /// PackageID setter and the Package setter check this state.
        /// </summary>
        private EntityRef<Package> _Package;

        public DailySVDiagnostic()
        {
            // The default leaves no entity and HasLoadedOrAssignedValue false, so PackageID can
            // still be set directly until a Package is loaded or assigned.
            this._Package = default(EntityRef<Package>);
        }

        /// <summary>
        /// PackageID and TimeStamp together form the primary key, and PackageID is also the foreign
        /// key to Package.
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
                if ((this._PackageID != value))
                {
                    // Once a Package is loaded or assigned, a direct key change would disagree
                    // with that entity, so it throws; assign through the Package property instead.
                    if (this._Package.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    // The changing event is raised before the write so a tracker can capture the
                    // original value.
                    this.SendPropertyChanging();
                    this._PackageID = value;
                    this.SendPropertyChanged("PackageID");
                }
            }
        }

        /// <summary>
        /// Second half of the composite key, so two rows for the same package must have different
        /// timestamps.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_TimeStamp", DbType = "DateTime NOT NULL", IsPrimaryKey = true)]
        public System.DateTime TimeStamp
        {
            get
            {
                return this._TimeStamp;
            }
            set
            {
                // DateTime equality compares ticks only, so a value that differs only in Kind
                // counts as unchanged and raises no events.
                if ((this._TimeStamp != value))
                {
                    this.SendPropertyChanging();
                    this._TimeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Mode", DbType = "TinyInt NOT NULL")]
        public byte Mode
        {
            get
            {
                return this._Mode;
            }
            set
            {
                if ((this._Mode != value))
                {
                    this.SendPropertyChanging();
                    this._Mode = value;
                    this.SendPropertyChanged("Mode");
                }
            }
        }

        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "DailySVDiagnostic_Packages_FK", Storage = "_Package", ThisKey = "PackageID", OtherKey = "PackageID", IsForeignKey = true)]
        public Package Package
        {
            get
            {
                return this._Package.Entity;
            }
            set
            {
                Package previousValue = this._Package.Entity;
                // Runs when a different object is assigned, or when nothing is loaded yet; for
                // example, assigning null on a new entity still runs and sets PackageID to 0.
                if ((((object)previousValue != (object)value)
                            || (this._Package.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        // The reference is cleared before the entity is removed from the old
                        // package's collection, so it no longer points at the old package during
                        // removal.
                        this._Package.Entity = null;
                        _ = previousValue.DailySVDiagnostics.Remove(this);
                    }
                    this._Package.Entity = value;
                    if ((value != null))
                    {
                        value.DailySVDiagnostics.Add(this);
                        // Writes the field directly because the PackageID setter would now throw;
                        // for example, assigning a package whose PackageID is 7 sets _PackageID to
                        // 7.
                        this._PackageID = value.PackageID;
                    }
                    else
                    {
                        // With no package, the key falls back to 0.
                        this._PackageID = default(int);
                    }
                    this.SendPropertyChanged("Package");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached; because it is virtual, a subclass can change
        /// how notifications are raised.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Unlike the changing event, this creates new arguments each time so that they carry the
        /// property's name.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
