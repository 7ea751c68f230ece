/*
 * Modal prompt window whose OK and Cancel buttons set DialogResult to true or false and then close
 * it, so a caller using ShowDialog reads the choice from its return value.
 */
using System.Windows;
using MahApps.Metro.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs
{
    /// <summary>
    /// Interaction logic for AmbiguousSitePrompt.xaml
    /// </summary>
    public partial class AmbiguousSitePrompt : MetroWindow
    {
        public AmbiguousSitePrompt()
            : base()
        {
            InitializeComponent();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
