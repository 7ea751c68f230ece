namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    using System;
    using System.ComponentModel;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;

    /// <summary>
    /// One logged event of a package; the key is package, time stamp, order in the package and code.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="Product_EventItem")]
    public class EventItem : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _PackageID;

        private System.DateTime _TimeStamp;

        private short _ParentOrder;

        private short _Code;

        private byte _Class;

        private System.Nullable<int> _Param1;

        private System.Nullable<int> _Param2;

        private System.Nullable<int> _Param3;

        private EntityRef<Package> _Package;

        public EventItem()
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ParentOrder", DbType="SmallInt NOT NULL", IsPrimaryKey=true)]
        public short ParentOrder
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
                    this.SendPropertyChanged("ParentOrder");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Code", DbType="SmallInt NOT NULL", IsPrimaryKey=true)]
        public short Code
        {
            get
            {
                return this._Code;
            }
            set
            {
                if ((this._Code != value))
                {
                    this.SendPropertyChanging();
                    this._Code = value;
                    this.SendPropertyChanged("Code");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Class", DbType="TinyInt NOT NULL")]
        public byte Class
        {
            get
            {
                return this._Class;
            }
            set
            {
                if ((this._Class != value))
                {
                    this.SendPropertyChanging();
                    this._Class = value;
                    this.SendPropertyChanged("Class");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Param1", DbType="Int")]
        public System.Nullable<int> Param1
        {
            get
            {
                return this._Param1;
            }
            set
            {
                if ((this._Param1 != value))
                {
                    this.SendPropertyChanging();
                    this._Param1 = value;
                    this.SendPropertyChanged("Param1");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Param2", DbType="Int")]
        public System.Nullable<int> Param2
        {
            get
            {
                return this._Param2;
            }
            set
            {
                if ((this._Param2 != value))
                {
                    this.SendPropertyChanging();
                    this._Param2 = value;
                    this.SendPropertyChanged("Param2");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Param3", DbType="Int")]
        public System.Nullable<int> Param3
        {
            get
            {
                return this._Param3;
            }
            set
            {
                if ((this._Param3 != value))
                {
                    this.SendPropertyChanging();
                    this._Param3 = value;
                    this.SendPropertyChanged("Param3");
                }
            }
        }

        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="EventItem_Packages_FK", Storage="_Package", ThisKey="PackageID", OtherKey="PackageID", IsForeignKey=true)]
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
                        previousValue.EventItems.Remove(this);
                    }
                    this._Package.Entity = value;
                    if ((value != null))
                    {
                        value.EventItems.Add(this);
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
