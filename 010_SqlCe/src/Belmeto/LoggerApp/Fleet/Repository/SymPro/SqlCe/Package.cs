/*
 * Maps the Product_Package table for LINQ to SQL as a Package entity. It has scalar columns,
 * one-to-many collections of the daily, data-point, event and file rows that carry its PackageID,
 * and a self-referencing parent/child link through ParentID. Each collection is an EntitySet built
 * in the constructor with attach and detach callbacks, so adding a child points the child back at
 * this package and removing it clears that link. Parent and Packages are the two ends of one
 * association; their setter and callbacks call each other, and equality guards stop that from
 * looping. Every change raises PropertyChanging before the write and PropertyChanged after it, so
 * a DataContext can track edits.
 */
namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="Product_Package")]
	public class Package : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One empty-name args instance is reused for every PropertyChanging event, avoiding an
		/// allocation per change. The empty name reports that the whole package is changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _PackageID;
		
		private System.DateTime _TimeStamp;
		
		private int _SerialNumber;
		
		private System.Nullable<short> _ParentOrder;
		
		private System.Nullable<int> _ParentID;
		
		private short _Spec;
		
		private int _Number;
		
		private int _Address;
		
		private byte _ComponentType;
		
		private short _Revision;
		
		private short _CRC;
		
		private EntitySet<DailyCalculatedChannel> _DailyCalculatedChannels;
		
		private EntitySet<DailySerialChannel> _DailySerialChannels;
		
		private EntitySet<DailySVAnalogChannel> _DailySVAnalogChannels;
		
		private EntitySet<DailySVDiagnostic> _DailySVDiagnostics;
		
		private EntitySet<DailySVDigitalChannel> _DailySVDigitalChannels;
		
		private EntitySet<DailySVLogger> _DailySVLoggers;
		
		private EntitySet<DataPointsSVAnemometer> _DataPointsSVAnemometers;
		
		private EntitySet<DataPointsSVDiagnostic> _DataPointsSVDiagnostics;
		
		private EntitySet<DataPointsSVGeneric> _DataPointsSVGenerics;
		
		private EntitySet<DataPointsSVSimple> _DataPointsSVSimples;
		
		private EntitySet<DataPointsSVTotalizer> _DataPointsSVTotalizers;
		
		private EntitySet<DataPointsSVVane> _DataPointsSVVanes;
		
		private EntitySet<EventItem> _EventItems;
		
		private EntitySet<Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe.File> _Files;

		/// <summary>
		/// Holds the parent package matched through ParentID. Unlike the collections it has no
		/// callbacks, and its HasLoadedOrAssignedValue flag decides whether ParentID may still be
		/// written on its own.
		/// </summary>
		private EntityRef<Package> _Parent;

		private EntitySet<Package> _Packages;
		
		private EntitySet<DataPointsSVRemoteComm> _DataPointsSVRemoteComms;
		
		public Package()
		{
			// Each set gets this package's attach and detach methods, which it calls when an
			// entity is added or removed. This keeps the child's reference to this package in step
			// with the collection.
			this._DailyCalculatedChannels = new EntitySet<DailyCalculatedChannel>(new Action<DailyCalculatedChannel>(this.attach__DailyCalculatedChannels), new Action<DailyCalculatedChannel>(this.detach__DailyCalculatedChannels));
			this._DailySerialChannels = new EntitySet<DailySerialChannel>(new Action<DailySerialChannel>(this.attach__DailySerialChannels), new Action<DailySerialChannel>(this.detach__DailySerialChannels));
			this._DailySVAnalogChannels = new EntitySet<DailySVAnalogChannel>(new Action<DailySVAnalogChannel>(this.attach__DailySVAnalogChannels), new Action<DailySVAnalogChannel>(this.detach__DailySVAnalogChannels));
			this._DailySVDiagnostics = new EntitySet<DailySVDiagnostic>(new Action<DailySVDiagnostic>(this.attach__DailySVDiagnostics), new Action<DailySVDiagnostic>(this.detach__DailySVDiagnostics));
			this._DailySVDigitalChannels = new EntitySet<DailySVDigitalChannel>(new Action<DailySVDigitalChannel>(this.attach__DailySVDigitalChannels), new Action<DailySVDigitalChannel>(this.detach__DailySVDigitalChannels));
			this._DailySVLoggers = new EntitySet<DailySVLogger>(new Action<DailySVLogger>(this.attach__DailySVLoggers), new Action<DailySVLogger>(this.detach__DailySVLoggers));
			this._DataPointsSVAnemometers = new EntitySet<DataPointsSVAnemometer>(new Action<DataPointsSVAnemometer>(this.attach__DataPointsSVAnemometers), new Action<DataPointsSVAnemometer>(this.detach__DataPointsSVAnemometers));
			this._DataPointsSVDiagnostics = new EntitySet<DataPointsSVDiagnostic>(new Action<DataPointsSVDiagnostic>(this.attach__DataPointsSVDiagnostics), new Action<DataPointsSVDiagnostic>(this.detach__DataPointsSVDiagnostics));
			this._DataPointsSVGenerics = new EntitySet<DataPointsSVGeneric>(new Action<DataPointsSVGeneric>(this.attach__DataPointsSVGenerics), new Action<DataPointsSVGeneric>(this.detach__DataPointsSVGenerics));
			this._DataPointsSVSimples = new EntitySet<DataPointsSVSimple>(new Action<DataPointsSVSimple>(this.attach__DataPointsSVSimples), new Action<DataPointsSVSimple>(this.detach__DataPointsSVSimples));
			this._DataPointsSVTotalizers = new EntitySet<DataPointsSVTotalizer>(new Action<DataPointsSVTotalizer>(this.attach__DataPointsSVTotalizers), new Action<DataPointsSVTotalizer>(this.detach__DataPointsSVTotalizers));
			this._DataPointsSVVanes = new EntitySet<DataPointsSVVane>(new Action<DataPointsSVVane>(this.attach__DataPointsSVVanes), new Action<DataPointsSVVane>(this.detach__DataPointsSVVanes));
			this._EventItems = new EntitySet<EventItem>(new Action<EventItem>(this.attach__EventItems), new Action<EventItem>(this.detach__EventItems));
			this._Files = new EntitySet<Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe.File>(new Action<Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe.File>(this.attach__Files), new Action<Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe.File>(this.detach__Files));
			// Starts with nothing loaded or assigned, so ParentID stays writable until the
			// reference is loaded or Parent is set.
			this._Parent = default(EntityRef<Package>);
			this._Packages = new EntitySet<Package>(new Action<Package>(this.attach__Packages), new Action<Package>(this.detach__Packages));
			this._DataPointsSVRemoteComms = new EntitySet<DataPointsSVRemoteComm>(new Action<DataPointsSVRemoteComm>(this.attach__DataPointsSVRemoteComms), new Action<DataPointsSVRemoteComm>(this.detach__DataPointsSVRemoteComms));
		}
		
		/// <summary>
		/// The database generates this identity, and AutoSync.OnInsert copies it back after insert.
		/// Storage lets LINQ to SQL fill _PackageID without the setter's events. Children's
		/// PackageID and other packages' ParentID refer to this value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PackageID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int PackageID
		{
			get
			{
				return this._PackageID;
			}
			set
			{
				// Equal values return early, so assigning an unchanged value raises no events and
				// leaves the entity unmodified. Every scalar setter below uses the same guard.
				if ((this._PackageID != value))
				{
					this.SendPropertyChanging();
					this._PackageID = value;
					this.SendPropertyChanged(PropertyNames.Get(786986389));
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeStamp", DbType="DateTime NOT NULL")]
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
					this.SendPropertyChanged(PropertyNames.Get(786986341));
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SerialNumber", DbType="Int NOT NULL")]
		public int SerialNumber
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
					this.SendPropertyChanged(PropertyNames.Get(786971097));
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ParentOrder", DbType="SmallInt")]
		public System.Nullable<short> ParentOrder
		{
			get
			{
				return this._ParentOrder;
			}
			set
			{
				if ((this._ParentOrder != value))
				{
					this.SendPropertyChanging();
					this._ParentOrder = value;
					this.SendPropertyChanged(PropertyNames.Get(786972364));
				}
			}
		}
		
		/// <summary>
		/// Null is what the Parent setter writes when the parent is cleared, so a null here means
		/// the package has no parent.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ParentID", DbType="Int")]
		public System.Nullable<int> ParentID
		{
			get
			{
				return this._ParentID;
			}
			set
			{
				if ((this._ParentID != value))
				{
					// Once the parent reference is loaded or assigned, the key may not change on
					// its own, because key and reference would then disagree. Set Parent instead;
					// it updates _ParentID itself.
					if (this._Parent.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ParentID = value;
					this.SendPropertyChanged(PropertyNames.Get(786971050));
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Spec", DbType="SmallInt NOT NULL")]
		public short Spec
		{
			get
			{
				return this._Spec;
			}
			set
			{
				if ((this._Spec != value))
				{
					this.SendPropertyChanging();
					this._Spec = value;
					this.SendPropertyChanged(PropertyNames.Get(786971067));
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Number", DbType="Int NOT NULL")]
		public int Number
		{
			get
			{
				return this._Number;
			}
			set
			{
				if ((this._Number != value))
				{
					this.SendPropertyChanging();
					this._Number = value;
					this.SendPropertyChanged(PropertyNames.Get(786971020));
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address", DbType="Int NOT NULL")]
		public int Address
		{
			get
			{
				return this._Address;
			}
			set
			{
				if ((this._Address != value))
				{
					this.SendPropertyChanging();
					this._Address = value;
					this.SendPropertyChanged(PropertyNames.Get(786971027));
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ComponentType", DbType="TinyInt NOT NULL")]
		public byte ComponentType
		{
			get
			{
				return this._ComponentType;
			}
			set
			{
				if ((this._ComponentType != value))
				{
					this.SendPropertyChanging();
					this._ComponentType = value;
					this.SendPropertyChanged(PropertyNames.Get(786970977));
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Revision", DbType="SmallInt NOT NULL")]
		public short Revision
		{
			get
			{
				return this._Revision;
			}
			set
			{
				if ((this._Revision != value))
				{
					this.SendPropertyChanging();
					this._Revision = value;
					this.SendPropertyChanged(PropertyNames.Get(786971005));
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CRC", DbType="SmallInt NOT NULL")]
		public short CRC
		{
			get
			{
				return this._CRC;
			}
			set
			{
				if ((this._CRC != value))
				{
					this.SendPropertyChanging();
					this._CRC = value;
					this.SendPropertyChanged(PropertyNames.Get(786970946));
				}
			}
		}
		
		/// <summary>
		/// Child rows whose PackageID equals this package's PackageID. The collections that follow
		/// use the same pattern, each over its own table.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DailyCalculated_Packages_FK", Storage="_DailyCalculatedChannels", ThisKey="PackageID", OtherKey="PackageID", DeleteRule="NO ACTION")]
		public EntitySet<DailyCalculatedChannel> DailyCalculatedChannels
		{
			get
			{
				return this._DailyCalculatedChannels;
			}
			set
			{
				// Assign replaces the contents of the existing set rather than the field. The
				// callbacks wired in the constructor therefore stay in place and run for each
				// entity removed or added.
				this._DailyCalculatedChannels.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DailySerialChannel_Packages_FK", Storage="_DailySerialChannels", ThisKey="PackageID", OtherKey="PackageID", DeleteRule="NO ACTION")]
		public EntitySet<DailySerialChannel> DailySerialChannels
		{
			get
			{
				return this._DailySerialChannels;
			}
			set
			{
				this._DailySerialChannels.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DailySVAnalogChannel_Packages_FK", Storage="_DailySVAnalogChannels", ThisKey="PackageID", OtherKey="PackageID", DeleteRule="NO ACTION")]
		public EntitySet<DailySVAnalogChannel> DailySVAnalogChannels
		{
			get
			{
				return this._DailySVAnalogChannels;
			}
			set
			{
				this._DailySVAnalogChannels.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DailySVDiagnostic_Packages_FK", Storage="_DailySVDiagnostics", ThisKey="PackageID", OtherKey="PackageID", DeleteRule="NO ACTION")]
		public EntitySet<DailySVDiagnostic> DailySVDiagnostics
		{
			get
			{
				return this._DailySVDiagnostics;
			}
			set
			{
				this._DailySVDiagnostics.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DailySVDigitalChannel_Pacakges_FK", Storage="_DailySVDigitalChannels", ThisKey="PackageID", OtherKey="PackageID", DeleteRule="NO ACTION")]
		public EntitySet<DailySVDigitalChannel> DailySVDigitalChannels
		{
			get
			{
				return this._DailySVDigitalChannels;
			}
			set
			{
				this._DailySVDigitalChannels.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DailySVLogger_Packages_FK", Storage="_DailySVLoggers", ThisKey="PackageID", OtherKey="PackageID", DeleteRule="NO ACTION")]
		public EntitySet<DailySVLogger> DailySVLoggers
		{
			get
			{
				return this._DailySVLoggers;
			}
			set
			{
				this._DailySVLoggers.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DataPointsSVAnemometer_Packages_FK", Storage="_DataPointsSVAnemometers", ThisKey="PackageID", OtherKey="PackageID", DeleteRule="NO ACTION")]
		public EntitySet<DataPointsSVAnemometer> DataPointsSVAnemometers
		{
			get
			{
				return this._DataPointsSVAnemometers;
			}
			set
			{
				this._DataPointsSVAnemometers.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DataPointsSVDiagnostic_Packages_FK", Storage="_DataPointsSVDiagnostics", ThisKey="PackageID", OtherKey="PackageID", DeleteRule="NO ACTION")]
		public EntitySet<DataPointsSVDiagnostic> DataPointsSVDiagnostics
		{
			get
			{
				return this._DataPointsSVDiagnostics;
			}
			set
			{
				this._DataPointsSVDiagnostics.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DataPointsSVGeneric_Packages_FK", Storage="_DataPointsSVGenerics", ThisKey="PackageID", OtherKey="PackageID", DeleteRule="NO ACTION")]
		public EntitySet<DataPointsSVGeneric> DataPointsSVGenerics
		{
			get
			{
				return this._DataPointsSVGenerics;
			}
			set
			{
				this._DataPointsSVGenerics.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DataPointsSVSimple_Packages_FK", Storage="_DataPointsSVSimples", ThisKey="PackageID", OtherKey="PackageID", DeleteRule="NO ACTION")]
		public EntitySet<DataPointsSVSimple> DataPointsSVSimples
		{
			get
			{
				return this._DataPointsSVSimples;
			}
			set
			{
				this._DataPointsSVSimples.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DataPointsSVTotalizer_Packages_FK", Storage="_DataPointsSVTotalizers", ThisKey="PackageID", OtherKey="PackageID", DeleteRule="NO ACTION")]
		public EntitySet<DataPointsSVTotalizer> DataPointsSVTotalizers
		{
			get
			{
				return this._DataPointsSVTotalizers;
			}
			set
			{
				this._DataPointsSVTotalizers.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DataPointsSVVane_Packages_FK", Storage="_DataPointsSVVanes", ThisKey="PackageID", OtherKey="PackageID", DeleteRule="NO ACTION")]
		public EntitySet<DataPointsSVVane> DataPointsSVVanes
		{
			get
			{
				return this._DataPointsSVVanes;
			}
			set
			{
				this._DataPointsSVVanes.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EventItems_Packages_FK", Storage="_EventItems", ThisKey="PackageID", OtherKey="PackageID", DeleteRule="NO ACTION")]
		public EntitySet<EventItem> EventItems
		{
			get
			{
				return this._EventItems;
			}
			set
			{
				this._EventItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Files_Packages_FK", Storage="_Files", ThisKey="PackageID", OtherKey="PackageID", DeleteRule="NO ACTION")]
		public EntitySet<Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe.File> Files
		{
			get
			{
				return this._Files;
			}
			set
			{
				this._Files.Assign(value);
			}
		}
		
		/// <summary>
		/// The many-to-one end of the self-reference: this package's ParentID points at another
		/// package's PackageID. IsForeignKey marks this side as the one that holds the key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Packages_Packages_FK", Storage="_Parent", ThisKey="ParentID", OtherKey="PackageID", IsForeignKey=true)]
		public Package Parent
		{
			get
			{
				return this._Parent.Entity;
			}
			set
			{
				Package previousValue = this._Parent.Entity;
				// The body runs when the target differs, or when nothing has been loaded or
				// assigned yet. That way, assigning null to an untouched reference still records
				// an assigned value. This check is also what ends the mutual calls with
				// attach__Packages and detach__Packages.
				if (((previousValue != value) 
							|| (this._Parent.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before this package is removed from the old
						// parent's Packages. That removal calls detach__Packages, which sets
						// Parent to null. Because the entity is already null and marked assigned,
						// the inner call finds equal values and does nothing.
						this._Parent.Entity = null;
						previousValue.Packages.Remove(this);
					}
					// Stored before Add for the same reason. Add calls attach__Packages, which
					// assigns Parent to the new parent, and that inner call now sees an equal
					// value and returns.
					this._Parent.Entity = value;
					if ((value != null))
					{
						value.Packages.Add(this);
						// Written to the field rather than through ParentID, whose setter would
						// throw now that the reference holds a value. For example, assigning a
						// parent whose PackageID is 7 leaves ParentID at 7.
						this._ParentID = value.PackageID;
					}
					else
					{
						// Clearing the parent also clears the key, so ParentID becomes null.
						this._ParentID = default(Nullable<int>);
					}
					this.SendPropertyChanged(PropertyNames.Get(786970964));
				}
			}
		}
		
		/// <summary>
		/// The one-to-many end of the same association as Parent: the packages whose ParentID
		/// equals this PackageID. Adding to this set runs attach__Packages, which routes through
		/// the child's Parent setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Packages_Packages_FK", Storage="_Packages", ThisKey="PackageID", OtherKey="ParentID", DeleteRule="NO ACTION")]
		public EntitySet<Package> Packages
		{
			get
			{
				return this._Packages;
			}
			set
			{
				this._Packages.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RemoteCommunication_Packages_FK", Storage="_DataPointsSVRemoteComms", ThisKey="PackageID", OtherKey="PackageID", DeleteRule="NO ACTION")]
		public EntitySet<DataPointsSVRemoteComm> DataPointsSVRemoteComms
		{
			get
			{
				return this._DataPointsSVRemoteComms;
			}
			set
			{
				this._DataPointsSVRemoteComms.Assign(value);
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called before every field write and by each attach and detach callback. This package is
		/// therefore reported as changing whenever one of its collections changes.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new args object carries each property's name. When there are no subscribers, nothing
		/// is raised.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Called by the DailyCalculatedChannels set when an entity is added. It reports this
		/// package as changing, then points the child's Package at it. Each later attach method
		/// does the same two steps for its own set.
		/// </summary>
		private void attach__DailyCalculatedChannels(DailyCalculatedChannel entity)
		{
			this.SendPropertyChanging();
			entity.Package = this;
		}
		
		/// <summary>
		/// Called when an entity leaves the set. It clears the child's Package so the child no
		/// longer refers to this package. Each later detach method mirrors it.
		/// </summary>
		private void detach__DailyCalculatedChannels(DailyCalculatedChannel entity)
		{
			this.SendPropertyChanging();
			entity.Package = null;
		}
		
		private void attach__DailySerialChannels(DailySerialChannel entity)
		{
			this.SendPropertyChanging();
			entity.Package = this;
		}
		
		private void detach__DailySerialChannels(DailySerialChannel entity)
		{
			this.SendPropertyChanging();
			entity.Package = null;
		}
		
		private void attach__DailySVAnalogChannels(DailySVAnalogChannel entity)
		{
			this.SendPropertyChanging();
			entity.Package = this;
		}
		
		private void detach__DailySVAnalogChannels(DailySVAnalogChannel entity)
		{
			this.SendPropertyChanging();
			entity.Package = null;
		}
		
		private void attach__DailySVDiagnostics(DailySVDiagnostic entity)
		{
			this.SendPropertyChanging();
			entity.Package = this;
		}
		
		private void detach__DailySVDiagnostics(DailySVDiagnostic entity)
		{
			this.SendPropertyChanging();
			entity.Package = null;
		}
		
		private void attach__DailySVDigitalChannels(DailySVDigitalChannel entity)
		{
			this.SendPropertyChanging();
			entity.Package = this;
		}
		
		private void detach__DailySVDigitalChannels(DailySVDigitalChannel entity)
		{
			this.SendPropertyChanging();
			entity.Package = null;
		}
		
		private void attach__DailySVLoggers(DailySVLogger entity)
		{
			this.SendPropertyChanging();
			entity.Package = this;
		}
		
		private void detach__DailySVLoggers(DailySVLogger entity)
		{
			this.SendPropertyChanging();
			entity.Package = null;
		}
		
		private void attach__DataPointsSVAnemometers(DataPointsSVAnemometer entity)
		{
			this.SendPropertyChanging();
			entity.Package = this;
		}
		
		private void detach__DataPointsSVAnemometers(DataPointsSVAnemometer entity)
		{
			this.SendPropertyChanging();
			entity.Package = null;
		}
		
		private void attach__DataPointsSVDiagnostics(DataPointsSVDiagnostic entity)
		{
			this.SendPropertyChanging();
			entity.Package = this;
		}
		
		private void detach__DataPointsSVDiagnostics(DataPointsSVDiagnostic entity)
		{
			this.SendPropertyChanging();
			entity.Package = null;
		}
		
		private void attach__DataPointsSVGenerics(DataPointsSVGeneric entity)
		{
			this.SendPropertyChanging();
			entity.Package = this;
		}
		
		private void detach__DataPointsSVGenerics(DataPointsSVGeneric entity)
		{
			this.SendPropertyChanging();
			entity.Package = null;
		}
		
		private void attach__DataPointsSVSimples(DataPointsSVSimple entity)
		{
			this.SendPropertyChanging();
			entity.Package = this;
		}
		
		private void detach__DataPointsSVSimples(DataPointsSVSimple entity)
		{
			this.SendPropertyChanging();
			entity.Package = null;
		}
		
		private void attach__DataPointsSVTotalizers(DataPointsSVTotalizer entity)
		{
			this.SendPropertyChanging();
			entity.Package = this;
		}
		
		private void detach__DataPointsSVTotalizers(DataPointsSVTotalizer entity)
		{
			this.SendPropertyChanging();
			entity.Package = null;
		}
		
		private void attach__DataPointsSVVanes(DataPointsSVVane entity)
		{
			this.SendPropertyChanging();
			entity.Package = this;
		}
		
		private void detach__DataPointsSVVanes(DataPointsSVVane entity)
		{
			this.SendPropertyChanging();
			entity.Package = null;
		}
		
		private void attach__EventItems(EventItem entity)
		{
			this.SendPropertyChanging();
			entity.Package = this;
		}
		
		private void detach__EventItems(EventItem entity)
		{
			this.SendPropertyChanging();
			entity.Package = null;
		}
		
		private void attach__Files(Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe.File entity)
		{
			this.SendPropertyChanging();
			entity.Package = this;
		}
		
		private void detach__Files(Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe.File entity)
		{
			this.SendPropertyChanging();
			entity.Package = null;
		}
		
		/// <summary>
		/// Unlike the other callbacks, this one works on the self-reference through Parent's
		/// setter. For example, when parent P gains child C, this sets C.Parent to P, which stores
		/// P and clears any old parent first. Once stored, any further assignment of P to C.Parent
		/// finds an equal value and returns without effect.
		/// </summary>
		private void attach__Packages(Package entity)
		{
			this.SendPropertyChanging();
			entity.Parent = this;
		}
		
		/// <summary>
		/// Setting the child's Parent to null makes the Parent setter clear both the reference and
		/// _ParentID. A child removed from Packages therefore ends with no parent key.
		/// </summary>
		private void detach__Packages(Package entity)
		{
			this.SendPropertyChanging();
			entity.Parent = null;
		}
		
		/// <summary>
		/// The last pair follows the same two-step pattern for the DataPointsSVRemoteComms set.
		/// </summary>
		private void attach__DataPointsSVRemoteComms(DataPointsSVRemoteComm entity)
		{
			this.SendPropertyChanging();
			entity.Package = this;
		}
		
		/// <summary>
		/// Clears the remote-communication child's Package when it is removed from the set, as the
		/// other detach methods do.
		/// </summary>
		private void detach__DataPointsSVRemoteComms(DataPointsSVRemoteComm entity)
		{
			this.SendPropertyChanging();
			entity.Package = null;
		}
	}
}
#pragma warning restore 1591
