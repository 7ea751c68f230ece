using Belmeto.LoggerApp.SymPro.Wpf.Models;
using System.Windows;
using System.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Device
{
	/// <summary>
	/// Interaction logic for IPack.xaml
	/// </summary>
	public partial class IPack : UserControl
	{
		public IPack()
		{
			InitializeComponent();
		}
	}
}
