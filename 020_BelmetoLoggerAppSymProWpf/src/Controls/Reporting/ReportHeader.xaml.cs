/*
 * Code-behind for the report header view; the constructor only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Reporting
{
    /// <summary>
    /// Interaction logic for ReportHeader.xaml
    /// </summary>
    public partial class ReportHeader : UserControl
    {
        public ReportHeader()
        {
            InitializeComponent();
            
        }

    }
    
}
