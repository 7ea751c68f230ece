using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;

namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs
{
    /// <summary>
    /// The window of the modal dialogs that SymProAppContext opens: the caller gives one of the
    /// named parts its view model, and only that part shows.
    /// </summary>
    public partial class Modal : MetroWindow
    {
        public Modal()
        {
            if (Application.Current.MainWindow != null && Application.Current.MainWindow.IsLoaded)
            {
                Owner = Application.Current.MainWindow;
            }
            InitializeComponent();
        }

        private void PinBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (PINSetEntry.DataContext is PINSetEntryViewModel vm)
            {
                vm.PIN = PinBox.Password;
                vm.RetypePIN = RetypePinBox.Password;
            }
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (EncryptionSetEntry.DataContext is EncryptionSetEntryViewModel vm)
            {
                vm.Password = PasswordBox.Password;
                vm.RetypePassword = RetypePasswordBox.Password;
            }
        }
    }
}
