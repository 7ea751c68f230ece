using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs
{
    /// <summary>
    /// Interaction logic for RemoteSettings.xaml
    /// </summary>
    public partial class RemoteSettings : UserControl
    {
        public RemoteSettings()
        {
            InitializeComponent();
            //Open with keyboard focussed at the first non filled text or password box field
            IsVisibleChanged += RemoteSettings_IsVisibleChanged;
        }

        //I overwrote this event for the password to just accept numbers in here as well
        private void PasswordBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string enteredText = e.Text;

            // Any non-digit in the composed text rejects the whole input, so a pasted "12a" is
            // dropped entirely, not filtered to "12".
            for (int i = 0; i < enteredText.Length; i++)
            {
                if (!Char.IsDigit(enteredText[i]))
                    e.Handled = true;
            }

            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// A password box has no bindable text, so the PIN typed reaches the view model here.
        /// </summary>
        private void LoggerPin_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is ViewModels.Dialogs.RemoteSettingsViewModel vm)
            {
                vm.Pin = LoggerPin.Password;
            }
        }

        private void RemoteSettings_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // Deferred to ContextIdle so focus is set after layout finishes; focusing directly
                // while visibility is still changing may not stick.
                Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
                {
                    // The address box wins when both fields are empty; a prefilled address moves
                    // focus to the PIN.
                    if (IPTextBox.IsVisible && string.IsNullOrEmpty(IPTextBox.Text))
                    {
                        IPTextBox.Focus();
                    }
                    else if (LoggerPin.IsVisible && string.IsNullOrEmpty(LoggerPin.Password))
                    {
                        LoggerPin.Focus();
                    }
                }));
            }
        }
    }
}
