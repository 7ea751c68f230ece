using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;

namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs
{
    /// <summary>
    /// Interaction logic for DataImport.xaml
    /// </summary>
    public partial class DataImport : UserControl
    {
        public DataImport()
        {
            // Required to initialize variables
            InitializeComponent();
        }

        // This has to be used because the ScrollToEnd functionality has a flaw in WPF and conflicts with the WPF binding.  The ScrollIntoFocus is called too
        // early and so even when it goes to the end the stacked panel then gets it's new line and ends up not being at the end.  ScrollToVerticalOffset or ScrollToBottom
        // must be used instead and the only way to get it to run off the binding is to use the UpdateTarget handler for the textblock binding. 
        private void OnTargetUpdated(object sender, DataTransferEventArgs e)
        {
            // Scrolling is skipped while the viewer is hidden, since offsets are not laid out
            // then.
            if (ScrollViewer.IsVisible)
            {
                ScrollViewer.ScrollToBottom();
            }
        }
    }
}
