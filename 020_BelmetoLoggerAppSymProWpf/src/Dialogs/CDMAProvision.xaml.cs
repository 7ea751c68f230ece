using System.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs
{
    /// <summary>
    /// Interaction logic for CDMAProvision.xaml
    /// </summary>
    public partial class CDMAProvision : UserControl
    {
        /// <summary>
        /// Has no code-behind logic; content comes from XAML and bindings.
        /// </summary>
        public CDMAProvision()
        {
            InitializeComponent();
        }
    }
}
