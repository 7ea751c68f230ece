/*
 * LINQ to SQL entity for a table of serial numbers with timestamps. Every mapped setter raises
 * PropertyChanging before it stores a new value and PropertyChanged after, but only when the value
 * actually differs. This lets a DataContext or UI listener see a change coming and then react to
 * it. The key is an identity column filled in by the database.
 */
using System;
using System.Data.Linq.Mapping;
using System.ComponentModel;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    [Table]
    public class SerialNumberHistory: INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Column attributes name these fields as Storage, so LINQ to SQL reads and writes the
        /// fields directly and skips the setters and their events when it loads rows.
        /// </summary>
        private int _SerialNumberID;
        private System.DateTime _TimeStamp;
        private int _SerialNumber;

        public SerialNumberHistory()
        {
        }
        /// <summary>
        /// Database-generated identity key. AutoSync.OnInsert copies the generated value back into
        /// this object after an insert, so it stays at its default until then.
        /// </summary>
        [Column(Storage="_SerialNumberID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
        public int SerialNumberID
        {
            get { return this._SerialNumberID; }
            set
            {
                // Assigning the current value again raises no events, and the other setters follow
                // the same rule.
                if ((this._SerialNumberID != value))
                {
                    this.SendPropertyChanging();
                    this._SerialNumberID = value;
                    this.SendPropertyChanged("SerialNumberID");
                }
            }
        }
        
        [Column(Storage="_TimeStamp", DbType="DateTime NOT NULL")]
        public System.DateTime TimeStamp
        {
            get { return this._TimeStamp; }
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
        
        [Column(Storage="_SerialNumber", DbType="Int NOT NULL")]
        public int SerialNumber
        {
            get { return this._SerialNumber; }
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

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// One shared args object with an empty property name is reused for every PropertyChanging
        /// event. This avoids an allocation per set, but listeners are not told which property is
        /// changing.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        protected virtual void SendPropertyChanging()
        {
            // With no subscribers the event is null, and setters then just store the value.
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                // Unlike the changing event, a new args object is created each time so it can
                // carry the property name.
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
