/*
 * Builds the control's XAML content first, so that its named children exist, then passes the
 * control and four of those children to SiteView.ShowLoadedControl.
 */
using System.Windows;
using System.Windows.Controls;
using Belmeto.LoggerApp.SymPro.Managers;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls
{
	public partial class OfflineEditor : UserControl
	{
		public OfflineEditor()
		{
			InitializeComponent();
			SiteView.ShowLoadedControl(this, Logger, IPack, SensorConfig, CommunicationSettings);
		}          
    }
}
