using System.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Device
{
	/// <summary>
	/// Interaction logic for IPackStatus.xaml.
	/// </summary>
	public partial class IPackStatus : UserControl
	{
		/// <summary>
		/// Shows cellular status such as band and carrier.
		/// </summary>
		public IPackStatus()
		{
			InitializeComponent();
		}
	}
}
