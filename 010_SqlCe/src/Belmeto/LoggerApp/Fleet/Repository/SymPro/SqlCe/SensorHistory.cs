/*
 * Maps one row of a LINQ to SQL table of sensor settings with a composite key of TimeStamp and
 * Channel, so each row records one channel's configuration at one moment. Every mapped property
 * keeps its value in a private field named in the Storage setting, which LINQ to SQL reads and
 * writes directly when it loads rows, so loading raises no events. Every setter follows one
 * pattern: compare with the stored value and, only when it differs, raise PropertyChanging, store
 * the value, then raise PropertyChanged with the property's name. A DataContext that tracks this
 * object listens to those events to learn which rows need an update on SubmitChanges.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
	/// <summary>
	/// With no Name given, LINQ to SQL maps this class to a table named after the class,
	/// SensorHistory.
	/// </summary>
	[Table]
	public class SensorHistory : INotifyPropertyChanging, INotifyPropertyChanged
	{

		/// <summary>
		/// One shared, read-only-in-practice instance is reused for every PropertyChanging event of
		/// every object, so raising the event allocates nothing; its empty property name means
		/// listeners learn only that some property of this row is about to change, not which one.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);


		/// <summary>
		/// These backing fields are the Storage targets of the column mappings below, so a loaded
		/// row fills them without going through the setters.
		/// </summary>
		private DateTime _TimeStamp;

		private byte _Channel;

		private byte _ExportChannel;

		private short _DataType;

		private string _Description;

		private string _SerialNumber;

		/// <summary>
		/// Nullable to match the TinyInt column, which unlike most columns here has no NOT NULL.
		/// </summary>
		private byte? _SCMType;

		/// <summary>
		/// Decimal(5,2) holds five digits with two after the point, so the column can store
		/// magnitudes only up to 999.99.
		/// </summary>
		private decimal? _Height;

		private double _ScaleFactor;

		private double _Offset;

		private double? _BoomAngle;

		private string _Units;

		private byte _LoggerExportChannel;

		private byte _Voltage;

		private byte _MathType;

		private double _VaneMountingAngle;

		private double _ThermistorA;

		private double _ThermistorB;

		private double _ThermistorC;

		private double _DeadBandEastSide;

		private double _DeadBandWestSide;

		private bool _StatDataEnable;

		private bool _RawSampleEnable;

		private byte _AnalogMode;

		private byte _ExcitationMode;

		private byte _ExcitationValue;

		private bool _SignalType;

		private bool _EnabledInternalPullUp;

		private int _DeviceId;

		private byte _CommPort;

		private byte _SlaveAddress;

		private int _RegisterAddress;

		private int _CalculatedFunction;

		private int _CalculatedType;

		private int _CalculatedGHIChannel;

		private int _CalculatedDIFChannel;

		private int _NumeratorChannel;

		private int _DenominatorChannel;

		private int _InputChannel;

		/// <summary>
		/// LINQ to SQL builds loaded rows through this parameterless constructor. A new object
		/// starts with default field values, so Description and SerialNumber are null and must be
		/// set before an insert, because their columns are NOT NULL.
		/// </summary>
		public SensorHistory()
		{
		}

		/// <summary>
		/// First half of the composite primary key; together with Channel it identifies the row, so
		/// two rows for one channel need different timestamps.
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
				// DateTime equality compares ticks only, so a value that differs only in its Kind
				// counts as unchanged and raises no events.
				if ((this._TimeStamp != value))
				{
					// PropertyChanging must fire before the field is written, so a listening
					// change tracker can still see the old state when it notes that this object is
					// about to be modified.
					this.SendPropertyChanging();
					this._TimeStamp = value;
					// The name passed here must match the property name exactly, or listeners
					// bound to that property miss the update.
					this.SendPropertyChanged("TimeStamp");
				}
			}
		}
		
		/// <summary>
		/// Second half of the composite key; as a byte it allows channel numbers from 0 to 255.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DataType", DbType="SmallInt NOT NULL")]
		public short DataType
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
		/// NOT NULL together with CanBeNull=false marks null as not allowed; the column holds at
		/// most 20 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", DbType="NVarChar(20) NOT NULL", CanBeNull=false)]
		public string Description
		{
			get
			{
				return this._Description;
			}
			set
			{
				// The string != operator compares text, not references, so assigning an equal
				// string raises nothing; null and an empty string count as different.
				if ((this._Description != value))
				{
					this.SendPropertyChanging();
					this._Description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}
		
		/// <summary>
		/// Same rules as Description: required, at most 20 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SerialNumber", DbType="NVarChar(20) NOT NULL", CanBeNull=false)]
		public string SerialNumber
		{
			get
			{
				return this._SerialNumber;
			}
			set
			{
				if ((this._SerialNumber != value))
				{
					this.SendPropertyChanging();
					this._SerialNumber = value;
					this.SendPropertyChanged("SerialNumber");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SCMType", DbType="TinyInt")]
		public byte? SCMType
		{
			get
			{
				return this._SCMType;
			}
			set
			{
				// The lifted != on byte? treats null and 0 as different, so changing between them
				// raises both events, while null to null raises none.
				if ((this._SCMType != value))
				{
					this.SendPropertyChanging();
					this._SCMType = value;
					this.SendPropertyChanged("SCMType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Height", DbType="Decimal(5,2)")]
		public decimal? Height
		{
			get
			{
				return this._Height;
			}
			set
			{
				// Decimal comparison ignores scale, so replacing 1.5 with 1.50 counts as unchanged
				// and the stored scale stays as it was.
				if ((this._Height != value))
				{
					this.SendPropertyChanging();
					this._Height = value;
					this.SendPropertyChanged("Height");
				}
			}
		}
		
		/// <summary>
		/// Float maps to double; NOT NULL means no null here, unlike BoomAngle.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScaleFactor", DbType="Float NOT NULL")]
		public double ScaleFactor
		{
			get
			{
				return this._ScaleFactor;
			}
			set
			{
				// For double, NaN != NaN is true, so assigning NaN to a field that already holds
				// NaN raises both events on every assignment.
				if ((this._ScaleFactor != value))
				{
					this.SendPropertyChanging();
					this._ScaleFactor = value;
					this.SendPropertyChanged("ScaleFactor");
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
		
		/// <summary>
		/// Nullable float column; the lifted comparison below treats null and any number as a
		/// change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BoomAngle", DbType="Float")]
		public double? BoomAngle
		{
			get
			{
				return this._BoomAngle;
			}
			set
			{
				if ((this._BoomAngle != value))
				{
					this.SendPropertyChanging();
					this._BoomAngle = value;
					this.SendPropertyChanged("BoomAngle");
				}
			}
		}
		
		/// <summary>
		/// Unlike Description, this string column allows null, since no NOT NULL or CanBeNull=false
		/// is set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Units", DbType="NVarChar(20)")]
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
		/// Like the other TinyInt NOT NULL columns, stored as a byte, so only 0 to 255 fit.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoggerExportChannel", DbType="TinyInt NOT NULL")]
		public byte LoggerExportChannel
		{
			get
			{
				return this._LoggerExportChannel;
			}
			set
			{
				if ((this._LoggerExportChannel != value))
				{
					this.SendPropertyChanging();
					this._LoggerExportChannel = value;
					this.SendPropertyChanged("LoggerExportChannel");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeadBandEastSide", DbType="Float NOT NULL")]
		public double DeadBandEastSide
		{
			get
			{
				return this._DeadBandEastSide;
			}
			set
			{
				if ((this._DeadBandEastSide != value))
				{
					this.SendPropertyChanging();
					this._DeadBandEastSide = value;
					this.SendPropertyChanged("DeadBandEastSide");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeadBandWestSide", DbType="Float NOT NULL")]
		public double DeadBandWestSide
		{
			get
			{
				return this._DeadBandWestSide;
			}
			set
			{
				if ((this._DeadBandWestSide != value))
				{
					this.SendPropertyChanging();
					this._DeadBandWestSide = value;
					this.SendPropertyChanged("DeadBandWestSide");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL maps to a plain bool, so the column holds only true or false.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AnalogMode", DbType="TinyInt NOT NULL")]
		public byte AnalogMode
		{
			get
			{
				return this._AnalogMode;
			}
			set
			{
				if ((this._AnalogMode != value))
				{
					this.SendPropertyChanging();
					this._AnalogMode = value;
					this.SendPropertyChanged("AnalogMode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcitationMode", DbType="TinyInt NOT NULL")]
		public byte ExcitationMode
		{
			get
			{
				return this._ExcitationMode;
			}
			set
			{
				if ((this._ExcitationMode != value))
				{
					this.SendPropertyChanging();
					this._ExcitationMode = value;
					this.SendPropertyChanged("ExcitationMode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcitationValue", DbType="TinyInt NOT NULL")]
		public byte ExcitationValue
		{
			get
			{
				return this._ExcitationValue;
			}
			set
			{
				if ((this._ExcitationValue != value))
				{
					this.SendPropertyChanging();
					this._ExcitationValue = value;
					this.SendPropertyChanged("ExcitationValue");
				}
			}
		}
		
		/// <summary>
		/// A Bit column held as a bool, so this setting has exactly two states.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SignalType", DbType="Bit NOT NULL")]
		public bool SignalType
		{
			get
			{
				return this._SignalType;
			}
			set
			{
				if ((this._SignalType != value))
				{
					this.SendPropertyChanging();
					this._SignalType = value;
					this.SendPropertyChanged("SignalType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EnabledInternalPullUp", DbType="Bit NOT NULL")]
		public bool EnabledInternalPullUp
		{
			get
			{
				return this._EnabledInternalPullUp;
			}
			set
			{
				if ((this._EnabledInternalPullUp != value))
				{
					this.SendPropertyChanging();
					this._EnabledInternalPullUp = value;
					this.SendPropertyChanged("EnabledInternalPullUp");
				}
			}
		}
		
		/// <summary>
		/// Int NOT NULL maps to a 32-bit int, the same mapping used by the remaining Int columns
		/// below.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeviceId", DbType="Int NOT NULL")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CommPort", DbType="TinyInt NOT NULL")]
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
		
		/// <summary>
		/// Held as a byte, so only values 0 to 255 can be stored.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SlaveAddress", DbType="TinyInt NOT NULL")]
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
		
		/// <summary>
		/// Int column, so it holds a wider range than the byte-sized CommPort and SlaveAddress.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RegisterAddress", DbType="Int NOT NULL")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CalculatedFunction", DbType="Int NOT NULL")]
		public int CalculatedFunction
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CalculatedType", DbType="Int NOT NULL")]
		public int CalculatedType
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CalculatedGHIChannel", DbType="Int NOT NULL")]
		public int CalculatedGHIChannel
		{
			get
			{
				return this._CalculatedGHIChannel;
			}
			set
			{
				if ((this._CalculatedGHIChannel != value))
				{
					this.SendPropertyChanging();
					this._CalculatedGHIChannel = value;
					this.SendPropertyChanged("CalculatedGHIChannel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CalculatedDIFChannel", DbType="Int NOT NULL")]
		public int CalculatedDIFChannel
		{
			get
			{
				return this._CalculatedDIFChannel;
			}
			set
			{
				if ((this._CalculatedDIFChannel != value))
				{
					this.SendPropertyChanging();
					this._CalculatedDIFChannel = value;
					this.SendPropertyChanged("CalculatedDIFChannel");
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
		
		/// <summary>
		/// Last mapped column; every setter above it follows the same compare, announce, store,
		/// announce order.
		/// </summary>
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
		
		/// <summary>
		/// Raised before any mapped property changes, always with the shared empty-name arguments.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;

		/// <summary>
		/// Raised after a mapped property changes, carrying that property's name.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Virtual, so a subclass can change how the change is announced. The null check skips
		/// raising the event when no handler is attached.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// Passes the shared static arguments rather than the property name, so handlers
				// cannot tell which property is about to change.
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		/// <summary>
		/// Called by each setter with that property's name after the new value is stored.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// A new PropertyChangedEventArgs is built on every call, unlike the shared
				// arguments used for PropertyChanging.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
