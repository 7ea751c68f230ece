/*
 * LINQ to SQL entity mapped to the Product_Report table, holding a database-generated key, a name,
 * a type code and the SeriesDefinition rows that refer to it by ReportID. Each setter raises
 * PropertyChanging before a real change and PropertyChanged after it, which is how a DataContext
 * learns of edits. The child collection keeps each child's Report reference in step as items are
 * added or removed.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    [Table(Name = "Product_Report")]
    public class Report : INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region Column Properties
        private int _ReportID;
        private string _ReportName;
        private int _ReportType;
        private EntitySet<SeriesDefinition> _SeriesDefinitions;

        /// <summary>
        /// The two delegates run when a SeriesDefinition is added to or removed from the set. Each
        /// announces a change on this report and then sets or clears the child's back-reference, so
        /// both ends of the association agree without the caller touching sd.Report.
        /// </summary>
        public Report()
        {
            _SeriesDefinitions = new EntitySet<SeriesDefinition>(
                delegate(SeriesDefinition sd)
                    {
                        SendPropertyChanging();
                        sd.Report = this;
                    },
                delegate(SeriesDefinition sd)
                    {
                        SendPropertyChanging();
                        sd.Report = null;
                    });
        }

        /// <summary>
        /// The database assigns this identity value, and AutoSync.OnInsert copies it back into the
        /// object once the insert is submitted.
        /// </summary>
        [Column(Storage = "_ReportID", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY",
            IsPrimaryKey = true, IsDbGenerated = true)]
        public int ReportID
        {
            get { return _ReportID; }
            set
            {
                if (_ReportID != value)
                {
                    SendPropertyChanging();
                    _ReportID = value;
                    SendPropertyChanged("ReportID");
                }
            }
        }

        [Column(Storage = "_ReportName", DbType = "NVarChar(50) NOT NULL", CanBeNull = false)]
        public string ReportName
        {
            get { return _ReportName; }
            set
            {
                // The equality check means that assigning an equal string raises no events.
                if (_ReportName != value)
                {
                    SendPropertyChanging();
                    _ReportName = value;
                    SendPropertyChanged("ReportName");
                }
            }
        }

        [Column(Storage = "_ReportType", DbType = "Int NOT NULL")]
        public int ReportType
        {
            get { return _ReportType; }
            set
            {
                if (_ReportType != value)
                {
                    SendPropertyChanging();
                    _ReportType = value;
                    SendPropertyChanged("ReportType");
                }
            }
        }
        #endregion

        #region Parent Tables
        [Association(Name = "DataSeries_Reports_FK", Storage = "_SeriesDefinitions", ThisKey = "ReportID",
            OtherKey = "ReportID", DeleteRule = "NO ACTION")]
        public EntitySet<SeriesDefinition> SeriesDefinitions
        {
            get { return _SeriesDefinitions; }
            // Assign changes the contents of the set created in the constructor instead of
            // swapping the reference, so that set and its delegates stay in place.
            set { _SeriesDefinitions.Assign(value); }
        }
        #endregion 

        #region INotifyPropertyChanging Members

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            // Sends one shared args instance whose property name is empty, which signals a change
            // without naming the property.
            if (PropertyChanging != null) PropertyChanging(this, emptyChangingEventArgs);
        }

        /// <summary>
        /// Static and shared by every Report, since its only content is the empty property name.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs =
                                                      new PropertyChangingEventArgs(String.Empty);
        #endregion

        #region INotifyPropertyChanged Members

        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

   }
}
