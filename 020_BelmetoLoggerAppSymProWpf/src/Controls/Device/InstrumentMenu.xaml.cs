/*
 * User control whose connection status click shows the status for the site held by its data
 * context.
 */
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Device
{
	/// <summary>
	/// Interaction logic for InstrumentMenu.xaml
	/// </summary>
	public partial class InstrumentMenu : UserControl
	{
		public InstrumentMenu()
		{
			InitializeComponent();
		}

		private async void ConnectionStatus_ClickAsync(object sender, RoutedEventArgs e)
		{
			// Assumes DataContext is a SiteViewModel; a different type fails the cast.
			await SymProAppContext.Instance.ShowConnectionStatusAsync(((ViewModels.SiteViewModel)DataContext).SymPROSite);
		}
	}
}
