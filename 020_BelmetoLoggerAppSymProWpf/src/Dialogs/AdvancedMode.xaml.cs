/*
 * Code-behind for the advanced mode panel. It initializes the XAML and, when the Enter button is
 * clicked, moves keyboard focus onto that button.
 */
using System.Windows;
using System.Windows.Controls;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;

namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs
{
    /// <summary>
    /// Interaction logic for AdvancedMode.xaml
    /// </summary>
    public partial class AdvancedMode : UserControl
    {
        public AdvancedMode()
        {
            // Required to initialize variables
            InitializeComponent();
        }

        private void EnterButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Focusing the clicked button takes focus away from the control that had it, so
            // bindings that update on lost focus push their values.
            Button button = (Button)sender;
            button.Focus();
        }
    }
}
