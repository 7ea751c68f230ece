/*
 * Code-behind for the save report panel. Its two constructors differ only in whether a
 * SaveReportViewModel is set as the DataContext. Focus goes to NameBox both at construction and on
 * load.
 */
using System.Windows.Controls;
using System.Windows;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;


namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs
{
    /// <summary>
    /// Interaction logic for SaveReport.xaml
    /// </summary>
    public partial class SaveReport : UserControl
    {
        public SaveReport()
        {
            // Required to initialize variables
            InitializeComponent();
        }

        public SaveReport(SaveReportViewModel dataContext)
        {
            // Required to initialize variables
            this.DataContext = dataContext;
            InitializeComponent();
            // Focus requested before the control is loaded may not take effect, so
            // SaveReport_OnLoaded requests it again once the control is loaded.
            NameBox.Focus();
        }

        private void SaveReport_OnLoaded(object sender, RoutedEventArgs e)
        {
            NameBox.Focus();
        }
    }
}
