/*
 * Code-behind for a Metro-styled window that loads its XAML layout.
 */
using MahApps.Metro.Controls;
using System.Windows;

namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs
{
    /// <summary>
    /// Interaction logic for SensorHistoryChange.xaml
    /// </summary>
    public partial class SensorHistoryChange : MetroWindow
    {
        public SensorHistoryChange()
        {
            // The owner is set before InitializeComponent, so the window is tied to the
            // application's main window.
            Owner = Application.Current.MainWindow;
            InitializeComponent();
        }
    }
}
