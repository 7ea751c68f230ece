/*
 * LINQ to SQL entity for one row of the Product_SeriesDefinition table, describing one data series
 * of a report by channel, sensor type, data type and units. Every setter acts only when the value
 * differs, raising PropertyChanging before it stores the value and PropertyChanged after, so a
 * change-tracking context can record the original state. The Report association keeps both ends
 * consistent: assigning it moves this object between reports' SeriesDefinitions collections and
 * copies the report's key into ReportID.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;
using System;
namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
	[Table(Name="Product_SeriesDefinition")]
	public class SeriesDefinition : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private int _DataSeriesID;
		private int _ReportID;
		private byte _Channel;
		private byte _SensorType;
		private byte _DataType;
		private string _Units;
		private EntityRef<Report> _Report;

		public SeriesDefinition()
		{
			this._Report = default(EntityRef<Report>);
		}

		/// <summary>
		/// The database generates this key; AutoSync.OnInsert reads the generated value back into
		/// the field after an insert.
		/// </summary>
		[Column(Storage="_DataSeriesID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int DataSeriesID
		{
			get
			{
				return this._DataSeriesID;
			}
			set
			{
				if ((this._DataSeriesID != value))
				{
					this.SendPropertyChanging();
					this._DataSeriesID = value;
					this.SendPropertyChanged("DataSeriesID");
				}
			}
		}

		[Column(Storage="_ReportID", DbType="Int NOT NULL")]
		public int ReportID
		{
			get
			{
				return this._ReportID;
			}
			set
			{
				if ((this._ReportID != value))
				{
					// Once the Report reference is loaded or assigned, the key may change only
					// through Report, so the key and the referenced entity cannot disagree.
					if (this._Report.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ReportID = value;
					this.SendPropertyChanged("ReportID");
				}
			}
		}

		[Column(Storage="_Channel", DbType="TinyInt NOT NULL")]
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

		[Column(Storage="_SensorType", DbType="TinyInt NOT NULL")]
		public byte SensorType
		{
			get
			{
				return this._SensorType;
			}
			set
			{
				if ((this._SensorType != value))
				{
					this.SendPropertyChanging();
					this._SensorType = value;
					this.SendPropertyChanged("SensorType");
				}
			}
		}

		[Column(Storage="_DataType", DbType="TinyInt NOT NULL")]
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

		[Column(Storage="_Units", DbType="NVarChar(20)")]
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

		[Association(Name="DataSeries_Reports_FK", Storage="_Report", ThisKey="ReportID", OtherKey="ReportID", IsForeignKey=true)]
		public Report Report
		{
			get
			{
				return this._Report.Entity;
			}
			set
			{
				Report previousValue = this._Report.Entity;
				// The second test lets even a first assignment of null proceed, which marks the
				// reference as assigned.
				if (((previousValue != value) 
							|| (this._Report.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Report.Entity = null;
						previousValue.SeriesDefinitions.Remove(this);
					}
					this._Report.Entity = value;
					if ((value != null))
					{
						value.SeriesDefinitions.Add(this);
						// Writes the backing field directly, because the ReportID setter would now
						// throw since the reference has an assigned value.
						this._ReportID = value.ReportID;
					}
					else
					{
						// Detaching from any report resets the key to 0.
						this._ReportID = default(int);
					}
					this.SendPropertyChanged("Report");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// One static args instance is reused for every property instead of allocating per
				// call.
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
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	}
}
