using System.ComponentModel;
using System.Windows;

namespace iPackAccessDemoClient
{
    /// <summary>
    /// The main window: everything is bound to its DemoViewModel.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private DemoViewModel ViewModel
        {
            get { return (DemoViewModel)DataContext; }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.CancelConnect();
        }

        /// <summary>Polling stops and a capture started with /windump ends with the window.</summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            ViewModel.IsEnabled = false;
            if (ViewModel.WinDumpProcess != null && !ViewModel.WinDumpProcess.HasExited)
                ViewModel.WinDumpProcess.Kill();
        }
    }
}
