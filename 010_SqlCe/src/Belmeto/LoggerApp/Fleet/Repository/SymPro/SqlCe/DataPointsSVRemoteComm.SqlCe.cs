/*
 * Maps one row of the Product_DataPointsSVRemoteComm table to an object for LINQ to SQL, keyed by
 * package and time stamp together. The columns hold transfer sizes, modem and network settings,
 * on/off flags and a quality byte. Each column setter does nothing when the new value equals the
 * stored one; otherwise it raises PropertyChanging, writes the field, then raises PropertyChanged
 * with the property name. The Package association keeps this row, the owning package's
 * DataPointsSVRemoteComms collection and the PackageID key in step. Once a package is attached,
 * the key can only change through that association.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
	/// <summary>
	/// Both notification interfaces are implemented so that a DataContext tracking this entity is
	/// told before and after each column value changes.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="Product_DataPointsSVRemoteComm")]
	public class DataPointsSVRemoteComm : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Backing field for the first half of the composite key; the Package setter writes it
		/// directly, bypassing the PackageID setter and its guard.
		/// </summary>
		private int _PackageID;
		/// <summary>
		/// Second half of the composite key, so one package can hold several rows only if their
		/// time stamps differ.
		/// </summary>
		private System.DateTime _TimeStamp;
		private int _DurationInSec;
		private int _DataTxInBytes;
		private int _DataRxInBytes;
		/// <summary>
		/// Byte fields map to TinyInt columns (0 to 255) and short fields to SmallInt, so any value
		/// of the C# type already fits its column.
		/// </summary>
		private byte _Reason;
		private int _IPackSN;
		private short _IPackModel;
		private byte _SignalStrength;
		private byte _FramingErrRate;
		private byte _Band;
		/// <summary>
		/// IP, DNS1, DNS2, Gateway, Subnet and the two host fields are each held as a plain 32-bit
		/// int in an Int column; no conversion happens here.
		/// </summary>
		private int _IP;
		private int _DNS1;
		private int _DNS2;
		/// <summary>
		/// String fields start as null until assigned, although their columns are mapped NOT NULL
		/// with CanBeNull=false.
		/// </summary>
		private string _Carrier;
		private byte _Network;
		private string _PhoneNum;
		private string _ModemIdent;
		private int _Gateway;
		private int _Subnet;
		private int _FirstHostIP;
		private int _SecondHostIP;
		private byte _NumConnections;
		private short _ErrorCode;
		/// <summary>
		/// Bool fields map to Bit columns.
		/// </summary>
		private bool _FullDuplex;
		private bool _Crossover;
		private bool _LinkPresent;
		private bool _CSD;
		private bool _SMTP;
		private bool _FTP;
		private bool _RCP;
		private bool _Roaming;
		private string _SoftwareNotes;
		private byte _Quality;
		/// <summary>
		/// Reference to the owning package; its HasLoadedOrAssignedValue flag decides whether
		/// PackageID may still be set directly.
		/// </summary>
		private EntityRef<Package> _Package;
		/// <summary>
		/// Starts with a reference that is neither loaded nor assigned, so a new row may set
		/// PackageID directly until Package is given a value.
		/// </summary>
		public DataPointsSVRemoteComm()
		{
			this._Package = default(EntityRef<Package>);
		}

		/// <summary>
		/// One args object is reused for every PropertyChanging notice; it names no property, so
		/// handlers learn only that this entity is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		/// <summary>
		/// PackageID is both part of the primary key and the foreign key behind Package.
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
				// An equal assignment returns early, so no events fire and the package guard is
				// not checked.
				if ((this._PackageID != value))
				{
					// Once a package is loaded or assigned, the key must follow it, so a different
					// number throws here and callers must set Package instead.
					if (this._Package.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					// Changing is raised before the write so that a listener still sees the old
					// value in place.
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
				// DateTime equality compares ticks only, so two stamps that differ only in Kind
				// count as equal and raise nothing.
				if ((this._TimeStamp != value))
				{
					this.SendPropertyChanging();
					this._TimeStamp = value;
					this.SendPropertyChanged("TimeStamp");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DurationInSec", DbType="Int NOT NULL")]
		public int DurationInSec
		{
			get
			{
				return this._DurationInSec;
			}
			set
			{
				if ((this._DurationInSec != value))
				{
					this.SendPropertyChanging();
					this._DurationInSec = value;
					this.SendPropertyChanged("DurationInSec");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DataTxInBytes", DbType="Int NOT NULL")]
		public int DataTxInBytes
		{
			get
			{
				return this._DataTxInBytes;
			}
			set
			{
				if ((this._DataTxInBytes != value))
				{
					this.SendPropertyChanging();
					this._DataTxInBytes = value;
					this.SendPropertyChanged("DataTxInBytes");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DataRxInBytes", DbType="Int NOT NULL")]
		public int DataRxInBytes
		{
			get
			{
				return this._DataRxInBytes;
			}
			set
			{
				if ((this._DataRxInBytes != value))
				{
					this.SendPropertyChanging();
					this._DataRxInBytes = value;
					this.SendPropertyChanged("DataRxInBytes");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Reason", DbType="TinyInt NOT NULL")]
		public byte Reason
		{
			get
			{
				return this._Reason;
			}
			set
			{
				if ((this._Reason != value))
				{
					this.SendPropertyChanging();
					this._Reason = value;
					this.SendPropertyChanged("Reason");
				}
			}
		}
		/// <summary>
		/// The Name setting maps this property to the iPackSN column, whose spelling differs from
		/// the property's.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IPackSN", DbType="Int NOT NULL", Name="iPackSN")]
		public int IPackSN
		{
			get
			{
				return this._IPackSN;
			}
			set
			{
				if ((this._IPackSN != value))
				{
					this.SendPropertyChanging();
					this._IPackSN = value;
					this.SendPropertyChanged("IPackSN");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IPackModel", DbType="SmallInt NOT NULL", Name="iPackModel")]
		public short IPackModel
		{
			get
			{
				return this._IPackModel;
			}
			set
			{
				if ((this._IPackModel != value))
				{
					this.SendPropertyChanging();
					this._IPackModel = value;
					this.SendPropertyChanged("IPackModel");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SignalStrength", DbType="TinyInt NOT NULL")]
		public byte SignalStrength
		{
			get
			{
				return this._SignalStrength;
			}
			set
			{
				if ((this._SignalStrength != value))
				{
					this.SendPropertyChanging();
					this._SignalStrength = value;
					this.SendPropertyChanged("SignalStrength");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FramingErrRate", DbType="TinyInt NOT NULL")]
		public byte FramingErrRate
		{
			get
			{
				return this._FramingErrRate;
			}
			set
			{
				if ((this._FramingErrRate != value))
				{
					this.SendPropertyChanging();
					this._FramingErrRate = value;
					this.SendPropertyChanged("FramingErrRate");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Band", DbType="TinyInt NOT NULL")]
		public byte Band
		{
			get
			{
				return this._Band;
			}
			set
			{
				if ((this._Band != value))
				{
					this.SendPropertyChanging();
					this._Band = value;
					this.SendPropertyChanged("Band");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IP", DbType="Int NOT NULL")]
		public int IP
		{
			get
			{
				return this._IP;
			}
			set
			{
				if ((this._IP != value))
				{
					this.SendPropertyChanging();
					this._IP = value;
					this.SendPropertyChanged("IP");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DNS1", DbType="Int NOT NULL")]
		public int DNS1
		{
			get
			{
				return this._DNS1;
			}
			set
			{
				if ((this._DNS1 != value))
				{
					this.SendPropertyChanging();
					this._DNS1 = value;
					this.SendPropertyChanged("DNS1");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DNS2", DbType="Int NOT NULL")]
		public int DNS2
		{
			get
			{
				return this._DNS2;
			}
			set
			{
				if ((this._DNS2 != value))
				{
					this.SendPropertyChanging();
					this._DNS2 = value;
					this.SendPropertyChanged("DNS2");
				}
			}
		}
		/// <summary>
		/// NVarChar(18) is the column's limit, while the setter stores a string of any length;
		/// string != compares by value, so assigning an equal but separate string raises no events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Carrier", DbType="NVarChar(18) NOT NULL", CanBeNull=false)]
		public string Carrier
		{
			get
			{
				return this._Carrier;
			}
			set
			{
				if ((this._Carrier != value))
				{
					this.SendPropertyChanging();
					this._Carrier = value;
					this.SendPropertyChanged("Carrier");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Network", DbType="TinyInt NOT NULL")]
		public byte Network
		{
			get
			{
				return this._Network;
			}
			set
			{
				if ((this._Network != value))
				{
					this.SendPropertyChanging();
					this._Network = value;
					this.SendPropertyChanged("Network");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PhoneNum", DbType="NVarChar(15) NOT NULL", CanBeNull=false)]
		public string PhoneNum
		{
			get
			{
				return this._PhoneNum;
			}
			set
			{
				if ((this._PhoneNum != value))
				{
					this.SendPropertyChanging();
					this._PhoneNum = value;
					this.SendPropertyChanged("PhoneNum");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ModemIdent", DbType="NVarChar(30) NOT NULL", CanBeNull=false)]
		public string ModemIdent
		{
			get
			{
				return this._ModemIdent;
			}
			set
			{
				if ((this._ModemIdent != value))
				{
					this.SendPropertyChanging();
					this._ModemIdent = value;
					this.SendPropertyChanged("ModemIdent");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Gateway", DbType="Int NOT NULL")]
		public int Gateway
		{
			get
			{
				return this._Gateway;
			}
			set
			{
				if ((this._Gateway != value))
				{
					this.SendPropertyChanging();
					this._Gateway = value;
					this.SendPropertyChanged("Gateway");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Subnet", DbType="Int NOT NULL")]
		public int Subnet
		{
			get
			{
				return this._Subnet;
			}
			set
			{
				if ((this._Subnet != value))
				{
					this.SendPropertyChanging();
					this._Subnet = value;
					this.SendPropertyChanged("Subnet");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FirstHostIP", DbType="Int NOT NULL")]
		public int FirstHostIP
		{
			get
			{
				return this._FirstHostIP;
			}
			set
			{
				if ((this._FirstHostIP != value))
				{
					this.SendPropertyChanging();
					this._FirstHostIP = value;
					this.SendPropertyChanged("FirstHostIP");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SecondHostIP", DbType="Int NOT NULL")]
		public int SecondHostIP
		{
			get
			{
				return this._SecondHostIP;
			}
			set
			{
				if ((this._SecondHostIP != value))
				{
					this.SendPropertyChanging();
					this._SecondHostIP = value;
					this.SendPropertyChanged("SecondHostIP");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NumConnections", DbType="TinyInt NOT NULL")]
		public byte NumConnections
		{
			get
			{
				return this._NumConnections;
			}
			set
			{
				if ((this._NumConnections != value))
				{
					this.SendPropertyChanging();
					this._NumConnections = value;
					this.SendPropertyChanged("NumConnections");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ErrorCode", DbType="SmallInt NOT NULL")]
		public short ErrorCode
		{
			get
			{
				return this._ErrorCode;
			}
			set
			{
				if ((this._ErrorCode != value))
				{
					this.SendPropertyChanging();
					this._ErrorCode = value;
					this.SendPropertyChanged("ErrorCode");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FullDuplex", DbType="Bit NOT NULL")]
		public bool FullDuplex
		{
			get
			{
				return this._FullDuplex;
			}
			set
			{
				if ((this._FullDuplex != value))
				{
					this.SendPropertyChanging();
					this._FullDuplex = value;
					this.SendPropertyChanged("FullDuplex");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Crossover", DbType="Bit NOT NULL")]
		public bool Crossover
		{
			get
			{
				return this._Crossover;
			}
			set
			{
				if ((this._Crossover != value))
				{
					this.SendPropertyChanging();
					this._Crossover = value;
					this.SendPropertyChanged("Crossover");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LinkPresent", DbType="Bit NOT NULL")]
		public bool LinkPresent
		{
			get
			{
				return this._LinkPresent;
			}
			set
			{
				if ((this._LinkPresent != value))
				{
					this.SendPropertyChanging();
					this._LinkPresent = value;
					this.SendPropertyChanged("LinkPresent");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CSD", DbType="Bit NOT NULL")]
		public bool CSD
		{
			get
			{
				return this._CSD;
			}
			set
			{
				if ((this._CSD != value))
				{
					this.SendPropertyChanging();
					this._CSD = value;
					this.SendPropertyChanged("CSD");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SMTP", DbType="Bit NOT NULL")]
		public bool SMTP
		{
			get
			{
				return this._SMTP;
			}
			set
			{
				if ((this._SMTP != value))
				{
					this.SendPropertyChanging();
					this._SMTP = value;
					this.SendPropertyChanged("SMTP");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FTP", DbType="Bit NOT NULL")]
		public bool FTP
		{
			get
			{
				return this._FTP;
			}
			set
			{
				if ((this._FTP != value))
				{
					this.SendPropertyChanging();
					this._FTP = value;
					this.SendPropertyChanged("FTP");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RCP", DbType="Bit NOT NULL")]
		public bool RCP
		{
			get
			{
				return this._RCP;
			}
			set
			{
				if ((this._RCP != value))
				{
					this.SendPropertyChanging();
					this._RCP = value;
					this.SendPropertyChanged("RCP");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Roaming", DbType="Bit NOT NULL")]
		public bool Roaming
		{
			get
			{
				return this._Roaming;
			}
			set
			{
				if ((this._Roaming != value))
				{
					this.SendPropertyChanging();
					this._Roaming = value;
					this.SendPropertyChanged("Roaming");
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SoftwareNotes", DbType="NVarChar(30) NOT NULL", CanBeNull=false)]
		public string SoftwareNotes
		{
			get
			{
				return this._SoftwareNotes;
			}
			set
			{
				if ((this._SoftwareNotes != value))
				{
					this.SendPropertyChanging();
					this._SoftwareNotes = value;
					this.SendPropertyChanged("SoftwareNotes");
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
		/// ThisKey PackageID is matched to the package's PackageID; IsForeignKey marks this side as
		/// the child that holds the key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RemoteCommunication_Packages_FK", Storage="_Package", ThisKey="PackageID", OtherKey="PackageID", IsForeignKey=true)]
		public Package Package
		{
			get
			{
				return this._Package.Entity;
			}
			set
			{
				// The old package is read before anything changes so it can be detached
				// afterwards.
				Package previousValue = this._Package.Entity;
				// The body runs when the package differs or when nothing has been loaded or
				// assigned yet. For a new row, assigning null still runs it: the key becomes 0 and
				// the reference counts as assigned, after which the PackageID setter throws on any
				// other value.
				if (((previousValue != value) 
							|| (this._Package.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before this row is removed from the old
						// package's collection, so the row no longer points at the old package
						// during that removal.
						this._Package.Entity = null;
						previousValue.DataPointsSVRemoteComms.Remove(this);
					}
					// Example: moving a row from package 3 to package 7 removes it from package
					// 3's collection, stores the new reference, adds the row to package 7's
					// collection and copies 7 into PackageID.
					this._Package.Entity = value;
					if ((value != null))
					{
						value.DataPointsSVRemoteComms.Add(this);
						// The key is written straight into the field, skipping the PackageID
						// setter (which would throw now that the reference is assigned) and
						// raising no PackageID event.
						this._PackageID = value.PackageID;
					}
					else
					{
						// Detaching resets the key to 0 rather than leaving the old package number
						// in place.
						this._PackageID = default(int);
					}
					// A single Package change event covers the whole move and is raised only after
					// both collections and the key are updated.
					this.SendPropertyChanged("Package");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;

	    public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Every setter calls this before its field changes; the null check skips the call when no
		/// handler is attached.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Each call builds a fresh args object carrying the changed property's name, unlike the
		/// shared args used for the changing notice.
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
