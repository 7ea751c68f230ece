using System.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls
{
    /// <summary>
    /// Interaction logic for SiteView.xaml
    /// </summary>
    public partial class SiteView : UserControl
    {
        public SiteView()
        {
            // Named panels and menus stay null until InitializeComponent has run.
            InitializeComponent();
        }
    }
}
