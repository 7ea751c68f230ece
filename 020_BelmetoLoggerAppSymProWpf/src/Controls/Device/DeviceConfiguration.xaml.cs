/*
 * Builds a user control from markup, then adds a time-zone tooltip.
 */
using System.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Device
{
	/// <summary>
	/// Interaction logic for DeviceConfiguration.xaml
	/// </summary>
	public partial class DeviceConfiguration : UserControl
	{
		public DeviceConfiguration()
		{
			InitializeComponent();
			// Fills the localized format string with the local standard time zone name.
			PCTimeValue.ToolTip = string.Format(App.GetUIString("PCTimeToolTip", false), System.TimeZoneInfo.Local.StandardName);
		}
	}
}
