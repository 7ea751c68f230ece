/*
 * Note editing window owned by the main window, whose date picker uses an en-US culture altered to
 * show 24-hour times.
 */
using System.Globalization;
using Telerik.Windows.Controls;
using MahApps.Metro.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs
{
	/// <summary>
	/// Interaction logic for LoggerNoteEdit.xaml
	/// </summary>
    public partial class LoggerNoteEdit : MetroWindow
	{
		public LoggerNoteEdit( )
		{
			Owner = System.Windows.Application.Current.MainWindow;

			var culture = new CultureInfo( "en-US", true );
			culture.DateTimeFormat.LongTimePattern = "HH:mm:ss";
			// With both AM and PM designators cleared and HH patterns, a time such as 14:05:00
			// shows no AM/PM suffix.
			culture.DateTimeFormat.AMDesignator = string.Empty;
			culture.DateTimeFormat.ShortTimePattern = "HH:mm:ss";
			culture.DateTimeFormat.PMDesignator = string.Empty;
			culture.DateTimeFormat.TimeSeparator = ":";

			InitializeComponent( );
			DatePicker.Culture = culture;
		}
	}
}
