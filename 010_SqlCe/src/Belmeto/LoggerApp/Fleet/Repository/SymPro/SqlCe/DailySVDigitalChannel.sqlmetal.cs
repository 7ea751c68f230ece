/*
 * Maps each row of the Product_DailySVDigital table to an entity for LINQ to SQL. A row is keyed
 * by the combination of package, timestamp and channel. Every property setter compares the new
 * value with the stored one. Only when they differ does it raise PropertyChanging, write the field
 * and then raise PropertyChanged, so a change tracker listening to these events sees only real
 * edits. The Package association keeps the PackageID field and the parent's DailySVDigitalChannels
 * collection consistent. Once a parent has been loaded or assigned, PackageID can no longer be
 * written directly.
 */
namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// The three columns marked IsPrimaryKey (PackageID, TimeStamp, Channel) together form the
	/// composite key, so two rows may share a package or a timestamp but not all three values.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="Product_DailySVDigital")]
	public class DailySVDigitalChannel : DataPoint, INotifyPropertyChanging, INotifyPropertyChanged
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
		
		private int _DataPointPeriodSec;
		
		private int _SampleRateMs;
		
		private bool _StatDataEnable;
		
		private bool _RawSampleEnable;
		
		private byte _Mode;
		
		private byte _ExportChannel;

		/// <summary>
		/// Holds the parent Package reference. Its HasLoadedOrAssignedValue flag decides whether
		/// the PackageID setter may still change the key.
		/// </summary>
		private EntityRef<Package> _Package;
		/// <summary>
		/// One shared instance with an empty property name is reused for every PropertyChanging
		/// event, so raising it allocates nothing, but listeners cannot tell from it which property
		/// is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		public DailySVDigitalChannel()
		{
			// A default EntityRef has no loaded or assigned entity, so HasLoadedOrAssignedValue
			// stays false until Package is set or loaded.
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
				// Assigning the value already stored raises no events and skips the foreign-key
				// check below.
				if ((this._PackageID != value))
				{
					// Once a parent entity is present, a changed key would disagree with it, so
					// the key must be changed by assigning Package instead.
					if (this._Package.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					// PropertyChanging fires before the field is written so a listener can still
					// read the old value; PropertyChanged fires after it.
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
				// The lifted != on nullable doubles treats null and null as equal and null versus
				// a number as different, so going from null to 2.5 raises events but null to null
				// does not.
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
				// Under double comparison NaN != NaN is true, so assigning NaN over a stored NaN
				// still raises both events.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", DbType="NVarChar(20) NOT NULL", CanBeNull=false)]
		public string Description
		{
			get
			{
				return this._Description;
			}
			set
			{
				// String != compares contents, so assigning a different string instance with the
				// same characters raises no events.
				if ((this._Description != value))
				{
					this.SendPropertyChanging();
					this._Description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SerialNum", DbType="NVarChar(20) NOT NULL", CanBeNull=false)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExportChannel", DbType="TinyInt NOT NULL")]
		public byte ExportChannel
		{
			get
			{
				return this._ExportChannel;
			}
			set
			{
				if ((this._ExportChannel != value))
				{
					this.SendPropertyChanging();
					this._ExportChannel = value;
					this.SendPropertyChanged("ExportChannel");
				}
			}
		}
		
		/// <summary>
		/// ThisKey and OtherKey both name PackageID, and IsForeignKey marks this entity as the
		/// child side of the Package relationship.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DailySVDigitalChannel_Pacakges_FK", Storage="_Package", ThisKey="PackageID", OtherKey="PackageID", IsForeignKey=true)]
		public Package Package
		{
			get
			{
				return this._Package.Entity;
			}
			set
			{
				Package previousValue = this._Package.Entity;
				// The second condition lets the first assignment through even when it equals the
				// current entity, for example setting null on a fresh instance, so the reference
				// becomes marked as assigned.
				if (((previousValue != value) 
							|| (this._Package.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The old parent is cleared and this row is taken out of its collection
						// before the new parent is attached, so the row is never listed under two
						// packages.
						this._Package.Entity = null;
						previousValue.DailySVDigitalChannels.Remove(this);
					}
					this._Package.Entity = value;
					if ((value != null))
					{
						value.DailySVDigitalChannels.Add(this);
						// The key is copied straight into the field, bypassing the PackageID
						// setter with its exception check and its own change events.
						this._PackageID = value.PackageID;
					}
					else
					{
						// Detaching from any parent resets the key to 0, the default for int.
						this._PackageID = default(int);
					}
					// Only "Package" is reported as changed, even though PackageID may have
					// changed with it.
					this.SendPropertyChanged("Package");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises nothing when no handler is attached. Being virtual, subclasses can override how
		/// every setter announces a pending change.
		/// </summary>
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
				// Unlike the changing event, a new args object carrying the property name is built
				// for each notification.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
#pragma warning restore 1591
