/*
 * Code-behind for the GSM network settings control. When keyboard focus leaves a text box, it
 * pushes that box's bound Text value to its source. It also removes every non-ASCII character from
 * a text box as its text changes.
 */
using System.Windows;
using System.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Device
{
    /// <summary>
    /// Interaction logic for IPackGsmNetwork.xaml
    /// </summary>
    public partial class IPackGsmNetwork : UserControl
    {

        public IPackGsmNetwork()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Forces the data bindings to update when a text box loses keyboard focus.
        /// </summary>
        private void LostKeyboardFocusHandler(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                var be = tb.GetBindingExpression(TextBox.TextProperty);
                if (be != null)
                {
                    be.UpdateSource();
                }
            }
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var aTextbox = (TextBox)sender;
            int i = 0;
            while (i < aTextbox.Text.Length)
            {
                // A character at 128 or above is removed and i stays put, because the next
                // character shifts into index i. Each removal raises TextChanged again on the
                // shorter text, so "aé" ends up as "a".
                if (aTextbox.Text[i] >= 128)
                {
                    aTextbox.Text = aTextbox.Text.Remove(i, 1);
                }
                else
                {
                    i++;
                }
            }
        }
    }
}
