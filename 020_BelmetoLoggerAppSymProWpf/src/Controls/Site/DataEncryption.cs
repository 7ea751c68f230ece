/*
 * Limits what can be typed or pasted into the view's inputs: the text box takes only hexadecimal
 * digits, and the password box takes only ASCII characters. Typed input is blocked by marking
 * preview events handled. Pastes are blocked by cancelling the paste command, which also rejects
 * any clipboard data that is not a string.
 */
namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Site
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for DataEncryption.xaml
    /// </summary>
    public partial class DataEncryption : UserControl
    {
        public DataEncryption()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Returns true only for a non-empty run of 0-9, a-f or A-F; the plus makes an empty string
        /// fail.
        /// </summary>
        private static Boolean IsTextAllowed(string text)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("^[0-9A-Fa-f]+$"); //regex that matches allowed hex char set
            return regex.IsMatch(text);
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Typing 'G' fails the check, so Handled becomes true and the character never reaches
            // the box.
            e.Handled = !IsTextAllowed(e.Text);
            base.OnPreviewTextInput(e);
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // WPF text boxes do not report a space through PreviewTextInput, so it has to be
            // blocked at key level.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        private void TextBox_PastingHandler(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                String text = (string)e.DataObject.GetData(typeof(String));
                if (!IsTextAllowed(text))
                {
                    e.CancelCommand();
                }
            }
            else
            {
                e.CancelCommand();
            }
        }

        private void PasswordBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string text = e.Text;
            for (int count = 0; count < text.Length; count++)
            {
                // Any code unit of 128 or above, such as 'é' (233), rejects the whole input; later
                // characters never reset Handled.
                if (text[count] >= 128)
                {
                    e.Handled = true;
                }
            }
            base.OnPreviewTextInput(e);
        }

        private void PasswordPasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                string text = (string)e.DataObject.GetData(typeof(String));
                for (int count = 0; count < text.Length; count++)
                {
                    if (text[count] >= 128)
                    {
                        e.CancelCommand();
                    }
                }
            }
            else
            {
                e.CancelCommand();
            }
        }
    }
}
