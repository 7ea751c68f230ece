using System.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Device
{
	/// <summary>
	/// Interaction logic for DeviceSecurity.xaml
	/// </summary>
	public partial class DeviceSecurity : UserControl
	{
		public DeviceSecurity()
		{
			InitializeComponent();
		}
	}
}
