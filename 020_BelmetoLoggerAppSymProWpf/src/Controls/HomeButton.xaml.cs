/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls
{
    public partial class HomeButton : UserControl
    {       
        public HomeButton()
        {
            InitializeComponent();
        }
    }
}
