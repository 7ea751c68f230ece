/*
 * Maps one row of the Product_File table to an object through LINQ to SQL attributes, with one
 * property per column plus a link to the owning Package. Every column setter returns early when
 * the new value equals the stored one. Otherwise it raises PropertyChanging, stores the value,
 * then raises PropertyChanged with the column's property name, which gives a change tracker the
 * old state before the new one. The Package property and the PackageID key share state. Once a
 * Package has been loaded or assigned, PackageID can no longer be set directly and changes must go
 * through Package, which updates both the key and the package's Files collection.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.ComponentModel;
using Belmeto.Logger.Repository.SymphoniePro;
using System.Data.Common;

#pragma warning disable 1591

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    /// <summary>
    /// The table name here, not the class name, decides which table queries and inserts use. Each
    /// property below is matched to a column through its ColumnAttribute, and Storage names the
    /// private field the mapper reads and writes directly, bypassing the setter.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="Product_File")]
    public class File : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// One shared instance serves every PropertyChanging event, and it carries String.Empty as
        /// the property name. Listeners can learn only that some property of this File is about to
        /// change, not which one.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// Holds the identity key. It stays 0 on a new object until the database assigns a value
        /// during insert.
        /// </summary>
        private int _FileID;
        /// <summary>
        /// Foreign key into the package table. It is kept in step with _Package by the Package
        /// setter, which writes this field directly.
        /// </summary>
        private int _PackageID;
        private string _FileName;
        /// <summary>
        /// Status as a byte to match TinyInt, so it ranges 0 to 255. The meaning of each value is
        /// not defined in this class.
        /// </summary>
        private byte _Status;
        private System.DateTime _ImportDate;
        private System.Nullable<int> _FileSize;
        private System.Nullable<System.DateTime> _FirstDatapoint;
        private System.Nullable<System.DateTime> _LastDatapoint;
        /// <summary>
        /// One SmallInt count per channel for channels 1 through 26. Each is a short, so a count
        /// must fit in -32768 to 32767, and all 26 columns are NOT NULL with 0 as the default on a
        /// new object.
        /// </summary>
        private short _DatapointCountCh1;
        private short _DatapointCountCh2;
        private short _DatapointCountCh3;
        private short _DatapointCountCh4;
        private short _DatapointCountCh5;
        private short _DatapointCountCh6;
        private short _DatapointCountCh7;
        private short _DatapointCountCh8;
        private short _DatapointCountCh9;
        private short _DatapointCountCh10;
        private short _DatapointCountCh11;
        private short _DatapointCountCh12;
        private short _DatapointCountCh13;
        private short _DatapointCountCh14;
        private short _DatapointCountCh15;
        private short _DatapointCountCh16;
        private short _DatapointCountCh17;
        private short _DatapointCountCh18;
        private short _DatapointCountCh19;
        private short _DatapointCountCh20;
        private short _DatapointCountCh21;
        private short _DatapointCountCh22;
        private short _DatapointCountCh23;
        private short _DatapointCountCh24;
        private short _DatapointCountCh25;
        private short _DatapointCountCh26;
        /// <summary>
        /// Lazy or assigned reference to the owning Package. Its HasLoadedOrAssignedValue flag is
        /// what blocks direct PackageID changes.
        /// </summary>
        private EntityRef<Package> _Package;
        
        public File()
        {
            // A default EntityRef holds no entity and reports HasLoadedOrAssignedValue as false. A
            // freshly built File therefore still accepts a direct PackageID assignment until
            // Package is set.
            this._Package = default(EntityRef<Package>);
        }
        
        /// <summary>
        /// IsDbGenerated with AutoSync.OnInsert means the database picks the key, and LINQ to SQL
        /// copies it back into _FileID after the insert. Code that reads FileID before submitting a
        /// new File sees 0.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public int FileID
        {
            get
            {
                return this._FileID;
            }
            set
            {
                // The equality guard keeps assigning the same value from raising events, so an
                // unchanged property is not reported to the change tracker as modified.
                if ((this._FileID != value))
                {
                    // Changing is raised before the field is written, so a listener still sees the
                    // old value, and Changed follows after, naming the property.
                    this.SendPropertyChanging();
                    this._FileID = value;
                    this.SendPropertyChanged("FileID");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PackageID", DbType="Int NOT NULL")]
        public int PackageID
        {
            get
            {
                return this._PackageID;
            }
            set
            {
                // The check runs only when the key really differs, so re-assigning the current
                // PackageID never throws, even after the Package is loaded.
                if ((this._PackageID != value))
                {
                    // Once the reference has been loaded or assigned, a direct key change would
                    // leave PackageID and Package pointing at different packages, so it throws
                    // instead. For example, if a File is read from the database and its Package
                    // property is touched, setting PackageID to another value then throws
                    // ForeignKeyReferenceAlreadyHasValueException, and the change must be made by
                    // assigning Package.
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
        
        /// <summary>
        /// The 100-character limit and the NOT NULL rule are stated only in the mapping. The setter
        /// itself accepts any string, including null.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileName", DbType="NVarChar(100) NOT NULL", CanBeNull=false)]
        public string FileName
        {
            get
            {
                return this._FileName;
            }
            set
            {
                // String != compares text, not references, so assigning an equal string held in a
                // different instance raises no events.
                if ((this._FileName != value))
                {
                    this.SendPropertyChanging();
                    this._FileName = value;
                    this.SendPropertyChanged("FileName");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Status", DbType="TinyInt NOT NULL")]
        public byte Status
        {
            get
            {
                return this._Status;
            }
            set
            {
                if ((this._Status != value))
                {
                    this.SendPropertyChanging();
                    this._Status = value;
                    this.SendPropertyChanged("Status");
                }
            }
        }
        
        /// <summary>
        /// A non-nullable DateTime, so a File whose ImportDate is never set keeps DateTime.MinValue
        /// in this field.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImportDate", DbType="DateTime NOT NULL")]
        public System.DateTime ImportDate
        {
            get
            {
                return this._ImportDate;
            }
            set
            {
                if ((this._ImportDate != value))
                {
                    this.SendPropertyChanging();
                    this._ImportDate = value;
                    this.SendPropertyChanged("ImportDate");
                }
            }
        }
        
        /// <summary>
        /// Nullable to match the column that allows NULL, so an unknown size is stored as null
        /// rather than 0.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileSize", DbType="Int")]
        public System.Nullable<int> FileSize
        {
            get
            {
                return this._FileSize;
            }
            set
            {
                // The lifted != treats two nulls as equal and null versus a value as different.
                // Going from null to 0 therefore counts as a change and raises both events.
                if ((this._FileSize != value))
                {
                    this.SendPropertyChanging();
                    this._FileSize = value;
                    this.SendPropertyChanged("FileSize");
                }
            }
        }
        
        /// <summary>
        /// The first and last datapoint times are both nullable and set independently. Nothing in
        /// this class requires FirstDatapoint to come before LastDatapoint.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FirstDatapoint", DbType="DateTime")]
        public System.Nullable<System.DateTime> FirstDatapoint
        {
            get
            {
                return this._FirstDatapoint;
            }
            set
            {
                if ((this._FirstDatapoint != value))
                {
                    this.SendPropertyChanging();
                    this._FirstDatapoint = value;
                    this.SendPropertyChanged("FirstDatapoint");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastDatapoint", DbType="DateTime")]
        public System.Nullable<System.DateTime> LastDatapoint
        {
            get
            {
                return this._LastDatapoint;
            }
            set
            {
                if ((this._LastDatapoint != value))
                {
                    this.SendPropertyChanging();
                    this._LastDatapoint = value;
                    this.SendPropertyChanged("LastDatapoint");
                }
            }
        }
        
        /// <summary>
        /// Channel 1 count. The 25 properties that follow repeat this exact pattern for channels 2
        /// through 26, each raising PropertyChanged with its own property name.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh1", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh1
        {
            get
            {
                return this._DatapointCountCh1;
            }
            set
            {
                if ((this._DatapointCountCh1 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh1 = value;
                    this.SendPropertyChanged("DatapointCountCh1");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh2", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh2
        {
            get
            {
                return this._DatapointCountCh2;
            }
            set
            {
                if ((this._DatapointCountCh2 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh2 = value;
                    this.SendPropertyChanged("DatapointCountCh2");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh3", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh3
        {
            get
            {
                return this._DatapointCountCh3;
            }
            set
            {
                if ((this._DatapointCountCh3 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh3 = value;
                    this.SendPropertyChanged("DatapointCountCh3");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh4", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh4
        {
            get
            {
                return this._DatapointCountCh4;
            }
            set
            {
                if ((this._DatapointCountCh4 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh4 = value;
                    this.SendPropertyChanged("DatapointCountCh4");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh5", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh5
        {
            get
            {
                return this._DatapointCountCh5;
            }
            set
            {
                if ((this._DatapointCountCh5 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh5 = value;
                    this.SendPropertyChanged("DatapointCountCh5");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh6", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh6
        {
            get
            {
                return this._DatapointCountCh6;
            }
            set
            {
                if ((this._DatapointCountCh6 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh6 = value;
                    this.SendPropertyChanged("DatapointCountCh6");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh7", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh7
        {
            get
            {
                return this._DatapointCountCh7;
            }
            set
            {
                if ((this._DatapointCountCh7 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh7 = value;
                    this.SendPropertyChanged("DatapointCountCh7");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh8", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh8
        {
            get
            {
                return this._DatapointCountCh8;
            }
            set
            {
                if ((this._DatapointCountCh8 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh8 = value;
                    this.SendPropertyChanged("DatapointCountCh8");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh9", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh9
        {
            get
            {
                return this._DatapointCountCh9;
            }
            set
            {
                if ((this._DatapointCountCh9 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh9 = value;
                    this.SendPropertyChanged("DatapointCountCh9");
                }
            }
        }
        
        /// <summary>
        /// From channel 10 onward the pattern is unchanged. Only the field, column and event name
        /// differ, so adding or renaming a channel means touching all three.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh10", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh10
        {
            get
            {
                return this._DatapointCountCh10;
            }
            set
            {
                if ((this._DatapointCountCh10 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh10 = value;
                    this.SendPropertyChanged("DatapointCountCh10");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh11", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh11
        {
            get
            {
                return this._DatapointCountCh11;
            }
            set
            {
                if ((this._DatapointCountCh11 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh11 = value;
                    this.SendPropertyChanged("DatapointCountCh11");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh12", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh12
        {
            get
            {
                return this._DatapointCountCh12;
            }
            set
            {
                if ((this._DatapointCountCh12 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh12 = value;
                    this.SendPropertyChanged("DatapointCountCh12");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh13", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh13
        {
            get
            {
                return this._DatapointCountCh13;
            }
            set
            {
                if ((this._DatapointCountCh13 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh13 = value;
                    this.SendPropertyChanged("DatapointCountCh13");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh14", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh14
        {
            get
            {
                return this._DatapointCountCh14;
            }
            set
            {
                if ((this._DatapointCountCh14 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh14 = value;
                    this.SendPropertyChanged("DatapointCountCh14");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh15", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh15
        {
            get
            {
                return this._DatapointCountCh15;
            }
            set
            {
                if ((this._DatapointCountCh15 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh15 = value;
                    this.SendPropertyChanged("DatapointCountCh15");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh16", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh16
        {
            get
            {
                return this._DatapointCountCh16;
            }
            set
            {
                if ((this._DatapointCountCh16 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh16 = value;
                    this.SendPropertyChanged("DatapointCountCh16");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh17", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh17
        {
            get
            {
                return this._DatapointCountCh17;
            }
            set
            {
                if ((this._DatapointCountCh17 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh17 = value;
                    this.SendPropertyChanged("DatapointCountCh17");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh18", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh18
        {
            get
            {
                return this._DatapointCountCh18;
            }
            set
            {
                if ((this._DatapointCountCh18 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh18 = value;
                    this.SendPropertyChanged("DatapointCountCh18");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh19", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh19
        {
            get
            {
                return this._DatapointCountCh19;
            }
            set
            {
                if ((this._DatapointCountCh19 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh19 = value;
                    this.SendPropertyChanged("DatapointCountCh19");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh20", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh20
        {
            get
            {
                return this._DatapointCountCh20;
            }
            set
            {
                if ((this._DatapointCountCh20 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh20 = value;
                    this.SendPropertyChanged("DatapointCountCh20");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh21", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh21
        {
            get
            {
                return this._DatapointCountCh21;
            }
            set
            {
                if ((this._DatapointCountCh21 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh21 = value;
                    this.SendPropertyChanged("DatapointCountCh21");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh22", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh22
        {
            get
            {
                return this._DatapointCountCh22;
            }
            set
            {
                if ((this._DatapointCountCh22 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh22 = value;
                    this.SendPropertyChanged("DatapointCountCh22");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh23", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh23
        {
            get
            {
                return this._DatapointCountCh23;
            }
            set
            {
                if ((this._DatapointCountCh23 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh23 = value;
                    this.SendPropertyChanged("DatapointCountCh23");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh24", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh24
        {
            get
            {
                return this._DatapointCountCh24;
            }
            set
            {
                if ((this._DatapointCountCh24 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh24 = value;
                    this.SendPropertyChanged("DatapointCountCh24");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh25", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh25
        {
            get
            {
                return this._DatapointCountCh25;
            }
            set
            {
                if ((this._DatapointCountCh25 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh25 = value;
                    this.SendPropertyChanged("DatapointCountCh25");
                }
            }
        }
        
        /// <summary>
        /// Last channel count. Any change to the channel range must also update the fields declared
        /// at the top and the column set of the table.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatapointCountCh26", DbType="SmallInt NOT NULL")]
        public short DatapointCountCh26
        {
            get
            {
                return this._DatapointCountCh26;
            }
            set
            {
                if ((this._DatapointCountCh26 != value))
                {
                    this.SendPropertyChanging();
                    this._DatapointCountCh26 = value;
                    this.SendPropertyChanged("DatapointCountCh26");
                }
            }
        }

        /// <summary>
        /// The association pairs this class's PackageID with the Package's PackageID. IsForeignKey
        /// marks this side as the one holding the key, so its value comes from the assigned
        /// Package.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="Files_Packages_FK", Storage="_Package", ThisKey="PackageID", OtherKey="PackageID", IsForeignKey=true)]
        public Package Package
        {
            get
            {
                return this._Package.Entity;
            }
            set
            {
                // Reading Entity returns the current package. When the reference is deferred and
                // not yet loaded, this read may load the related row first.
                Package previousValue = this._Package.Entity;
                // The body runs when the package differs, or when nothing has been loaded or
                // assigned yet. So even assigning null to a new File, whose previous value is also
                // null, takes the branch: it marks the reference as assigned, sets the key to 0,
                // and from then on direct PackageID changes throw.
                if (((previousValue != value) 
                            || (this._Package.HasLoadedOrAssignedValue == false)))
                {
                    // One Changing/Changed pair covers the whole switch, including the key change.
                    // No separate "PackageID" notification is raised.
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        // The reference is cleared before removing this File from the old
                        // package's Files. If that removal calls back into this setter with null,
                        // the guard finds null equal to the cleared entity with the reference
                        // already assigned, and does nothing, which stops the two sides from
                        // looping.
                        this._Package.Entity = null;
                        previousValue.Files.Remove(this);
                    }
                    // The new entity is stored before Files.Add. Any code triggered by the add
                    // then already sees this File pointing at its new package.
                    this._Package.Entity = value;
                    if ((value != null))
                    {
                        // Adding to the new package's Files keeps both ends of the link consistent
                        // in memory without a database round trip.
                        value.Files.Add(this);
                        // The key is copied straight into the field because the PackageID setter
                        // would throw now that the reference has an assigned value. For example,
                        // assigning a Package whose PackageID is 12 leaves PackageID as 12.
                        this._PackageID = value.PackageID;
                    }
                    else
                    {
                        // Detaching sets the key to 0, the default for int. The File then refers
                        // to no package until a new one is assigned.
                        this._PackageID = default(int);
                    }
                    this.SendPropertyChanged("Package");
                }
            }
        }
        
        /// <summary>
        /// Raised by SendPropertyChanging before any mapped value changes, always with the shared
        /// empty-name args.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;
        
        /// <summary>
        /// Raised by SendPropertyChanged after a change, with the name of the affected property.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Protected and virtual, so a derived class can change or add to the notification. Every
        /// setter above goes through it rather than raising the event directly.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            // With no subscribers the call does nothing. A File that is not attached to any
            // tracker can still be used freely.
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        /// <summary>
        /// Called by each setter after the new value is stored. The name passed must match the
        /// public property name for bound listeners to react.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                // A fresh args object is built for each call because it carries the specific
                // property name, unlike the shared changing args.
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
#pragma warning restore 1591
