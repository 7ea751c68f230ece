/*
 * Link handlers for the reports view that read file paths from the ReportsViewModel held in
 * DataContext. Two links open the saved and second report files with their shell-associated
 * program if the file exists; otherwise they show a UI message formatted with the path. A third
 * link opens Explorer with the saved file selected. On load, the period selector is reset to its
 * first entry.
 */
namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Site
{
    using System.Windows;
    using System.Windows.Controls;

    using Belmeto.LoggerApp.SymPro.Wpf.Models;
    using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site;

    /// <summary>
    /// Interaction logic for Reports.xaml
    /// </summary>
    public partial class Reports : UserControl
    {
        public Reports()
        {
            this.InitializeComponent();
        }

        private void FileLink_Click(object sender, RoutedEventArgs routedEventArgs)
        {
            ReportsViewModel vm = this.DataContext as ReportsViewModel;

            if (System.IO.File.Exists(vm.SavedFilePath))
            {
                // A file URI with UseShellExecute lets the shell choose the program registered for
                // that file type.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(string.Format("file://{0}", vm.SavedFilePath)) { UseShellExecute = true });
            }
            else
            {
                SymProAppContext.Instance.ShowMessageBox(string.Format(App.GetUIString("FileNotFound", false), vm.SavedFilePath));
            }
        }

        private void SecondFileLink_Click(object sender, RoutedEventArgs routedEventArgs)
        {
            ReportsViewModel vm = this.DataContext as ReportsViewModel;

            if (System.IO.File.Exists(vm.SecondFilePath))
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(string.Format("file://{0}", vm.SecondFilePath)) { UseShellExecute = true });
            }
            else
            {
                SymProAppContext.Instance.ShowMessageBox(string.Format(App.GetUIString("FileNotFound", false), vm.SecondFilePath));
            }
        }

        private void FolderLink_Click(object sender, RoutedEventArgs routedEventArgs)
        {
            ReportsViewModel vm = this.DataContext as ReportsViewModel;

            // "/select" opens the containing folder and highlights the file, without first
            // checking that the file exists.
            System.Diagnostics.Process.Start("explorer.exe", $"/select,\"{vm.SavedFilePath}\"");
        }

        private void Reports_OnLoaded(object sender, RoutedEventArgs e)
        {
            this.PeriodCombobox.SelectedIndex = 0;
        }
    }
}
