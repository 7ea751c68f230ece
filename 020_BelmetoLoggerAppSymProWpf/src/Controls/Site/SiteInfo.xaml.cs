using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Site
{
    public partial class SiteInfo : UserControl
    { 
        public SiteInfo()
        {
            InitializeComponent();
        }

        #region Special routines to make sure users don't copy paste special characters into commission description

        /// <summary>
        /// Removes every character whose code is 128 or above, leaving only ASCII. The index
        /// advances only when nothing was removed, so runs of such characters are all caught. For
        /// example, "aéé1" becomes "a1". Setting Text inside the handler raises TextChanged again;
        /// that pass finds nothing more to remove.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = (TextBox)sender;
            var i = 0;
            while (i < textBox.Text.Length)
            {
                if (textBox.Text[i] >= 128)
                    textBox.Text = textBox.Text.Remove(i, 1);
                else
                    i++;
            }
        }

        /// <summary>
        /// Marking the event handled discards the typed text, so only digits reach the box.
        /// </summary>
        private void NumericTextBox_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }

        private static bool IsTextAllowed(string text)
        {
            // The pattern matches any non-digit, so text passes only when it has none.
            var regex = new Regex("[^0-9]");
            return !regex.IsMatch(text);
        }
        #endregion
    }
}
