using System.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Device
{
	/// <summary>
	/// Interaction logic for IPackConfig.xaml.
	/// </summary>
	public partial class IPackConfig : UserControl
	{
		/// <summary>
		/// Shows the add-on's device details.
		/// </summary>
		public IPackConfig()
		{
			InitializeComponent();
		}
	}
}
