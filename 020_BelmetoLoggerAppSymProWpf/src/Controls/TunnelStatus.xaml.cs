using System.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls
{
    /// <summary>
    /// The tunnel panel of the fleet view.
    /// </summary>
    public partial class TunnelStatus : UserControl
    {
        public TunnelStatus()
        {
            InitializeComponent();
        }
    }
}
