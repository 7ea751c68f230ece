/*
 * Maps two kinds of logger data rows to database tables through LINQ to SQL and, for generic
 * channel rows, turns stored statistics into exported values. Both entity classes share one
 * pattern: each column setter skips equal values, raises PropertyChanging before storing and
 * PropertyChanged after, so a DataContext can track edits. Each class's Package association keeps
 * PackageID and the parent's child collection in step. DataPointsSVGeneric also plugs into a
 * channel data point base class. Its GetScaledValues converts Average, SD, Minimum and Maximum
 * according to the export mode. Its tabular methods render those values, or a blank of the same
 * width, as comma-led text in the order GetDPTabularHeader uses.
 */
namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Data;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.ComponentModel;
    using System;

    /// <summary>
    /// Row of board diagnostic readings for one package at one time stamp; with no Name given, the
    /// table name comes from the class name. PackageID and TimeStamp together form the primary key,
    /// so there is at most one row per package per instant.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute()]
    public class DataPointsSVDiagnostic : INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        /// <summary>
        /// One shared argument object with an empty name is passed on every PropertyChanging event,
        /// so raising it allocates nothing; only PropertyChanged carries the property name.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        private int _PackageID;
        
        private System.DateTime _TimeStamp;
        
        private double _Batt12VAvg;
        
        private double _Batt12VMax;
        
        private double _Batt12VMin;
        
        private double _Batt2VAvg;
        
        private double _Batt2VMax;
        
        private double _Batt2VMin;
        
        private double _BoardTemp;
        
        private double _SensorCurr12VAvg;
        
        private double _SensorCurr12VMax;
        
        private double _SensorCurr12VMin;
        
        private double _SensorCurr5VAvg;
        
        private double _SensorCurr5VMax;
        
        private double _SensorCurr5VMin;
        
        private byte _Quality;
        
        /// <summary>
        /// Reference to the parent Package; it and _PackageID must agree, which the Package setter
        /// maintains and the PackageID setter guards.
        /// </summary>
        private EntityRef<Package> _Package;

        public DataPointsSVDiagnostic()
        {
            // A default EntityRef has no loaded or assigned value, so PackageID may be set freely
            // until Package is assigned or loaded.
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
                // Setting the same value does nothing and raises no events.
                if ((this._PackageID != value))
                {
                    // Once the Package reference is loaded or assigned, the key can no longer be
                    // changed directly; assign Package instead, which updates the key itself.
                    if (this._Package.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }

                    // Changing fires before the field changes so a tracking DataContext can
                    // snapshot the old value; every setter in this file keeps this order.
                    this.SendPropertyChanging();
                    this._PackageID = value;
                    this.SendPropertyChanged("PackageID");
                }
            }
        }

        /// <summary>
        /// Second key part; unlike PackageID its setter has no guard against an attached Package.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeStamp", DbType="DateTime NOT NULL", IsPrimaryKey=true)]
        public System.DateTime TimeStamp
        {
            get
            {
                return this._TimeStamp;
            }

            set
            {
                // DateTime comparison uses ticks only, so a value that differs just in Kind counts
                // as equal and is not stored.
                if ((this._TimeStamp != value))
                {
                    this.SendPropertyChanging();
                    this._TimeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// Float columns map to double. Because NaN never equals itself, assigning NaN over NaN
        /// still raises both events each time; the same holds for every double property here.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Batt12VAvg", DbType="Float NOT NULL")]
        public double Batt12VAvg
        {
            get
            {
                return this._Batt12VAvg;
            }

            set
            {
                if ((this._Batt12VAvg != value))
                {
                    this.SendPropertyChanging();
                    this._Batt12VAvg = value;
                    this.SendPropertyChanged("Batt12VAvg");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Batt12VMax", DbType="Float NOT NULL")]
        public double Batt12VMax
        {
            get
            {
                return this._Batt12VMax;
            }

            set
            {
                if ((this._Batt12VMax != value))
                {
                    this.SendPropertyChanging();
                    this._Batt12VMax = value;
                    this.SendPropertyChanged("Batt12VMax");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Batt12VMin", DbType="Float NOT NULL")]
        public double Batt12VMin
        {
            get
            {
                return this._Batt12VMin;
            }

            set
            {
                if ((this._Batt12VMin != value))
                {
                    this.SendPropertyChanging();
                    this._Batt12VMin = value;
                    this.SendPropertyChanged("Batt12VMin");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Batt2VAvg", DbType="Float NOT NULL")]
        public double Batt2VAvg
        {
            get
            {
                return this._Batt2VAvg;
            }

            set
            {
                if ((this._Batt2VAvg != value))
                {
                    this.SendPropertyChanging();
                    this._Batt2VAvg = value;
                    this.SendPropertyChanged("Batt2VAvg");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Batt2VMax", DbType="Float NOT NULL")]
        public double Batt2VMax
        {
            get
            {
                return this._Batt2VMax;
            }

            set
            {
                if ((this._Batt2VMax != value))
                {
                    this.SendPropertyChanging();
                    this._Batt2VMax = value;
                    this.SendPropertyChanged("Batt2VMax");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Batt2VMin", DbType="Float NOT NULL")]
        public double Batt2VMin
        {
            get
            {
                return this._Batt2VMin;
            }

            set
            {
                if ((this._Batt2VMin != value))
                {
                    this.SendPropertyChanging();
                    this._Batt2VMin = value;
                    this.SendPropertyChanged("Batt2VMin");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BoardTemp", DbType="Float NOT NULL")]
        public double BoardTemp
        {
            get
            {
                return this._BoardTemp;
            }

            set
            {
                if ((this._BoardTemp != value))
                {
                    this.SendPropertyChanging();
                    this._BoardTemp = value;
                    this.SendPropertyChanged("BoardTemp");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SensorCurr12VAvg", DbType="Float NOT NULL")]
        public double SensorCurr12VAvg
        {
            get
            {
                return this._SensorCurr12VAvg;
            }

            set
            {
                if ((this._SensorCurr12VAvg != value))
                {
                    this.SendPropertyChanging();
                    this._SensorCurr12VAvg = value;
                    this.SendPropertyChanged("SensorCurr12VAvg");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SensorCurr12VMax", DbType="Float NOT NULL")]
        public double SensorCurr12VMax
        {
            get
            {
                return this._SensorCurr12VMax;
            }

            set
            {
                if ((this._SensorCurr12VMax != value))
                {
                    this.SendPropertyChanging();
                    this._SensorCurr12VMax = value;
                    this.SendPropertyChanged("SensorCurr12VMax");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SensorCurr12VMin", DbType="Float NOT NULL")]
        public double SensorCurr12VMin
        {
            get
            {
                return this._SensorCurr12VMin;
            }

            set
            {
                if ((this._SensorCurr12VMin != value))
                {
                    this.SendPropertyChanging();
                    this._SensorCurr12VMin = value;
                    this.SendPropertyChanged("SensorCurr12VMin");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SensorCurr5VAvg", DbType="Float NOT NULL")]
        public double SensorCurr5VAvg
        {
            get
            {
                return this._SensorCurr5VAvg;
            }

            set
            {
                if ((this._SensorCurr5VAvg != value))
                {
                    this.SendPropertyChanging();
                    this._SensorCurr5VAvg = value;
                    this.SendPropertyChanged("SensorCurr5VAvg");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SensorCurr5VMax", DbType="Float NOT NULL")]
        public double SensorCurr5VMax
        {
            get
            {
                return this._SensorCurr5VMax;
            }

            set
            {
                if ((this._SensorCurr5VMax != value))
                {
                    this.SendPropertyChanging();
                    this._SensorCurr5VMax = value;
                    this.SendPropertyChanged("SensorCurr5VMax");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SensorCurr5VMin", DbType="Float NOT NULL")]
        public double SensorCurr5VMin
        {
            get
            {
                return this._SensorCurr5VMin;
            }

            set
            {
                if ((this._SensorCurr5VMin != value))
                {
                    this.SendPropertyChanging();
                    this._SensorCurr5VMin = value;
                    this.SendPropertyChanged("SensorCurr5VMin");
                }
            }
        }

        /// <summary>
        /// TinyInt maps to byte, so the stored value ranges from 0 to 255.
        /// </summary>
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

        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="DataPointsSVDiagnostic_Packages_FK", Storage="_Package", ThisKey="PackageID", OtherKey="PackageID", IsForeignKey=true)]
        public Package Package
        {
            get
            {
                return this._Package.Entity;
            }

            set
            {
                Package previousValue = this._Package.Entity;
                // Proceeds when the parent actually changes, or when the reference has never been
                // loaded or assigned, so even a first assignment of null marks the reference as
                // assigned.
                if (((previousValue != value) 
                            || (this._Package.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        // The reference is cleared before the row leaves the old parent's
                        // collection, so anything reacting to that removal already sees this row
                        // detached.
                        this._Package.Entity = null;
                        previousValue.DataPointsSVDiagnostics.Remove(this);
                    }
                    this._Package.Entity = value;
                    if ((value != null))
                    {
                        value.DataPointsSVDiagnostics.Add(this);
                        // The key is written to the field, not through PackageID, because the
                        // reference now counts as assigned and the PackageID setter would throw;
                        // for a parent with PackageID 42 the row's key becomes 42.
                        this._PackageID = value.PackageID;
                    }
                    else
                    {
                        // Detaching resets the key to 0 rather than leaving the old parent's id
                        // behind.
                        this._PackageID = default(int);
                    }
                    // Only Package is reported as changed; no separate PackageID notification is
                    // raised even though the key field changed.
                    this.SendPropertyChanged("Package");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;
        
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every setter in the class funnels through this pair; both are virtual, so a subclass can
        /// change how notifications are raised.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// Generic channel statistics row: one Average, SD, Minimum and Maximum per package, time stamp
    /// and channel, which together form a three-part primary key. Besides the mapping, it overrides
    /// the export members of its data point base class.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="Product_DataPointsSVGeneric")]
    public class DataPointsSVGeneric : Logger.Repository.SymphoniePro.SVChannelDataPoint, INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        /// <summary>
        /// Same shared, name-less changing argument as in the diagnostic class.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        private int _PackageID;
        
        private System.DateTime _TimeStamp;
        
        private short _Channel;
        
        private double _Average;
        
        private double _SD;
        
        private double _Minimum;
        
        private double _Maximum;
        
        private byte _Quality;
        
        private EntityRef<Package> _Package;

        public DataPointsSVGeneric()
        {
            this._Package = default(EntityRef<Package>);
        }

        /// <summary>
        /// Builds the four column headers for one channel, each with a leading comma, in the same
        /// order as the values written by GetScaledTabular and GetRawTabular. exportMode is not
        /// used here.
        /// </summary>
        public static string GetDPTabularHeader(Logger.Repository.SymphoniePro.Types.SensorHistory sh, SymProCommon.Enums.ExportMode exportMode)
        {
            // Each header comes from the shared DataPoint helper, given the sensor history, the
            // literal "Sample", the statistic name and the sensor's units string.
            return "," + Logger.Repository.SymphoniePro.DataPoint.ConstructExportColumnHeader(sh, "Sample", "Avg", sh.UnitsString) + 
                "," + Logger.Repository.SymphoniePro.DataPoint.ConstructExportColumnHeader(sh, "Sample", "SD", sh.UnitsString) + 
                "," + Logger.Repository.SymphoniePro.DataPoint.ConstructExportColumnHeader(sh, "Sample", "Min", sh.UnitsString) + 
                "," + Logger.Repository.SymphoniePro.DataPoint.ConstructExportColumnHeader(sh, "Sample", "Max", sh.UnitsString);
        }

        /// <summary>
        /// Four commas yield four empty fields, the same column count as the four comma-led values,
        /// so a filtered row keeps later columns aligned.
        /// </summary>
        public static string GetDPTabularBlank(SymProCommon.Enums.ExportMode exportMode)
        {
            return ",,,,";
        }

        /// <summary>
        /// Builds a new result from the stored statistics; the entity's own fields are never
        /// modified.
        /// </summary>
        public override Logger.Repository.SymphoniePro.DataPoint.ScaledStatisticalValues GetScaledValues(Logger.Repository.SymphoniePro.Types.SensorHistory history, Logger.Repository.SymphoniePro.Types.DailySVLogger logger, SymProCommon.Enums.ExportMode exportMode, bool applyFilters, SymProCommon.ModbusDataType modbusDataType = SymProCommon.ModbusDataType.NotApplicable, SymProCommon.ScaleDivisor scaleDivisor = SymProCommon.ScaleDivisor.NotApplicable, SymProCommon.ScaleDataType scaleDataType = SymProCommon.ScaleDataType.NotApplicable)
        {
            var result = new Logger.Repository.SymphoniePro.DataPoint.ScaledStatisticalValues();

            result.Average = Average;
            result.Sd = SD;
            result.Minimum = Minimum;
            result.Maximum = Maximum;

            // Channels below 20 always use SCM type 0 whatever the history says: channel 5 with
            // SCMType 3 uses 0, while channel 25 with SCMType 3 keeps 3, and a null SCMType stays
            // null on channel 20 or above.
            byte? sCMType = history.SCMType;
            if (history.Channel < 20)
                sCMType = (byte)0;

            switch (exportMode)
            {
                // RAW converts each stored value to volts with the logger's ADC reference voltage
                // and maximum value, and scales no further.
                case SymProCommon.Enums.ExportMode.RAW:
                    result.Average = SymProCommon.RawScaling.RawToVolts(result.Average, logger.ADCRefVoltage, logger.ADCMaxValue);
                    result.Sd = SymProCommon.RawScaling.RawToVolts(result.Sd, logger.ADCRefVoltage, logger.ADCMaxValue);
                    result.Minimum = SymProCommon.RawScaling.RawToVolts(result.Minimum, logger.ADCRefVoltage, logger.ADCMaxValue);
                    result.Maximum = SymProCommon.RawScaling.RawToVolts(result.Maximum, logger.ADCRefVoltage, logger.ADCMaxValue);

                    break;

                // Scaled adds SCM scaling after the volt conversion; SD is scaled with the extra
                // true argument, so it takes a different path from the three level values.
                case SymProCommon.Enums.ExportMode.Scaled:
                    result.Average = SymProCommon.RawScaling.SCMScale(SymProCommon.RawScaling.RawToVolts(result.Average, logger.ADCRefVoltage, logger.ADCMaxValue), sCMType);
                    result.Sd = SymProCommon.RawScaling.SCMScale(SymProCommon.RawScaling.RawToVolts(result.Sd, logger.ADCRefVoltage, logger.ADCMaxValue), sCMType, true);
                    result.Minimum = SymProCommon.RawScaling.SCMScale(SymProCommon.RawScaling.RawToVolts(result.Minimum, logger.ADCRefVoltage, logger.ADCMaxValue), sCMType);
                    result.Maximum = SymProCommon.RawScaling.SCMScale(SymProCommon.RawScaling.RawToVolts(result.Maximum, logger.ADCRefVoltage, logger.ADCMaxValue), sCMType);

                    break;

                // Universal leaves the stored values unconverted, though they still pass through
                // the final correction below.
                case SymProCommon.Enums.ExportMode.Universal:
                    break;

                // Every other mode runs the full chain: volts, SCM scaling, then the transfer
                // function with the history's scale factor and offset. SD gets offset 0, so only
                // the scale factor acts on the spread.
                default:
                    result.Average = SymProCommon.RawScaling.TransferFunction(SymProCommon.RawScaling.SCMScale(SymProCommon.RawScaling.RawToVolts(result.Average, logger.ADCRefVoltage, logger.ADCMaxValue), sCMType), history.ScaleFactor, history.Offset);
                    result.Sd = SymProCommon.RawScaling.TransferFunction(SymProCommon.RawScaling.SCMScale(SymProCommon.RawScaling.RawToVolts(result.Sd, logger.ADCRefVoltage, logger.ADCMaxValue), sCMType, true), history.ScaleFactor, 0);
                    result.Minimum = SymProCommon.RawScaling.TransferFunction(SymProCommon.RawScaling.SCMScale(SymProCommon.RawScaling.RawToVolts(result.Minimum, logger.ADCRefVoltage, logger.ADCMaxValue), sCMType), history.ScaleFactor, history.Offset);
                    result.Maximum = SymProCommon.RawScaling.TransferFunction(SymProCommon.RawScaling.SCMScale(SymProCommon.RawScaling.RawToVolts(result.Maximum, logger.ADCRefVoltage, logger.ADCMaxValue), sCMType), history.ScaleFactor, history.Offset);

                    break;
            }

            // Runs for every mode, Universal included, and can adjust Sd, Minimum and Maximum in
            // place through ref arguments; Average is the only value it cannot change.
            SymProCommon.RawScaling.FixSdAndScaleNegativeError(ref result.Sd, ref result.Minimum, ref result.Maximum);
            
            return result;
        }
        
        /// <summary>
        /// Returns four comma-led values in full precision with no digit grouping; the decimal
        /// separator follows the current culture. Scaling is computed before
        /// the filter check even when the result is thrown away.
        /// </summary>
        public override string GetScaledTabular(Logger.Repository.SymphoniePro.Types.SensorHistory history, Logger.Repository.SymphoniePro.Types.DailySVLogger logger, SymProCommon.Enums.ExportMode exportMode, bool applyFilters)
        {
            // Called with the optional Modbus and scale arguments left at NotApplicable.
            var values = GetScaledValues(history, logger, exportMode, applyFilters);

            // Values are written unless the row is Filtered and filters are requested, so with
            // applyFilters false even a filtered row is written in full. With a point as decimal
            // separator, Average 1.5, SD 0.2, Minimum 1 and Maximum 2 give ",1.5,0.2,1,2".
            if (!(Filtered && applyFilters))
                return "," + values.Average.ToString() +
                    "," + values.Sd.ToString() +
                    "," + values.Minimum.ToString() +
                    "," + values.Maximum.ToString();

            return GetDPTabularBlank(exportMode);
        }

        /// <summary>
        /// Writes the stored values as held, with no ADC, SCM or transfer scaling; exportMode only
        /// reaches the blank builder.
        /// </summary>
        public override string GetRawTabular(SymProCommon.Enums.ExportMode exportMode, bool applyFilters)
        {
            // Same filter rule as GetScaledTabular: only Filtered together with applyFilters
            // yields the blank.
            if (!(Filtered && applyFilters))
                return "," + Average.ToString() +
                    "," + SD.ToString() +
                    "," + Minimum.ToString() +
                    "," + Maximum.ToString();

            return GetDPTabularBlank(exportMode);
        }

        /// <summary>
        /// Tags this row as an SV generic data point for code that branches on the data point
        /// class.
        /// </summary>
        public override Logger.Repository.SymphoniePro.DataPoint.DataPointClass Class
        {
            get
            {
                return Logger.Repository.SymphoniePro.DataPoint.DataPointClass.SVGeneric;
            }
        }
        
        /// <summary>
        /// Same guarded key setter as the diagnostic row: it throws once Package is loaded or
        /// assigned.
        /// </summary>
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

        /// <summary>
        /// Third key part, so one package and time stamp can hold one row per channel; SmallInt
        /// maps to short. GetScaledValues reads the channel from the sensor history, not from this
        /// field.
        /// </summary>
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Average", DbType="Float NOT NULL")]
        public double Average
        {
            get
            {
                return this._Average;
            }

            set
            {
                if ((this._Average != value))
                {
                    this.SendPropertyChanging();
                    this._Average = value;
                    this.SendPropertyChanged("Average");
                }
            }
        }

        /// <summary>
        /// Stored unconverted like the other statistics; GetScaledValues treats it differently from
        /// the level values when scaling.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SD", DbType="Float NOT NULL")]
        public double SD
        {
            get
            {
                return this._SD;
            }

            set
            {
                if ((this._SD != value))
                {
                    this.SendPropertyChanging();
                    this._SD = value;
                    this.SendPropertyChanged("SD");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Minimum", DbType="Float NOT NULL")]
        public double Minimum
        {
            get
            {
                return this._Minimum;
            }

            set
            {
                if ((this._Minimum != value))
                {
                    this.SendPropertyChanging();
                    this._Minimum = value;
                    this.SendPropertyChanged("Minimum");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Maximum", DbType="Float NOT NULL")]
        public double Maximum
        {
            get
            {
                return this._Maximum;
            }

            set
            {
                if ((this._Maximum != value))
                {
                    this.SendPropertyChanging();
                    this._Maximum = value;
                    this.SendPropertyChanged("Maximum");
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
        
        /// <summary>
        /// Mirrors the diagnostic association, but keeps the parent's DataPointsSVGenerics
        /// collection in step.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="DataPointsSVGeneric_Packages_FK", Storage="_Package", ThisKey="PackageID", OtherKey="PackageID", IsForeignKey=true)]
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
                        previousValue.DataPointsSVGenerics.Remove(this);
                    }
                    this._Package.Entity = value;
                    if ((value != null))
                    {
                        value.DataPointsSVGenerics.Add(this);
                        // Written to the field directly because the PackageID setter would throw
                        // now that the reference is assigned.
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
                // Sends the shared empty argument, so listeners cannot tell from it which property
                // is about to change.
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
#pragma warning restore 1591
