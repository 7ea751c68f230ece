namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    using System;
    using System.ComponentModel;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;

    /// <summary>
    /// One day's logger record (serials, firmware, site and channel settings); the key is package and time stamp.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="Product_DailySVLogger")]
    public class DailySVLogger : DataPoint, INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _PackageID;

        private System.DateTime _TimeStamp;

        private int _Mode;

        private int _ADCMaxValue;

        private double _ADCRefVoltage;

        private int _ExcPulseDurationMs;

        private bool _PullUp1;

        private bool _SineNotSquare1;

        private bool _FastFilter1;

        private bool _PullUp2;

        private bool _SineNotSquare2;

        private bool _FastFilter2;

        private bool _PullUp3;

        private bool _SineNotSquare3;

        private bool _FastFilter3;

        private bool _PullUp4;

        private bool _SineNotSquare4;

        private bool _FastFilter4;

        private bool _PullUp5;

        private bool _SineNotSquare5;

        private bool _FastFilter5;

        private bool _PullUp6;

        private bool _SineNotSquare6;

        private bool _FastFilter6;

        private bool _PullUp7;

        private bool _SineNotSquare7;

        private bool _FastFilter7;

        private bool _PullUp8;

        private bool _SineNotSquare8;

        private bool _FastFilter8;

        private bool _PullUp9;

        private bool _SineNotSquare9;

        private bool _FastFilter9;

        private bool _PullUp10;

        private bool _SineNotSquare10;

        private bool _FastFilter10;

        private bool _PullUp11;

        private bool _SineNotSquare11;

        private bool _FastFilter11;

        private bool _PullUp12;

        private bool _SineNotSquare12;

        private bool _FastFilter12;

        private byte _ExcMode13;

        private byte _ExcValue13;

        private byte _ExcMode14;

        private byte _ExcValue14;

        private byte _ExcMode15;

        private byte _ExcValue15;

        private byte _ExcMode16;

        private byte _ExcValue16;

        private byte _ExcMode17;

        private byte _ExcValue17;

        private byte _ExcMode18;

        private byte _ExcValue18;

        private byte _ExcMode19;

        private byte _ExcValue19;

        private byte _AnalogMode13;

        private byte _AnalogMode14;

        private byte _AnalogMode15;

        private byte _AnalogMode16;

        private byte _AnalogMode17;

        private byte _AnalogMode18;

        private byte _AnalogMode19;

        private byte _AnalogMode20;

        private byte _AnalogMode21;

        private byte _AnalogMode22;

        private byte _AnalogMode23;

        private byte _AnalogMode24;

        private byte _AnalogMode25;

        private byte _AnalogMode26;

        private byte _SCMStatus20;

        private byte _SCMStatus21;

        private byte _SCMStatus22;

        private byte _SCMStatus23;

        private byte _SCMStatus24;

        private byte _SCMStatus25;

        private byte _SCMStatus26;

        private byte _WiringPanelType;

        private int _SiteNumber;

        private string _SiteDescription;

        private string _Location;

        private string _Project;

        private double _DegLat;

        private double _DegLon;

        private int _AltInMeters;

        private int _TimeZoneQuarterHour;

        private byte _Units;

        private int _LoggerPCB;

        private int _LoggerFG;

        private int _IPackType;

        private int _IPackFW;

        private int _IPackSerial;

        private int _IPackPCB;

        private int _IPackFG;

        private int _CounterFW;

        private EntityRef<Package> _Package;

        public DailySVLogger()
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Mode", DbType="Int NOT NULL")]
        public int Mode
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ADCMaxValue", DbType="Int NOT NULL")]
        public int ADCMaxValue
        {
            get
            {
                return this._ADCMaxValue;
            }
            set
            {
                if ((this._ADCMaxValue != value))
                {
                    this.SendPropertyChanging();
                    this._ADCMaxValue = value;
                    this.SendPropertyChanged("ADCMaxValue");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ADCRefVoltage", DbType="Float NOT NULL")]
        public double ADCRefVoltage
        {
            get
            {
                return this._ADCRefVoltage;
            }
            set
            {
                if ((this._ADCRefVoltage != value))
                {
                    this.SendPropertyChanging();
                    this._ADCRefVoltage = value;
                    this.SendPropertyChanged("ADCRefVoltage");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcPulseDurationMs", DbType="Int NOT NULL")]
        public int ExcPulseDurationMs
        {
            get
            {
                return this._ExcPulseDurationMs;
            }
            set
            {
                if ((this._ExcPulseDurationMs != value))
                {
                    this.SendPropertyChanging();
                    this._ExcPulseDurationMs = value;
                    this.SendPropertyChanged("ExcPulseDurationMs");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PullUp1", DbType="Bit NOT NULL")]
        public bool PullUp1
        {
            get
            {
                return this._PullUp1;
            }
            set
            {
                if ((this._PullUp1 != value))
                {
                    this.SendPropertyChanging();
                    this._PullUp1 = value;
                    this.SendPropertyChanged("PullUp1");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SineNotSquare1", DbType="Bit NOT NULL")]
        public bool SineNotSquare1
        {
            get
            {
                return this._SineNotSquare1;
            }
            set
            {
                if ((this._SineNotSquare1 != value))
                {
                    this.SendPropertyChanging();
                    this._SineNotSquare1 = value;
                    this.SendPropertyChanged("SineNotSquare1");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FastFilter1", DbType="Bit NOT NULL")]
        public bool FastFilter1
        {
            get
            {
                return this._FastFilter1;
            }
            set
            {
                if ((this._FastFilter1 != value))
                {
                    this.SendPropertyChanging();
                    this._FastFilter1 = value;
                    this.SendPropertyChanged("FastFilter1");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PullUp2", DbType="Bit NOT NULL")]
        public bool PullUp2
        {
            get
            {
                return this._PullUp2;
            }
            set
            {
                if ((this._PullUp2 != value))
                {
                    this.SendPropertyChanging();
                    this._PullUp2 = value;
                    this.SendPropertyChanged("PullUp2");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SineNotSquare2", DbType="Bit NOT NULL")]
        public bool SineNotSquare2
        {
            get
            {
                return this._SineNotSquare2;
            }
            set
            {
                if ((this._SineNotSquare2 != value))
                {
                    this.SendPropertyChanging();
                    this._SineNotSquare2 = value;
                    this.SendPropertyChanged("SineNotSquare2");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FastFilter2", DbType="Bit NOT NULL")]
        public bool FastFilter2
        {
            get
            {
                return this._FastFilter2;
            }
            set
            {
                if ((this._FastFilter2 != value))
                {
                    this.SendPropertyChanging();
                    this._FastFilter2 = value;
                    this.SendPropertyChanged("FastFilter2");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PullUp3", DbType="Bit NOT NULL")]
        public bool PullUp3
        {
            get
            {
                return this._PullUp3;
            }
            set
            {
                if ((this._PullUp3 != value))
                {
                    this.SendPropertyChanging();
                    this._PullUp3 = value;
                    this.SendPropertyChanged("PullUp3");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SineNotSquare3", DbType="Bit NOT NULL")]
        public bool SineNotSquare3
        {
            get
            {
                return this._SineNotSquare3;
            }
            set
            {
                if ((this._SineNotSquare3 != value))
                {
                    this.SendPropertyChanging();
                    this._SineNotSquare3 = value;
                    this.SendPropertyChanged("SineNotSquare3");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FastFilter3", DbType="Bit NOT NULL")]
        public bool FastFilter3
        {
            get
            {
                return this._FastFilter3;
            }
            set
            {
                if ((this._FastFilter3 != value))
                {
                    this.SendPropertyChanging();
                    this._FastFilter3 = value;
                    this.SendPropertyChanged("FastFilter3");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PullUp4", DbType="Bit NOT NULL")]
        public bool PullUp4
        {
            get
            {
                return this._PullUp4;
            }
            set
            {
                if ((this._PullUp4 != value))
                {
                    this.SendPropertyChanging();
                    this._PullUp4 = value;
                    this.SendPropertyChanged("PullUp4");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SineNotSquare4", DbType="Bit NOT NULL")]
        public bool SineNotSquare4
        {
            get
            {
                return this._SineNotSquare4;
            }
            set
            {
                if ((this._SineNotSquare4 != value))
                {
                    this.SendPropertyChanging();
                    this._SineNotSquare4 = value;
                    this.SendPropertyChanged("SineNotSquare4");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FastFilter4", DbType="Bit NOT NULL")]
        public bool FastFilter4
        {
            get
            {
                return this._FastFilter4;
            }
            set
            {
                if ((this._FastFilter4 != value))
                {
                    this.SendPropertyChanging();
                    this._FastFilter4 = value;
                    this.SendPropertyChanged("FastFilter4");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PullUp5", DbType="Bit NOT NULL")]
        public bool PullUp5
        {
            get
            {
                return this._PullUp5;
            }
            set
            {
                if ((this._PullUp5 != value))
                {
                    this.SendPropertyChanging();
                    this._PullUp5 = value;
                    this.SendPropertyChanged("PullUp5");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SineNotSquare5", DbType="Bit NOT NULL")]
        public bool SineNotSquare5
        {
            get
            {
                return this._SineNotSquare5;
            }
            set
            {
                if ((this._SineNotSquare5 != value))
                {
                    this.SendPropertyChanging();
                    this._SineNotSquare5 = value;
                    this.SendPropertyChanged("SineNotSquare5");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FastFilter5", DbType="Bit NOT NULL")]
        public bool FastFilter5
        {
            get
            {
                return this._FastFilter5;
            }
            set
            {
                if ((this._FastFilter5 != value))
                {
                    this.SendPropertyChanging();
                    this._FastFilter5 = value;
                    this.SendPropertyChanged("FastFilter5");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PullUp6", DbType="Bit NOT NULL")]
        public bool PullUp6
        {
            get
            {
                return this._PullUp6;
            }
            set
            {
                if ((this._PullUp6 != value))
                {
                    this.SendPropertyChanging();
                    this._PullUp6 = value;
                    this.SendPropertyChanged("PullUp6");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SineNotSquare6", DbType="Bit NOT NULL")]
        public bool SineNotSquare6
        {
            get
            {
                return this._SineNotSquare6;
            }
            set
            {
                if ((this._SineNotSquare6 != value))
                {
                    this.SendPropertyChanging();
                    this._SineNotSquare6 = value;
                    this.SendPropertyChanged("SineNotSquare6");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FastFilter6", DbType="Bit NOT NULL")]
        public bool FastFilter6
        {
            get
            {
                return this._FastFilter6;
            }
            set
            {
                if ((this._FastFilter6 != value))
                {
                    this.SendPropertyChanging();
                    this._FastFilter6 = value;
                    this.SendPropertyChanged("FastFilter6");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PullUp7", DbType="Bit NOT NULL")]
        public bool PullUp7
        {
            get
            {
                return this._PullUp7;
            }
            set
            {
                if ((this._PullUp7 != value))
                {
                    this.SendPropertyChanging();
                    this._PullUp7 = value;
                    this.SendPropertyChanged("PullUp7");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SineNotSquare7", DbType="Bit NOT NULL")]
        public bool SineNotSquare7
        {
            get
            {
                return this._SineNotSquare7;
            }
            set
            {
                if ((this._SineNotSquare7 != value))
                {
                    this.SendPropertyChanging();
                    this._SineNotSquare7 = value;
                    this.SendPropertyChanged("SineNotSquare7");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FastFilter7", DbType="Bit NOT NULL")]
        public bool FastFilter7
        {
            get
            {
                return this._FastFilter7;
            }
            set
            {
                if ((this._FastFilter7 != value))
                {
                    this.SendPropertyChanging();
                    this._FastFilter7 = value;
                    this.SendPropertyChanged("FastFilter7");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PullUp8", DbType="Bit NOT NULL")]
        public bool PullUp8
        {
            get
            {
                return this._PullUp8;
            }
            set
            {
                if ((this._PullUp8 != value))
                {
                    this.SendPropertyChanging();
                    this._PullUp8 = value;
                    this.SendPropertyChanged("PullUp8");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SineNotSquare8", DbType="Bit NOT NULL")]
        public bool SineNotSquare8
        {
            get
            {
                return this._SineNotSquare8;
            }
            set
            {
                if ((this._SineNotSquare8 != value))
                {
                    this.SendPropertyChanging();
                    this._SineNotSquare8 = value;
                    this.SendPropertyChanged("SineNotSquare8");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FastFilter8", DbType="Bit NOT NULL")]
        public bool FastFilter8
        {
            get
            {
                return this._FastFilter8;
            }
            set
            {
                if ((this._FastFilter8 != value))
                {
                    this.SendPropertyChanging();
                    this._FastFilter8 = value;
                    this.SendPropertyChanged("FastFilter8");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PullUp9", DbType="Bit NOT NULL")]
        public bool PullUp9
        {
            get
            {
                return this._PullUp9;
            }
            set
            {
                if ((this._PullUp9 != value))
                {
                    this.SendPropertyChanging();
                    this._PullUp9 = value;
                    this.SendPropertyChanged("PullUp9");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SineNotSquare9", DbType="Bit NOT NULL")]
        public bool SineNotSquare9
        {
            get
            {
                return this._SineNotSquare9;
            }
            set
            {
                if ((this._SineNotSquare9 != value))
                {
                    this.SendPropertyChanging();
                    this._SineNotSquare9 = value;
                    this.SendPropertyChanged("SineNotSquare9");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FastFilter9", DbType="Bit NOT NULL")]
        public bool FastFilter9
        {
            get
            {
                return this._FastFilter9;
            }
            set
            {
                if ((this._FastFilter9 != value))
                {
                    this.SendPropertyChanging();
                    this._FastFilter9 = value;
                    this.SendPropertyChanged("FastFilter9");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PullUp10", DbType="Bit NOT NULL")]
        public bool PullUp10
        {
            get
            {
                return this._PullUp10;
            }
            set
            {
                if ((this._PullUp10 != value))
                {
                    this.SendPropertyChanging();
                    this._PullUp10 = value;
                    this.SendPropertyChanged("PullUp10");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SineNotSquare10", DbType="Bit NOT NULL")]
        public bool SineNotSquare10
        {
            get
            {
                return this._SineNotSquare10;
            }
            set
            {
                if ((this._SineNotSquare10 != value))
                {
                    this.SendPropertyChanging();
                    this._SineNotSquare10 = value;
                    this.SendPropertyChanged("SineNotSquare10");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FastFilter10", DbType="Bit NOT NULL")]
        public bool FastFilter10
        {
            get
            {
                return this._FastFilter10;
            }
            set
            {
                if ((this._FastFilter10 != value))
                {
                    this.SendPropertyChanging();
                    this._FastFilter10 = value;
                    this.SendPropertyChanged("FastFilter10");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PullUp11", DbType="Bit NOT NULL")]
        public bool PullUp11
        {
            get
            {
                return this._PullUp11;
            }
            set
            {
                if ((this._PullUp11 != value))
                {
                    this.SendPropertyChanging();
                    this._PullUp11 = value;
                    this.SendPropertyChanged("PullUp11");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SineNotSquare11", DbType="Bit NOT NULL")]
        public bool SineNotSquare11
        {
            get
            {
                return this._SineNotSquare11;
            }
            set
            {
                if ((this._SineNotSquare11 != value))
                {
                    this.SendPropertyChanging();
                    this._SineNotSquare11 = value;
                    this.SendPropertyChanged("SineNotSquare11");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FastFilter11", DbType="Bit NOT NULL")]
        public bool FastFilter11
        {
            get
            {
                return this._FastFilter11;
            }
            set
            {
                if ((this._FastFilter11 != value))
                {
                    this.SendPropertyChanging();
                    this._FastFilter11 = value;
                    this.SendPropertyChanged("FastFilter11");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PullUp12", DbType="Bit NOT NULL")]
        public bool PullUp12
        {
            get
            {
                return this._PullUp12;
            }
            set
            {
                if ((this._PullUp12 != value))
                {
                    this.SendPropertyChanging();
                    this._PullUp12 = value;
                    this.SendPropertyChanged("PullUp12");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SineNotSquare12", DbType="Bit NOT NULL")]
        public bool SineNotSquare12
        {
            get
            {
                return this._SineNotSquare12;
            }
            set
            {
                if ((this._SineNotSquare12 != value))
                {
                    this.SendPropertyChanging();
                    this._SineNotSquare12 = value;
                    this.SendPropertyChanged("SineNotSquare12");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FastFilter12", DbType="Bit NOT NULL")]
        public bool FastFilter12
        {
            get
            {
                return this._FastFilter12;
            }
            set
            {
                if ((this._FastFilter12 != value))
                {
                    this.SendPropertyChanging();
                    this._FastFilter12 = value;
                    this.SendPropertyChanged("FastFilter12");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcMode13", DbType="TinyInt NOT NULL")]
        public byte ExcMode13
        {
            get
            {
                return this._ExcMode13;
            }
            set
            {
                if ((this._ExcMode13 != value))
                {
                    this.SendPropertyChanging();
                    this._ExcMode13 = value;
                    this.SendPropertyChanged("ExcMode13");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcValue13", DbType="TinyInt NOT NULL")]
        public byte ExcValue13
        {
            get
            {
                return this._ExcValue13;
            }
            set
            {
                if ((this._ExcValue13 != value))
                {
                    this.SendPropertyChanging();
                    this._ExcValue13 = value;
                    this.SendPropertyChanged("ExcValue13");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcMode14", DbType="TinyInt NOT NULL")]
        public byte ExcMode14
        {
            get
            {
                return this._ExcMode14;
            }
            set
            {
                if ((this._ExcMode14 != value))
                {
                    this.SendPropertyChanging();
                    this._ExcMode14 = value;
                    this.SendPropertyChanged("ExcMode14");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcValue14", DbType="TinyInt NOT NULL")]
        public byte ExcValue14
        {
            get
            {
                return this._ExcValue14;
            }
            set
            {
                if ((this._ExcValue14 != value))
                {
                    this.SendPropertyChanging();
                    this._ExcValue14 = value;
                    this.SendPropertyChanged("ExcValue14");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcMode15", DbType="TinyInt NOT NULL")]
        public byte ExcMode15
        {
            get
            {
                return this._ExcMode15;
            }
            set
            {
                if ((this._ExcMode15 != value))
                {
                    this.SendPropertyChanging();
                    this._ExcMode15 = value;
                    this.SendPropertyChanged("ExcMode15");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcValue15", DbType="TinyInt NOT NULL")]
        public byte ExcValue15
        {
            get
            {
                return this._ExcValue15;
            }
            set
            {
                if ((this._ExcValue15 != value))
                {
                    this.SendPropertyChanging();
                    this._ExcValue15 = value;
                    this.SendPropertyChanged("ExcValue15");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcMode16", DbType="TinyInt NOT NULL")]
        public byte ExcMode16
        {
            get
            {
                return this._ExcMode16;
            }
            set
            {
                if ((this._ExcMode16 != value))
                {
                    this.SendPropertyChanging();
                    this._ExcMode16 = value;
                    this.SendPropertyChanged("ExcMode16");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcValue16", DbType="TinyInt NOT NULL")]
        public byte ExcValue16
        {
            get
            {
                return this._ExcValue16;
            }
            set
            {
                if ((this._ExcValue16 != value))
                {
                    this.SendPropertyChanging();
                    this._ExcValue16 = value;
                    this.SendPropertyChanged("ExcValue16");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcMode17", DbType="TinyInt NOT NULL")]
        public byte ExcMode17
        {
            get
            {
                return this._ExcMode17;
            }
            set
            {
                if ((this._ExcMode17 != value))
                {
                    this.SendPropertyChanging();
                    this._ExcMode17 = value;
                    this.SendPropertyChanged("ExcMode17");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcValue17", DbType="TinyInt NOT NULL")]
        public byte ExcValue17
        {
            get
            {
                return this._ExcValue17;
            }
            set
            {
                if ((this._ExcValue17 != value))
                {
                    this.SendPropertyChanging();
                    this._ExcValue17 = value;
                    this.SendPropertyChanged("ExcValue17");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcMode18", DbType="TinyInt NOT NULL")]
        public byte ExcMode18
        {
            get
            {
                return this._ExcMode18;
            }
            set
            {
                if ((this._ExcMode18 != value))
                {
                    this.SendPropertyChanging();
                    this._ExcMode18 = value;
                    this.SendPropertyChanged("ExcMode18");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcValue18", DbType="TinyInt NOT NULL")]
        public byte ExcValue18
        {
            get
            {
                return this._ExcValue18;
            }
            set
            {
                if ((this._ExcValue18 != value))
                {
                    this.SendPropertyChanging();
                    this._ExcValue18 = value;
                    this.SendPropertyChanged("ExcValue18");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcMode19", DbType="TinyInt NOT NULL")]
        public byte ExcMode19
        {
            get
            {
                return this._ExcMode19;
            }
            set
            {
                if ((this._ExcMode19 != value))
                {
                    this.SendPropertyChanging();
                    this._ExcMode19 = value;
                    this.SendPropertyChanged("ExcMode19");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcValue19", DbType="TinyInt NOT NULL")]
        public byte ExcValue19
        {
            get
            {
                return this._ExcValue19;
            }
            set
            {
                if ((this._ExcValue19 != value))
                {
                    this.SendPropertyChanging();
                    this._ExcValue19 = value;
                    this.SendPropertyChanged("ExcValue19");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AnalogMode13", DbType="TinyInt NOT NULL")]
        public byte AnalogMode13
        {
            get
            {
                return this._AnalogMode13;
            }
            set
            {
                if ((this._AnalogMode13 != value))
                {
                    this.SendPropertyChanging();
                    this._AnalogMode13 = value;
                    this.SendPropertyChanged("AnalogMode13");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AnalogMode14", DbType="TinyInt NOT NULL")]
        public byte AnalogMode14
        {
            get
            {
                return this._AnalogMode14;
            }
            set
            {
                if ((this._AnalogMode14 != value))
                {
                    this.SendPropertyChanging();
                    this._AnalogMode14 = value;
                    this.SendPropertyChanged("AnalogMode14");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AnalogMode15", DbType="TinyInt NOT NULL")]
        public byte AnalogMode15
        {
            get
            {
                return this._AnalogMode15;
            }
            set
            {
                if ((this._AnalogMode15 != value))
                {
                    this.SendPropertyChanging();
                    this._AnalogMode15 = value;
                    this.SendPropertyChanged("AnalogMode15");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AnalogMode16", DbType="TinyInt NOT NULL")]
        public byte AnalogMode16
        {
            get
            {
                return this._AnalogMode16;
            }
            set
            {
                if ((this._AnalogMode16 != value))
                {
                    this.SendPropertyChanging();
                    this._AnalogMode16 = value;
                    this.SendPropertyChanged("AnalogMode16");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AnalogMode17", DbType="TinyInt NOT NULL")]
        public byte AnalogMode17
        {
            get
            {
                return this._AnalogMode17;
            }
            set
            {
                if ((this._AnalogMode17 != value))
                {
                    this.SendPropertyChanging();
                    this._AnalogMode17 = value;
                    this.SendPropertyChanged("AnalogMode17");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AnalogMode18", DbType="TinyInt NOT NULL")]
        public byte AnalogMode18
        {
            get
            {
                return this._AnalogMode18;
            }
            set
            {
                if ((this._AnalogMode18 != value))
                {
                    this.SendPropertyChanging();
                    this._AnalogMode18 = value;
                    this.SendPropertyChanged("AnalogMode18");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AnalogMode19", DbType="TinyInt NOT NULL")]
        public byte AnalogMode19
        {
            get
            {
                return this._AnalogMode19;
            }
            set
            {
                if ((this._AnalogMode19 != value))
                {
                    this.SendPropertyChanging();
                    this._AnalogMode19 = value;
                    this.SendPropertyChanged("AnalogMode19");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AnalogMode20", DbType="TinyInt NOT NULL")]
        public byte AnalogMode20
        {
            get
            {
                return this._AnalogMode20;
            }
            set
            {
                if ((this._AnalogMode20 != value))
                {
                    this.SendPropertyChanging();
                    this._AnalogMode20 = value;
                    this.SendPropertyChanged("AnalogMode20");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AnalogMode21", DbType="TinyInt NOT NULL")]
        public byte AnalogMode21
        {
            get
            {
                return this._AnalogMode21;
            }
            set
            {
                if ((this._AnalogMode21 != value))
                {
                    this.SendPropertyChanging();
                    this._AnalogMode21 = value;
                    this.SendPropertyChanged("AnalogMode21");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AnalogMode22", DbType="TinyInt NOT NULL")]
        public byte AnalogMode22
        {
            get
            {
                return this._AnalogMode22;
            }
            set
            {
                if ((this._AnalogMode22 != value))
                {
                    this.SendPropertyChanging();
                    this._AnalogMode22 = value;
                    this.SendPropertyChanged("AnalogMode22");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AnalogMode23", DbType="TinyInt NOT NULL")]
        public byte AnalogMode23
        {
            get
            {
                return this._AnalogMode23;
            }
            set
            {
                if ((this._AnalogMode23 != value))
                {
                    this.SendPropertyChanging();
                    this._AnalogMode23 = value;
                    this.SendPropertyChanged("AnalogMode23");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AnalogMode24", DbType="TinyInt NOT NULL")]
        public byte AnalogMode24
        {
            get
            {
                return this._AnalogMode24;
            }
            set
            {
                if ((this._AnalogMode24 != value))
                {
                    this.SendPropertyChanging();
                    this._AnalogMode24 = value;
                    this.SendPropertyChanged("AnalogMode24");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AnalogMode25", DbType="TinyInt NOT NULL")]
        public byte AnalogMode25
        {
            get
            {
                return this._AnalogMode25;
            }
            set
            {
                if ((this._AnalogMode25 != value))
                {
                    this.SendPropertyChanging();
                    this._AnalogMode25 = value;
                    this.SendPropertyChanged("AnalogMode25");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AnalogMode26", DbType="TinyInt NOT NULL")]
        public byte AnalogMode26
        {
            get
            {
                return this._AnalogMode26;
            }
            set
            {
                if ((this._AnalogMode26 != value))
                {
                    this.SendPropertyChanging();
                    this._AnalogMode26 = value;
                    this.SendPropertyChanged("AnalogMode26");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SCMStatus20", DbType="TinyInt NOT NULL")]
        public byte SCMStatus20
        {
            get
            {
                return this._SCMStatus20;
            }
            set
            {
                if ((this._SCMStatus20 != value))
                {
                    this.SendPropertyChanging();
                    this._SCMStatus20 = value;
                    this.SendPropertyChanged("SCMStatus20");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SCMStatus21", DbType="TinyInt NOT NULL")]
        public byte SCMStatus21
        {
            get
            {
                return this._SCMStatus21;
            }
            set
            {
                if ((this._SCMStatus21 != value))
                {
                    this.SendPropertyChanging();
                    this._SCMStatus21 = value;
                    this.SendPropertyChanged("SCMStatus21");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SCMStatus22", DbType="TinyInt NOT NULL")]
        public byte SCMStatus22
        {
            get
            {
                return this._SCMStatus22;
            }
            set
            {
                if ((this._SCMStatus22 != value))
                {
                    this.SendPropertyChanging();
                    this._SCMStatus22 = value;
                    this.SendPropertyChanged("SCMStatus22");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SCMStatus23", DbType="TinyInt NOT NULL")]
        public byte SCMStatus23
        {
            get
            {
                return this._SCMStatus23;
            }
            set
            {
                if ((this._SCMStatus23 != value))
                {
                    this.SendPropertyChanging();
                    this._SCMStatus23 = value;
                    this.SendPropertyChanged("SCMStatus23");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SCMStatus24", DbType="TinyInt NOT NULL")]
        public byte SCMStatus24
        {
            get
            {
                return this._SCMStatus24;
            }
            set
            {
                if ((this._SCMStatus24 != value))
                {
                    this.SendPropertyChanging();
                    this._SCMStatus24 = value;
                    this.SendPropertyChanged("SCMStatus24");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SCMStatus25", DbType="TinyInt NOT NULL")]
        public byte SCMStatus25
        {
            get
            {
                return this._SCMStatus25;
            }
            set
            {
                if ((this._SCMStatus25 != value))
                {
                    this.SendPropertyChanging();
                    this._SCMStatus25 = value;
                    this.SendPropertyChanged("SCMStatus25");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SCMStatus26", DbType="TinyInt NOT NULL")]
        public byte SCMStatus26
        {
            get
            {
                return this._SCMStatus26;
            }
            set
            {
                if ((this._SCMStatus26 != value))
                {
                    this.SendPropertyChanging();
                    this._SCMStatus26 = value;
                    this.SendPropertyChanged("SCMStatus26");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WiringPanelType", DbType="TinyInt NOT NULL")]
        public byte WiringPanelType
        {
            get
            {
                return this._WiringPanelType;
            }
            set
            {
                if ((this._WiringPanelType != value))
                {
                    this.SendPropertyChanging();
                    this._WiringPanelType = value;
                    this.SendPropertyChanged("WiringPanelType");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteNumber", DbType="Int NOT NULL")]
        public int SiteNumber
        {
            get
            {
                return this._SiteNumber;
            }
            set
            {
                if ((this._SiteNumber != value))
                {
                    this.SendPropertyChanging();
                    this._SiteNumber = value;
                    this.SendPropertyChanged("SiteNumber");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteDescription", DbType="NVarChar(100)")]
        public string SiteDescription
        {
            get
            {
                return this._SiteDescription;
            }
            set
            {
                if ((this._SiteDescription != value))
                {
                    this.SendPropertyChanging();
                    this._SiteDescription = value;
                    this.SendPropertyChanged("SiteDescription");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Location", DbType="NVarChar(100)")]
        public string Location
        {
            get
            {
                return this._Location;
            }
            set
            {
                if ((this._Location != value))
                {
                    this.SendPropertyChanging();
                    this._Location = value;
                    this.SendPropertyChanged("Location");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Project", DbType="NVarChar(100)")]
        public string Project
        {
            get
            {
                return this._Project;
            }
            set
            {
                if ((this._Project != value))
                {
                    this.SendPropertyChanging();
                    this._Project = value;
                    this.SendPropertyChanged("Project");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DegLat", DbType="Float NOT NULL")]
        public double DegLat
        {
            get
            {
                return this._DegLat;
            }
            set
            {
                if ((this._DegLat != value))
                {
                    this.SendPropertyChanging();
                    this._DegLat = value;
                    this.SendPropertyChanged("DegLat");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DegLon", DbType="Float NOT NULL")]
        public double DegLon
        {
            get
            {
                return this._DegLon;
            }
            set
            {
                if ((this._DegLon != value))
                {
                    this.SendPropertyChanging();
                    this._DegLon = value;
                    this.SendPropertyChanged("DegLon");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AltInMeters", DbType="Int NOT NULL")]
        public int AltInMeters
        {
            get
            {
                return this._AltInMeters;
            }
            set
            {
                if ((this._AltInMeters != value))
                {
                    this.SendPropertyChanging();
                    this._AltInMeters = value;
                    this.SendPropertyChanged("AltInMeters");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeZoneQuarterHour", DbType="Int NOT NULL")]
        public int TimeZoneQuarterHour
        {
            get
            {
                return this._TimeZoneQuarterHour;
            }
            set
            {
                if ((this._TimeZoneQuarterHour != value))
                {
                    this.SendPropertyChanging();
                    this._TimeZoneQuarterHour = value;
                    this.SendPropertyChanged("TimeZoneQuarterHour");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Units", DbType="TinyInt NOT NULL")]
        public byte Units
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoggerPCB", DbType="Int NOT NULL")]
        public int LoggerPCB
        {
            get
            {
                return this._LoggerPCB;
            }
            set
            {
                if ((this._LoggerPCB != value))
                {
                    this.SendPropertyChanging();
                    this._LoggerPCB = value;
                    this.SendPropertyChanged("LoggerPCB");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoggerFG", DbType="Int NOT NULL")]
        public int LoggerFG
        {
            get
            {
                return this._LoggerFG;
            }
            set
            {
                if ((this._LoggerFG != value))
                {
                    this.SendPropertyChanging();
                    this._LoggerFG = value;
                    this.SendPropertyChanged("LoggerFG");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IPackType", DbType="Int NOT NULL")]
        public int IPackType
        {
            get
            {
                return this._IPackType;
            }
            set
            {
                if ((this._IPackType != value))
                {
                    this.SendPropertyChanging();
                    this._IPackType = value;
                    this.SendPropertyChanged("IPackType");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IPackFW", DbType="Int NOT NULL")]
        public int IPackFW
        {
            get
            {
                return this._IPackFW;
            }
            set
            {
                if ((this._IPackFW != value))
                {
                    this.SendPropertyChanging();
                    this._IPackFW = value;
                    this.SendPropertyChanged("IPackFW");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IPackSerial", DbType="Int NOT NULL")]
        public int IPackSerial
        {
            get
            {
                return this._IPackSerial;
            }
            set
            {
                if ((this._IPackSerial != value))
                {
                    this.SendPropertyChanging();
                    this._IPackSerial = value;
                    this.SendPropertyChanged("IPackSerial");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IPackPCB", DbType="Int NOT NULL")]
        public int IPackPCB
        {
            get
            {
                return this._IPackPCB;
            }
            set
            {
                if ((this._IPackPCB != value))
                {
                    this.SendPropertyChanging();
                    this._IPackPCB = value;
                    this.SendPropertyChanged("IPackPCB");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IPackFG", DbType="Int NOT NULL")]
        public int IPackFG
        {
            get
            {
                return this._IPackFG;
            }
            set
            {
                if ((this._IPackFG != value))
                {
                    this.SendPropertyChanging();
                    this._IPackFG = value;
                    this.SendPropertyChanged("IPackFG");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CounterFW", DbType="Int NOT NULL")]
        public int CounterFW
        {
            get
            {
                return this._CounterFW;
            }
            set
            {
                if ((this._CounterFW != value))
                {
                    this.SendPropertyChanging();
                    this._CounterFW = value;
                    this.SendPropertyChanged("CounterFW");
                }
            }
        }

        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="DailySVLogger_Packages_FK", Storage="_Package", ThisKey="PackageID", OtherKey="PackageID", IsForeignKey=true)]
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
                        previousValue.DailySVLoggers.Remove(this);
                    }
                    this._Package.Entity = value;
                    if ((value != null))
                    {
                        value.DailySVLoggers.Add(this);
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
