/*
 * Tunnel configuration window whose data grid enters edit mode as soon as a cell in a text column
 * is selected.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs
{
    /// <summary>
    /// Interaction logic for TunnelConfigurationsDialog.xaml
    /// </summary>
    public partial class TunnelConfigurationsDialog : MetroWindow
    {
        public TunnelConfigurationsDialog()
        {
            InitializeComponent();
        }

        private void OnDataGridSelected(object sender, RoutedEventArgs e)
        {
            // The exact type check reacts only to a cell's own selection; text columns start
            // editing at once, while other columns keep plain selection.
            if (e.OriginalSource.GetType() == typeof(DataGridCell))
            {
                var grid = (DataGrid)sender;
                if (grid.CurrentColumn is DataGridTextColumn)
                    grid.BeginEdit(e);
            }
        }
    }
}
