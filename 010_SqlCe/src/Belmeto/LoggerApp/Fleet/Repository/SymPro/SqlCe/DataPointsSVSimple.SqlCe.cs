/*
 * Maps each row of Product_DataPointsSVSimple to a channel data point for LINQ to SQL, keyed by
 * package, time stamp and channel together, and holding one average and a quality byte. Column
 * setters raise PropertyChanging, write the field and raise PropertyChanged only when the value
 * differs. The Package association keeps that package's DataPointsSVSimples collection and
 * PackageID in step. As a simple point, it reports DataPointClass.simple and answers every scaled
 * or tabular export request with an empty result rather than computing one.
 */
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Linq.Expressions;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="Product_DataPointsSVSimple")]
	public class DataPointsSVSimple : SVChannelDataPoint, INotifyPropertyChanging, INotifyPropertyChanged
	{
        #region constructor
        /// <summary>
        /// The reference starts neither loaded nor assigned, so PackageID can be set directly until
        /// a package is attached.
        /// </summary>
        public DataPointsSVSimple() : base()
        {
            this._Package = default(EntityRef<Package>);
        }
        #endregion

        #region private fields
        private int _PackageID;
		private System.DateTime _TimeStamp;
		private short _Channel;
		private double _Average;
		private byte _Quality;
		private EntityRef<Package> _Package;
        #endregion

        /// <summary>
        /// One instance is shared by every PropertyChanging notice and carries no property name.
        /// </summary>
        static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        #region public methods
        /// <summary>
        /// Simple data point provides no scaled statistical values.
        /// </summary>
        /// <param name="history">The sensor history for this data point.</param>
        /// <param name="logger">The logger to get the statistical info from.</param>
        /// <param name="exportMode">The export mode.</param>
        /// <returns>An empty value.</returns>
        public override ScaledStatisticalValues GetScaledValues(Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory history, Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger logger,
                                    ExportMode exportMode, bool applyFilters, ModbusDataType modbusDataType = ModbusDataType.NotApplicable,
                                    ScaleDivisor scaleDivisor = ScaleDivisor.NotApplicable, ScaleDataType scaleDataType = ScaleDataType.NotApplicable)
        {
            // A newly built ScaledStatisticalValues is returned on each call; none of the
            // arguments are read, so export mode, filters and the Modbus and scaling settings have
            // no effect.
            return new ScaledStatisticalValues();
        }

        /// <summary>
        /// Empty method used for simple data point. For tabular use DataPointsSVTabular.
        /// </summary>
        /// <returns>Returns string.Empty.</returns>
        public override string GetScaledTabular(Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory history, Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger logger,
                                                ExportMode exportMode, bool applyFilters)
        {
            return String.Empty;
        }

        /// <summary>
        /// Simple data point does not use derived class method.
        /// </summary>
        /// <returns>Returns string.Empty.</returns>
        public override string GetRawTabular(ExportMode exportMode, bool applyFilters)
        {
            // Neither argument is read.
            return String.Empty;
        }
        #endregion

        /// <summary>
		/// SVDataPointClass
		/// </summary>
		public override Belmeto.Logger.Repository.SymphoniePro.DataPoint.DataPointClass Class
		{
			// Callers that branch on Class see this point as simple, the kind whose export methods
			// return empty results.
			get { return DataPointClass.simple; }
		}

		/// <summary>
		/// PackageID, TimeStamp and Channel together form the key, so a package holds at most one
		/// row per channel per time stamp.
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
					// With a package attached, the key must follow it, so a direct change throws
					// and Package must be set instead.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Average", DbType="Float NOT NULL")]
		public double Average
		{
			get
			{
				return this._Average;
			}
			set
			{
				// For doubles, != is true when both values are NaN, so reassigning NaN raises both
				// events every time.
				if ((this._Average != value))
				{
					this.SendPropertyChanging();
					this._Average = value;
					this.SendPropertyChanged("Average");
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DataPointsSVSimple_Packages_FK", Storage="_Package", ThisKey="PackageID", OtherKey="PackageID", IsForeignKey=true)]
		public Package Package
		{
			get
			{
				return this._Package.Entity;
			}
			set
			{
				Package previousValue = this._Package.Entity;
				// For a new row, even assigning null runs the body: the key becomes 0 and the
				// reference counts as assigned, after which setting PackageID to another value
				// throws.
				if (((previousValue != value) 
							|| (this._Package.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before removal from the old package's
						// collection, so this row no longer refers to that package during the
						// removal.
						this._Package.Entity = null;
						previousValue.DataPointsSVSimples.Remove(this);
					}
					this._Package.Entity = value;
					if ((value != null))
					{
						value.DataPointsSVSimples.Add(this);
						// The key is written to the field directly, bypassing the throwing
						// PackageID setter and raising no PackageID event.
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
		
		/// <summary>
		/// Each call allocates args holding the property name, while the changing notice reuses the
		/// shared nameless instance.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
#pragma warning restore 1591
