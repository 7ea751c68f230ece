namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
	using System;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;




	[global::System.Data.Linq.Mapping.TableAttribute(Name="AutoActionSettings")]
	public class AutoActionSetting : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _SiteNumber;
		
		private System.Nullable<System.DateTime> _AutomationStarted;
		
		private System.Nullable<bool> _AutoActionEnabled;
		
		private System.Nullable<bool> _AutoActionUpdateLoggerFW;
		
		private string _AutoActionLoggerFWLocation;
		
		private System.Nullable<bool> _AutoActionUpdateiPackFW;
		
		private string _AutoActioniPackFWLocation;
		
		private System.Nullable<bool> _AutoActionRetriveUnsentFiles;
		
		private System.Nullable<bool> _AutoActionImportFiles;
		
		private System.Nullable<bool> _DisconnectAfterAutomation;
		
		private string _LastAutoActionSummary;
		
		private System.Nullable<System.DateTime> _EarliestFileToRetrieveDate;

		public AutoActionSetting()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteNumber", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int SiteNumber
		{
			get
			{
				return this._SiteNumber;
			}
			set
			{
				if ((this._SiteNumber != value))
				{
					this.SendPropertyChanging();
					this._SiteNumber = value;
					this.SendPropertyChanged("SiteNumber");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AutomationStarted", DbType="DateTime")]
		public System.Nullable<System.DateTime> AutomationStarted
		{
			get
			{
				return this._AutomationStarted;
			}
			set
			{
				if ((this._AutomationStarted != value))
				{
					this.SendPropertyChanging();
					this._AutomationStarted = value;
					this.SendPropertyChanged("AutomationStarted");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AutoActionEnabled", DbType="Bit")]
		public System.Nullable<bool> AutoActionEnabled
		{
			get
			{
				return this._AutoActionEnabled;
			}
			set
			{
				if ((this._AutoActionEnabled != value))
				{
					this.SendPropertyChanging();
					this._AutoActionEnabled = value;
					this.SendPropertyChanged("AutoActionEnabled");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AutoActionUpdateLoggerFW", DbType="Bit")]
		public System.Nullable<bool> AutoActionUpdateLoggerFW
		{
			get
			{
				return this._AutoActionUpdateLoggerFW;
			}
			set
			{
				if ((this._AutoActionUpdateLoggerFW != value))
				{
					this.SendPropertyChanging();
					this._AutoActionUpdateLoggerFW = value;
					this.SendPropertyChanged("AutoActionUpdateLoggerFW");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AutoActionLoggerFWLocation", DbType="NVarChar(256)")]
		public string AutoActionLoggerFWLocation
		{
			get
			{
				return this._AutoActionLoggerFWLocation;
			}
			set
			{
				if ((this._AutoActionLoggerFWLocation != value))
				{
					this.SendPropertyChanging();
					this._AutoActionLoggerFWLocation = value;
					this.SendPropertyChanged("AutoActionLoggerFWLocation");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AutoActionUpdateiPackFW", DbType="Bit")]
		public System.Nullable<bool> AutoActionUpdateiPackFW
		{
			get
			{
				return this._AutoActionUpdateiPackFW;
			}
			set
			{
				if ((this._AutoActionUpdateiPackFW != value))
				{
					this.SendPropertyChanging();
					this._AutoActionUpdateiPackFW = value;
					this.SendPropertyChanged("AutoActionUpdateiPackFW");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AutoActioniPackFWLocation", DbType="NVarChar(256)")]
		public string AutoActioniPackFWLocation
		{
			get
			{
				return this._AutoActioniPackFWLocation;
			}
			set
			{
				if ((this._AutoActioniPackFWLocation != value))
				{
					this.SendPropertyChanging();
					this._AutoActioniPackFWLocation = value;
					this.SendPropertyChanged("AutoActioniPackFWLocation");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AutoActionRetriveUnsentFiles", DbType="Bit")]
		public System.Nullable<bool> AutoActionRetriveUnsentFiles
		{
			get
			{
				return this._AutoActionRetriveUnsentFiles;
			}
			set
			{
				if ((this._AutoActionRetriveUnsentFiles != value))
				{
					this.SendPropertyChanging();
					this._AutoActionRetriveUnsentFiles = value;
					this.SendPropertyChanged("AutoActionRetriveUnsentFiles");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AutoActionImportFiles", DbType="Bit")]
		public System.Nullable<bool> AutoActionImportFiles
		{
			get
			{
				return this._AutoActionImportFiles;
			}
			set
			{
				if ((this._AutoActionImportFiles != value))
				{
					this.SendPropertyChanging();
					this._AutoActionImportFiles = value;
					this.SendPropertyChanged("AutoActionImportFiles");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DisconnectAfterAutomation", DbType="Bit")]
		public System.Nullable<bool> DisconnectAfterAutomation
		{
			get
			{
				return this._DisconnectAfterAutomation;
			}
			set
			{
				if ((this._DisconnectAfterAutomation != value))
				{
					this.SendPropertyChanging();
					this._DisconnectAfterAutomation = value;
					this.SendPropertyChanged("DisconnectAfterAutomation");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastAutoActionSummary", DbType="NVarChar(2000)")]
		public string LastAutoActionSummary
		{
			get
			{
				return this._LastAutoActionSummary;
			}
			set
			{
				if ((this._LastAutoActionSummary != value))
				{
					this.SendPropertyChanging();
					this._LastAutoActionSummary = value;
					this.SendPropertyChanged("LastAutoActionSummary");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EarliestFileToRetrieveDate", DbType="DateTime")]
		public System.Nullable<System.DateTime> EarliestFileToRetrieveDate
		{
			get
			{
				return this._EarliestFileToRetrieveDate;
			}
			set
			{
				if ((this._EarliestFileToRetrieveDate != value))
				{
					this.SendPropertyChanging();
					this._EarliestFileToRetrieveDate = value;
					this.SendPropertyChanged("EarliestFileToRetrieveDate");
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
