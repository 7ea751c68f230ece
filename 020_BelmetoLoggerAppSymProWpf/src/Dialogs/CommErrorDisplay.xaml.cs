/*
 * Communication error window that stays open across errors; each NewError call swaps in a new view
 * model and activates the window again, keeping it topmost.
 */
using System.Windows;
using MahApps.Metro.Controls;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;

namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs
{
	/// <summary>
	/// Interaction logic for CommErrorDisplay.xaml
	/// </summary>
	public partial class CommErrorDisplay : MetroWindow
	{
		int _ErrorCount;

		public CommErrorDisplay( CommErrorDisplayViewModel commErrorVM )
		{
		    Owner = Application.Current.MainWindow;
			_ErrorCount = 1;
			DataContext = commErrorVM;
			InitializeComponent( );
			BringToFront();
		}

		public void NewError( CommErrorDisplayViewModel newErrorViewModel )
		{
		    _ErrorCount++;
		    // The running count is written onto the incoming view model, so the second error's
		    // view model carries 2.
		    newErrorViewModel.ErrorCount = _ErrorCount;
			DataContext = newErrorViewModel;
			BringToFront();
		}

		private void BringToFront()
		{
			Activate();
			Topmost = true;
			Focus();
		}
	}
}
