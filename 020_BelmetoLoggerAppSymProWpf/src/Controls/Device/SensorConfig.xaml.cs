using System.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Device
{
    /// <summary>
    /// The channel configuration page of the site view and the offline editor.
    /// </summary>
    public partial class SensorConfig : UserControl
    {
        public SensorConfig()
        {
            InitializeComponent();
        }
    }
}
