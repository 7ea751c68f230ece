/*
 * Code-behind for a serial channel details view that limits numeric text boxes to valid characters
 * and keeps date picker selections inside the picker's display range. Typed input is screened
 * before it is applied, and text arriving by other means is cleaned after the change.
 */
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Belmeto.Common;
using Telerik.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Device
{
    /// <summary>
    /// Interaction logic for SerialChannelDetails.xaml
    /// </summary>
    public partial class SerialChannelDetails : UserControl
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public SerialChannelDetails()
        {
            InitializeComponent();
        }

        #endregion

        private void TextBox_TextChangedNumeric(object sender, TextChangedEventArgs e)
        {
            var tb = (TextBox)sender;

            var cleanText = Belmeto.SymProCommon.Utilities.RemoveInvalidNumberCharsCulture(tb.Text);
            // Rewrites only when cleaning changed something. Assigning Text raises TextChanged
            // again, and that second pass finds clean text and stops.
            if (tb.Text != cleanText)
            {
                tb.Text = cleanText;

                // The caret ends at the offset of the last change in the list, close to where the
                // removed characters were.
                foreach (var automationTextRangeInfo in e.Changes)
                {
                    tb.CaretIndex = automationTextRangeInfo.Offset;
                }
            }
        }

        private void NumericTextBox_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled to true discards the typed text before it reaches the box.
            e.Handled = !Belmeto.SymProCommon.Utilities.TextHasValidNumericValuesCulture(e.Text, true);
        }

        private void RadDateTimePicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var radDateTimePicker = (RadDateTimePicker)sender;

            // Values outside the range are clamped to DisplayDateStart or DisplayDateEnd.
            if (radDateTimePicker.SelectedValue < radDateTimePicker.DisplayDateStart)
            {
                radDateTimePicker.SelectedValue = radDateTimePicker.DisplayDateStart;
            }
            if (radDateTimePicker.SelectedValue > radDateTimePicker.DisplayDateEnd)
            {
                radDateTimePicker.SelectedValue = radDateTimePicker.DisplayDateEnd;
            }
        }
    }
}
