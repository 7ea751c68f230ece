namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    using System;
    using System.ComponentModel;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;

    /// <summary>
    /// One totalizer count per channel per time stamp in a package; the key is package, time stamp and channel.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="Product_DataPointsSVTotal")]
    public class DataPointsSVTotalizer : Belmeto.Logger.Repository.SymphoniePro.SVChannelDataPoint, INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _PackageID;

        private System.DateTime _TimeStamp;

        private short _Channel;

        private double _Total;

        private byte _Quality;

        private EntityRef<Package> _Package;

        public DataPointsSVTotalizer()
        {
            this._Package = default(EntityRef<Package>);
        }

        /// <summary>
        /// Stored values only: scaling and export work on the repository type this row converts to.
        /// </summary>
        public override Belmeto.Logger.Repository.SymphoniePro.DataPoint.ScaledStatisticalValues GetScaledValues(Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory history, Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger logger, Belmeto.SymProCommon.Enums.ExportMode exportMode, bool applyFilters, Belmeto.SymProCommon.ModbusDataType modbusDataType = Belmeto.SymProCommon.ModbusDataType.NotApplicable, Belmeto.SymProCommon.ScaleDivisor scaleDivisor = Belmeto.SymProCommon.ScaleDivisor.NotApplicable, Belmeto.SymProCommon.ScaleDataType scaleDataType = Belmeto.SymProCommon.ScaleDataType.NotApplicable)
        {
            return new Belmeto.Logger.Repository.SymphoniePro.DataPoint.ScaledStatisticalValues();
        }

        public override string GetScaledTabular(Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory history, Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger logger, Belmeto.SymProCommon.Enums.ExportMode exportMode, bool applyFilters)
        {
            return String.Empty;
        }

        public override string GetRawTabular(Belmeto.SymProCommon.Enums.ExportMode exportMode, bool applyFilters)
        {
            return String.Empty;
        }

        public override Belmeto.Logger.Repository.SymphoniePro.DataPoint.DataPointClass Class
        {
            get { return Belmeto.Logger.Repository.SymphoniePro.DataPoint.DataPointClass.Measurements; }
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Channel", DbType="SmallInt NOT NULL", IsPrimaryKey=true)]
        public short Channel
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Total", DbType="Float NOT NULL")]
        public double Total
        {
            get
            {
                return this._Total;
            }
            set
            {
                if ((this._Total != value))
                {
                    this.SendPropertyChanging();
                    this._Total = value;
                    this.SendPropertyChanged("Total");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Quality", DbType="TinyInt NOT NULL")]
        public byte Quality
        {
            get
            {
                return this._Quality;
            }
            set
            {
                if ((this._Quality != value))
                {
                    this.SendPropertyChanging();
                    this._Quality = value;
                    this.SendPropertyChanged("Quality");
                }
            }
        }

        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="DataPointsSVTotalizer_Packages_FK", Storage="_Package", ThisKey="PackageID", OtherKey="PackageID", IsForeignKey=true)]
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
                        previousValue.DataPointsSVTotalizers.Remove(this);
                    }
                    this._Package.Entity = value;
                    if ((value != null))
                    {
                        value.DataPointsSVTotalizers.Add(this);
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
