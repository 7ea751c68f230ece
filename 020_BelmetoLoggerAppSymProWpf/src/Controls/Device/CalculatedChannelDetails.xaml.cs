/*
 * Code-behind for the calculated-channel details control. It keeps the Telerik date-time picker's
 * selection inside the picker's displayed date range. It also notifies the bound ChannelRates when
 * focus arrives, and passes text edits and numeric key input to the shared TextValidation helpers.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using Belmeto.LoggerApp.SymPro.Models;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Device
{
    /// <summary>
    /// Interaction logic for CalculatedChannelDetails.xaml
    /// </summary>
    public partial class CalculatedChannelDetails
    {
        public CalculatedChannelDetails()
        {
            InitializeComponent();
        }

        private void RadDateTimePicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var dateTimePicker = (Telerik.Windows.Controls.RadDateTimePicker) sender;
            // A null SelectedValue compares false both ways, so an empty selection is kept. A date
            // before DisplayDateStart snaps to the start and one after DisplayDateEnd snaps to the
            // end, which makes the re-raised event a no-op.
            if (dateTimePicker.SelectedValue < dateTimePicker.DisplayDateStart)
            {
                dateTimePicker.SelectedValue = dateTimePicker.DisplayDateStart;
            }
            if (dateTimePicker.SelectedValue > dateTimePicker.DisplayDateEnd)
            {
                dateTimePicker.SelectedValue = dateTimePicker.DisplayDateEnd;
            }
        }

        private void SelectChannelOnFocus(object sender, RoutedEventArgs e)
        {
            // This is a direct cast, so a DataContext that is not a ChannelRates throws here.
            var channel = (ChannelRates) DataContext;
            channel.OnChannelSelected();
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextValidation.HandleTextBoxTextChanged(sender);
        }

        private void NumericTextBox_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextValidation.HandleNumericTextBoxOnPreviewTextInput(e);
        }
    }
}
