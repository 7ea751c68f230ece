/*
 * Maps rows of the Notes table to objects for LINQ to SQL: an identity key, a timestamp, an
 * optional user name and the note text. Each setter returns early on an equal value. Otherwise it
 * raises PropertyChanging before writing the field and PropertyChanged after it, so a DataContext
 * can track which notes were edited.
 */
namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System;
	using System.Linq.Expressions;
	using System.ComponentModel;
	
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="Notes")]
	public class Note : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One empty-name args instance is reused for every PropertyChanging event, which saves an
		/// allocation per change. The empty name reports that the note as a whole is about to
		/// change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _NoteID;
		
		private System.DateTime _TimeStamp;
		
		private string _Username;
		
		private string _Note1;
		
		public Note()
		{
		}
		
		/// <summary>
		/// The database assigns this identity value on insert, and AutoSync.OnInsert reads it back
		/// into _NoteID after SubmitChanges. Storage lets LINQ to SQL fill the field directly,
		/// without running the setter or its events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NoteID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int NoteID
		{
			get
			{
				return this._NoteID;
			}
			set
			{
				if ((this._NoteID != value))
				{
					this.SendPropertyChanging();
					this._NoteID = value;
					this.SendPropertyChanged(PropertyNames.Get(786971121));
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Username", DbType="NVarChar(80)")]
		public string Username
		{
			get
			{
				return this._Username;
			}
			set
			{
				if ((this._Username != value))
				{
					this.SendPropertyChanging();
					this._Username = value;
					this.SendPropertyChanged(PropertyNames.Get(786971076));
				}
			}
		}
		
		/// <summary>
		/// Mapped to column Note under the name Note1 because a C# member may not share its
		/// enclosing type's name. UpdateCheck.Never keeps this NText column out of the
		/// optimistic-concurrency comparison in UPDATE statements.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="Note", Storage="_Note1", DbType="NText NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string Note1
		{
			get
			{
				return this._Note1;
			}
			set
			{
				if ((this._Note1 != value))
				{
					this.SendPropertyChanging();
					this._Note1 = value;
					this.SendPropertyChanged(PropertyNames.Get(786971093));
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Runs before each field write, which gives a change tracker the chance to copy original
		/// values before the first modification.
		/// </summary>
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
