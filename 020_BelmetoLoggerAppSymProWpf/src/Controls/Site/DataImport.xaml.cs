/*
 * Code-behind whose only logic is the constructor's call to InitializeComponent, which builds the
 * layout defined in the matching XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels;
using Telerik.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Site
{
    public partial class DataImport
    {
        public DataImport()
        {
            InitializeComponent();
        }
    }
}
