/*
 * Export file list view that takes its view model through the constructor as DataContext or leaves
 * DataContext for the caller to set.
 */
using System.Windows.Controls;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;

namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs
{
	/// <summary>
	/// Interaction logic for ExportFileList.xaml
	/// </summary>
	public partial class ExportFileList : UserControl
	{
		public ExportFileList( )
		{
			InitializeComponent( );
		}

		public ExportFileList( ExportFileListViewModel dataContext )
		{
			DataContext = dataContext;
			InitializeComponent( );
		}
	}
}
