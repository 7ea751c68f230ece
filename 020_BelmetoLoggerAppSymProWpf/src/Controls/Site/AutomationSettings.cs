/*
 * Code-behind whose one action opens Windows Explorer at the log file path taken from user
 * settings.
 */
namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Site
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for AutomationSettings.xaml
    /// </summary>
    public partial class AutomationSettings : UserControl
    {
        public AutomationSettings()
        {
            this.InitializeComponent();
        }

        private void FolderLink_Click(object sender, RoutedEventArgs e)
        {
            // The quotes keep a path containing spaces together as one Explorer argument.
            System.Diagnostics.Process.Start("explorer.exe", $"/open,\"{UserSettings.LogFilePath}\"");

        }
    }
}
