/*
 * Maps a database onto LINQ to SQL entity tables, with one strongly typed Table property for each
 * entity class. The mapping comes from attributes on those entity classes, read through one shared
 * AttributeMappingSource, unless a caller passes its own MappingSource to a two-argument
 * constructor. A caller opens the context with either a connection string or an existing
 * IDbConnection, then queries or changes rows through the table properties. Inserts and deletes
 * made on those tables stay pending in the context until SubmitChanges is called on it.
 */
namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{

    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Data;

    /// <summary>
    /// Names the database in the mapping model that attribute mapping builds for this context type.
    /// </summary>
    [global::System.Data.Linq.Mapping.DatabaseAttribute(Name="C:\\Users\\user\\Documents\\Sites\\site.sdf")]
	public class SymphonieContext : System.Data.Linq.DataContext
	{
		
		/// <summary>
		/// Static, so every context built through the one-argument constructors reuses one mapping
		/// source and its model instead of building one per instance.
		/// </summary>
		private static System.Data.Linq.Mapping.MappingSource sr = new AttributeMappingSource();
		
		/// <summary>
		/// The string may be a full connection string or a database file path, as DataContext
		/// accepts either.
		/// </summary>
		public SymphonieContext(string connection) : 
				base(connection, sr)
		{
		}
		
		/// <summary>
		/// Runs over a connection the caller has already created, instead of one built from a
		/// string.
		/// </summary>
		public SymphonieContext(System.Data.IDbConnection connection) : 
				base(connection, sr)
		{
		}
		
		/// <summary>
		/// The explicit MappingSource overloads let a caller use another mapping, such as an
		/// XmlMappingSource, in place of the shared attribute mapping.
		/// </summary>
		public SymphonieContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}
		
		public SymphonieContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}

        #region DB Tables

        /// <summary>
        /// Each table property asks the base context for the Table of its entity type; queries on
        /// it are translated to SQL and run on this context's connection.
        /// </summary>
        public System.Data.Linq.Table<AutoActionSetting> AutoActionSettings
		{
			get
			{
				return this.GetTable<AutoActionSetting>();
			}
		}
		
		public System.Data.Linq.Table<DailyCalculatedChannel> DailyCalculatedChannels
		{
			get
			{
				return this.GetTable<DailyCalculatedChannel>();
			}
		}
		
		public System.Data.Linq.Table<DailySerialChannel> DailySerialChannels
		{
			get
			{
				return this.GetTable<DailySerialChannel>();
			}
		}
		
		public System.Data.Linq.Table<DailySVAnalogChannel> DailySVAnalogChannels
		{
			get
			{
				return this.GetTable<DailySVAnalogChannel>();
			}
		}
		
		public System.Data.Linq.Table<DailySVDiagnostic> DailySVDiagnostics
		{
			get
			{
				return this.GetTable<DailySVDiagnostic>();
			}
		}
		
		public System.Data.Linq.Table<DailySVDigitalChannel> DailySVDigitalChannels
		{
			get
			{
				return this.GetTable<DailySVDigitalChannel>();
			}
		}
		
		public System.Data.Linq.Table<DailySVLogger> DailySVLoggers
		{
			get
			{
				return this.GetTable<DailySVLogger>();
			}
		}
		
		public System.Data.Linq.Table<DataPointsSVAnemometer> DataPointsSVAnemometers
		{
			get
			{
				return this.GetTable<DataPointsSVAnemometer>();
			}
		}
		
		public System.Data.Linq.Table<DataPointsSVDiagnostic> DataPointsSVDiagnostics
		{
			get
			{
				return this.GetTable<DataPointsSVDiagnostic>();
			}
		}
		
		public System.Data.Linq.Table<DataPointsSVGeneric> DataPointsSVGenerics
		{
			get
			{
				return this.GetTable<DataPointsSVGeneric>();
			}
		}
		
		public System.Data.Linq.Table<DataPointsSVRemoteComm> DataPointsSVRemoteComms
		{
			get
			{
				return this.GetTable<DataPointsSVRemoteComm>();
			}
		}
		
		public System.Data.Linq.Table<DataPointsSVSimple> DataPointsSVSimples
		{
			get
			{
				return this.GetTable<DataPointsSVSimple>();
			}
		}
		
		public System.Data.Linq.Table<DataPointsSVTotalizer> DataPointsSVTotalizers
		{
			get
			{
				return this.GetTable<DataPointsSVTotalizer>();
			}
		}
		
	    
		public System.Data.Linq.Table<DataPointsSVVane> DataPointsSVVanes
		{
			get
			{
				return this.GetTable<DataPointsSVVane>();
			}
		}
		
		public System.Data.Linq.Table<EventItem> EventItems
		{
			get
			{
				return this.GetTable<EventItem>();
			}
		}
		
		/// <summary>
		/// Written fully qualified so that File binds to this namespace's entity type.
		/// </summary>
		public System.Data.Linq.Table<Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe.File> Files
		{
			get
			{
				return this.GetTable<Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe.File>();
			}
		}
		
		public System.Data.Linq.Table<Filter> Filters
		{
			get
			{
				return this.GetTable<Filter>();
			}
		}
		
		public System.Data.Linq.Table<LastConnection> LastConnections
		{
			get
			{
				return this.GetTable<LastConnection>();
			}
		}
		
		public System.Data.Linq.Table<Note> Notes
		{
			get
			{
				return this.GetTable<Note>();
			}
		}
		
		public System.Data.Linq.Table<Package> Packages
		{
			get
			{
				return this.GetTable<Package>();
			}
		}
		
		public System.Data.Linq.Table<Report> Reports
		{
			get
			{
				return this.GetTable<Report>();
			}
		}
		
		public System.Data.Linq.Table<SensorHistory> SensorHistories
		{
			get
			{
				return this.GetTable<SensorHistory>();
			}
		}
		
		public System.Data.Linq.Table<SerialNumberHistory> SerialNumberHistories
		{
			get
			{
				return this.GetTable<SerialNumberHistory>();
			}
		}
		
		public System.Data.Linq.Table<SeriesDefinition> SeriesDefinitions
		{
			get
			{
				return this.GetTable<SeriesDefinition>();
			}
		}
		
		/// <summary>
		/// The typed properties are a convenience: GetTable&lt;T&gt; also serves any other
		/// attribute-mapped entity type that has no property here.
		/// </summary>
		public System.Data.Linq.Table<SiteProperty> SiteProperties
		{
			get
			{
				return this.GetTable<SiteProperty>();
			}
		}

        #endregion
    }
}
