namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
	using System;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;




	[global::System.Data.Linq.Mapping.TableAttribute(Name="Product_DailyCalculatedChannel")]
	public class DailyCalculatedChannel : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _PackageID;
		
		private System.DateTime _TimeStamp;
		
		private byte _Channel;
		
		private string _Description;
		
		private string _Units;
		
		private byte _CalculatedFunction;
		
		private byte _CalculatedType;
		
		private int _GHIChannel;
		
		private int _DIFChannel;
		
		private int _NumeratorChannel;
		
		private int _DenominatorChannel;
		
		private int _InputChannel;
		
		private int _DataPointPeriodSec;
		
		private int _SampleRateMs;
		
		private bool _StatDataEnable;
		
		private bool _RawSampleEnable;
		
		private EntityRef<Package> _Package;

		public DailyCalculatedChannel()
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", DbType="NVarChar(20) NOT NULL", CanBeNull=false)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Units", DbType="NVarChar(10) NOT NULL", CanBeNull=false)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CalculatedFunction", DbType="TinyInt NOT NULL")]
		public byte CalculatedFunction
		{
			get
			{
				return this._CalculatedFunction;
			}
			set
			{
				if ((this._CalculatedFunction != value))
				{
					this.SendPropertyChanging();
					this._CalculatedFunction = value;
					this.SendPropertyChanged("CalculatedFunction");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CalculatedType", DbType="TinyInt NOT NULL")]
		public byte CalculatedType
		{
			get
			{
				return this._CalculatedType;
			}
			set
			{
				if ((this._CalculatedType != value))
				{
					this.SendPropertyChanging();
					this._CalculatedType = value;
					this.SendPropertyChanged("CalculatedType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GHIChannel", DbType="Int NOT NULL")]
		public int GHIChannel
		{
			get
			{
				return this._GHIChannel;
			}
			set
			{
				if ((this._GHIChannel != value))
				{
					this.SendPropertyChanging();
					this._GHIChannel = value;
					this.SendPropertyChanged("GHIChannel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DIFChannel", DbType="Int NOT NULL")]
		public int DIFChannel
		{
			get
			{
				return this._DIFChannel;
			}
			set
			{
				if ((this._DIFChannel != value))
				{
					this.SendPropertyChanging();
					this._DIFChannel = value;
					this.SendPropertyChanged("DIFChannel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NumeratorChannel", DbType="Int NOT NULL")]
		public int NumeratorChannel
		{
			get
			{
				return this._NumeratorChannel;
			}
			set
			{
				if ((this._NumeratorChannel != value))
				{
					this.SendPropertyChanging();
					this._NumeratorChannel = value;
					this.SendPropertyChanged("NumeratorChannel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DenominatorChannel", DbType="Int NOT NULL")]
		public int DenominatorChannel
		{
			get
			{
				return this._DenominatorChannel;
			}
			set
			{
				if ((this._DenominatorChannel != value))
				{
					this.SendPropertyChanging();
					this._DenominatorChannel = value;
					this.SendPropertyChanged("DenominatorChannel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InputChannel", DbType="Int NOT NULL")]
		public int InputChannel
		{
			get
			{
				return this._InputChannel;
			}
			set
			{
				if ((this._InputChannel != value))
				{
					this.SendPropertyChanging();
					this._InputChannel = value;
					this.SendPropertyChanged("InputChannel");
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DailyCalculated_Packages_FK", Storage="_Package", ThisKey="PackageID", OtherKey="PackageID", IsForeignKey=true)]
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
						previousValue.DailyCalculatedChannels.Remove(this);
					}
					this._Package.Entity = value;
					if ((value != null))
					{
						value.DailyCalculatedChannels.Add(this);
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
#pragma warning restore 1591
