namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    using System;
    using System.ComponentModel;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;

    /// <summary>
    /// One day's settings of an analog channel; the key is package, time stamp and channel.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="Product_DailySVAnalog")]
    public class DailySVAnalogChannel : DataPoint, INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _PackageID;

        private System.DateTime _TimeStamp;

        private byte _Channel;

        private System.Nullable<double> _Height;

        private System.Nullable<double> _Bearing;

        private double _Slope;

        private double _Offset;

        private string _Description;

        private string _SerialNum;

        private byte _SCMType;

        private string _Units;

        private double _EastSide;

        private double _WestSide;

        private int _DataPointPeriodSec;

        private int _SampleRateMs;

        private bool _StatDataEnable;

        private bool _RawSampleEnable;

        private byte _Mode;

        private byte _Voltage;

        private byte _MathType;

        private double _VaneMountingAngle;

        private double _ThermistorA;

        private double _ThermistorB;

        private double _ThermistorC;

        private EntityRef<Package> _Package;

        public DailySVAnalogChannel()
        {
            this._Package = default(EntityRef<Package>);
        }


        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PackageID", DbType="Int NOT NULL", IsPrimaryKey=true)]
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
                    if (this._Package.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }

                    this.SendPropertyChanging();
                    this._PackageID = value;
                    this.SendPropertyChanged("PackageID");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeStamp", DbType="DateTime NOT NULL", IsPrimaryKey=true)]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Channel", DbType="TinyInt NOT NULL", IsPrimaryKey=true)]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Height", DbType="Float")]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Bearing", DbType="Float")]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Slope", DbType="Float NOT NULL")]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Offset", DbType="Float NOT NULL")]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", DbType="NVarChar(100)")]
        public string Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                if ((this._Description != value))
                {
                    this.SendPropertyChanging();
                    this._Description = value;
                    this.SendPropertyChanged("Description");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SerialNum", DbType="NVarChar(100)")]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SCMType", DbType="TinyInt NOT NULL")]
        public byte SCMType
        {
            get
            {
                return this._SCMType;
            }
            set
            {
                if ((this._SCMType != value))
                {
                    this.SendPropertyChanging();
                    this._SCMType = value;
                    this.SendPropertyChanged("SCMType");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Units", DbType="NVarChar(100)")]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EastSide", DbType="Float NOT NULL")]
        public double EastSide
        {
            get
            {
                return this._EastSide;
            }
            set
            {
                if ((this._EastSide != value))
                {
                    this.SendPropertyChanging();
                    this._EastSide = value;
                    this.SendPropertyChanged("EastSide");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WestSide", DbType="Float NOT NULL")]
        public double WestSide
        {
            get
            {
                return this._WestSide;
            }
            set
            {
                if ((this._WestSide != value))
                {
                    this.SendPropertyChanging();
                    this._WestSide = value;
                    this.SendPropertyChanged("WestSide");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DataPointPeriodSec", DbType="Int NOT NULL")]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SampleRateMs", DbType="Int NOT NULL")]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StatDataEnable", DbType="Bit NOT NULL")]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RawSampleEnable", DbType="Bit NOT NULL")]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Mode", DbType="TinyInt NOT NULL")]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Voltage", DbType="TinyInt NOT NULL")]
        public byte Voltage
        {
            get
            {
                return this._Voltage;
            }
            set
            {
                if ((this._Voltage != value))
                {
                    this.SendPropertyChanging();
                    this._Voltage = value;
                    this.SendPropertyChanged("Voltage");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MathType", DbType="TinyInt NOT NULL")]
        public byte MathType
        {
            get
            {
                return this._MathType;
            }
            set
            {
                if ((this._MathType != value))
                {
                    this.SendPropertyChanging();
                    this._MathType = value;
                    this.SendPropertyChanged("MathType");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VaneMountingAngle", DbType="Float NOT NULL")]
        public double VaneMountingAngle
        {
            get
            {
                return this._VaneMountingAngle;
            }
            set
            {
                if ((this._VaneMountingAngle != value))
                {
                    this.SendPropertyChanging();
                    this._VaneMountingAngle = value;
                    this.SendPropertyChanged("VaneMountingAngle");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThermistorA", DbType="Float NOT NULL")]
        public double ThermistorA
        {
            get
            {
                return this._ThermistorA;
            }
            set
            {
                if ((this._ThermistorA != value))
                {
                    this.SendPropertyChanging();
                    this._ThermistorA = value;
                    this.SendPropertyChanged("ThermistorA");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThermistorB", DbType="Float NOT NULL")]
        public double ThermistorB
        {
            get
            {
                return this._ThermistorB;
            }
            set
            {
                if ((this._ThermistorB != value))
                {
                    this.SendPropertyChanging();
                    this._ThermistorB = value;
                    this.SendPropertyChanged("ThermistorB");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThermistorC", DbType="Float NOT NULL")]
        public double ThermistorC
        {
            get
            {
                return this._ThermistorC;
            }
            set
            {
                if ((this._ThermistorC != value))
                {
                    this.SendPropertyChanging();
                    this._ThermistorC = value;
                    this.SendPropertyChanged("ThermistorC");
                }
            }
        }

        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="DailySVAnalogChannel_Packages_FK", Storage="_Package", ThisKey="PackageID", OtherKey="PackageID", IsForeignKey=true)]
        public Package Package
        {
            get
            {
                return this._Package.Entity;
            }
            set
            {
                Package previousValue = this._Package.Entity;
                if (((previousValue != value)
                            || (this._Package.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._Package.Entity = null;
                        previousValue.DailySVAnalogChannels.Remove(this);
                    }
                    this._Package.Entity = value;
                    if ((value != null))
                    {
                        value.DailySVAnalogChannels.Add(this);
                        this._PackageID = value.PackageID;
                    }
                    else
                    {
                        this._PackageID = default(int);
                    }
                    this.SendPropertyChanged("Package");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
