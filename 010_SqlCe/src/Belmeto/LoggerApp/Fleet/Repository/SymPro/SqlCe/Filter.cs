namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    using System;
    using System.ComponentModel;
    using System.Data.Linq.Mapping;

    /// <summary>
    /// The site database's Filters table, which the context names; no query reads it, so only its
    /// key is mapped.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute()]
    public class Filter : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _FilterID;

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FilterID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public int FilterID
        {
            get
            {
                return this._FilterID;
            }
            set
            {
                if ((this._FilterID != value))
                {
                    this.SendPropertyChanging();
                    this._FilterID = value;
                    this.SendPropertyChanged("FilterID");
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
