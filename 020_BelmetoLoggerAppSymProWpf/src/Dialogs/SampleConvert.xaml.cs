/*
 * Code-behind for a user control that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs
{
    /// <summary>
    /// Interaction logic for SampleConvert.xaml
    /// </summary>
    public partial class SampleConvert : UserControl
    {
        public SampleConvert()
        {
            InitializeComponent();
        }
    }
}
