/*
 * Code-behind for the communication settings control, with no logic beyond loading its markup.
 */
using System.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Device
{
    /// <summary>
    /// Interaction logic for CommunicationSettings.xaml
    /// </summary>
    public partial class CommunicationSettings : UserControl
    {
        public CommunicationSettings()
        {
            InitializeComponent();
        }
    }
}
