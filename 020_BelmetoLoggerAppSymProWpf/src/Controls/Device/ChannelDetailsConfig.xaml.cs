/*
 * Code-behind for the channel configuration control. It passes the text edits, numeric edits,
 * previewed key input and focus loss of its text boxes to the shared TextValidation helpers, and
 * holds no state or checks of its own.
 */
using System.Windows.Controls;
using System.Windows;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Device
{
    /// <summary>
    /// Interaction logic for ChannelDetailsConfig.xaml
    /// </summary>
    public partial class ChannelDetailsConfig
    {
        /// <summary>
        /// Constructor that initializes the control
        /// </summary>
        public ChannelDetailsConfig()
        {
            InitializeComponent();
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextValidation.HandleTextBoxTextChanged(sender);
        }

        private void TextBox_TextChangedNumeric(object sender, TextChangedEventArgs e)
        {
            TextValidation.HandleTextBoxTextChangedNumeric(sender, e);
        }

        /// <summary>
        /// Preview input fires before the typed text is inserted, and only the event args are
        /// passed on.
        /// </summary>
        private void NumericTextBox_OnPreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            TextValidation.HandleNumericTextBoxOnPreviewTextInput(e);
        }

        // On lost Focus
        private void NumericTextBox_OnLostFocus(object sender, RoutedEventArgs e)
        {
            TextValidation.HandleNumericTextBox(sender);
        }
    }
}
