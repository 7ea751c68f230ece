using System.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Device
{
	/// <summary>
	/// Interaction logic for IPackGPS.xaml.
	/// </summary>
	public partial class IPackGPS : UserControl
	{
		/// <summary>
		/// Shows GPS information for the add-on.
		/// </summary>
		public IPackGPS()
		{
			InitializeComponent();
		}
	}
}
