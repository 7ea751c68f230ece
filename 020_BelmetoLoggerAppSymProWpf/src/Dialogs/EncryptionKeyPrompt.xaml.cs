/*
 * A prompt window that restricts its key input to hexadecimal characters. Typed text, pasted text
 * and the space bar are each checked by a separate handler. Each rejected entry shows a validation
 * message box. A valid paste replaces the EncryptKey text instead of inserting at the caret.
 */
using System.Windows;
using System.Text.RegularExpressions;
using MahApps.Metro.Controls;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using System.Windows.Controls;
using System.Windows.Input;

namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs
{
    /// <summary>
    /// Interaction logic for EncryptionKeyPrompt.xaml
    /// </summary>
    public partial class EncryptionKeyPrompt : MetroWindow
    {
        public EncryptionKeyPrompt()
        {
            this.Owner = Application.Current.MainWindow;
            InitializeComponent();
            // Focus is set at construction so typing goes to Passphrase as soon as the window is
            // shown.
            Passphrase.Focus();
        }

        // Supports Hex adecimal values from 0-9 and characters a-f and A-F
        private static bool IsTextAllowed(string text)
        {
            // The pattern needs one or more hex digits, so an empty string fails. For example,
            // "1f" passes and "1g" fails.
            Regex regex = new Regex(@"^[0-9A-Fa-f]+$");
            bool allowed = regex.IsMatch(text);
            if (!allowed)
            {
                try
                {
                    // The message box appears on every rejected keystroke or paste. Any error
                    // while showing it is swallowed so the validation result is still returned.
                    SymProAppContext.Instance.ShowMessageBox(App.GetUIString("EncryptionKeyValidationMessage"), App.GetUIString("EncryptionKeyValidationTitle"), MessageBoxButton.OK);
                }
                catch { }
            }
            return allowed;
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Marking the event handled keeps the character from reaching the TextBox.
            e.Handled = !IsTextAllowed(e.Text);
            base.OnPreviewTextInput(e);
        }

        //Ignore the spacebar
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // A space does not raise PreviewTextInput in a WPF TextBox, so it has to be blocked
            // here.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        //Use CTRL-V
        private void TextBox_PastingHandler(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(System.String)))
            {
                string text = (string)e.DataObject.GetData(typeof(System.String));
                if (!IsTextAllowed(text))
                {
                    e.CancelCommand();
                }
                else
                {
                    // Valid pasted text replaces the whole EncryptKey text rather than being
                    // inserted at the caret, and the paste command itself is cancelled.
                    EncryptKey.Text = text;
                    e.CancelCommand();
                }
            }
            else
            {
                // Non-text clipboard content, such as an image, gets its own message, and the
                // paste is cancelled.
                SymProAppContext.Instance.ShowMessageBox(App.GetUIString("EncryptionKeyStringValidationMessage"), App.GetUIString("EncryptionKeyStringValidationTitle"), MessageBoxButton.OK);
                e.CancelCommand();
            }
        }
    }
}
