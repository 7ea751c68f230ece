/*
 * Code-behind for an edit window. It keeps date-time picker selections inside their display range
 * and filters text box input. Plain text boxes drop characters at or above code 128. Numeric boxes
 * go through the culture-aware Utilities helpers.
 */
using MahApps.Metro.Controls;
using Belmeto.SymProCommon;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs
{
    /// <summary>
    /// Interaction logic for SensorHistoryEdit.xaml
    /// </summary>
    public partial class SensorHistoryEdit : MetroWindow
    {
        public SensorHistoryEdit()
        {
            Owner = Application.Current.MainWindow;
            var culture = new CultureInfo("en-US", true);
            culture.DateTimeFormat.LongTimePattern = "HH:mm:ss";
            culture.DateTimeFormat.AMDesignator = string.Empty;
            culture.DateTimeFormat.ShortTimePattern = "HH:mm:ss";
            culture.DateTimeFormat.PMDesignator = string.Empty;
            culture.DateTimeFormat.TimeSeparator = ":";

            InitializeComponent();
        }

        private void RadDateTimePicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The sender is cast directly, so this handler should only be attached to
            // RadDateTimePicker controls.
            var d = (Telerik.Windows.Controls.RadDateTimePicker)sender;

            //make sure the start date is up to date in any case!
            if (d.SelectedValue < d.DisplayDateStart)
            {
                // A selection before DisplayDateStart is pulled up to the start, and one after
                // DisplayDateEnd is pulled down to the end.
                d.SelectedValue = d.DisplayDateStart;
            }
            if (d.SelectedValue > d.DisplayDateEnd)
            {
                d.SelectedValue = d.DisplayDateEnd;
            }
        }

        /// <summary>
        /// Setting Handled to true rejects the typed text before it reaches the box.
        /// </summary>
        private void NumericTextBox_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            //Allow 0-9, comma will be allowed since we are now in culture 
            e.Handled = !Utilities.TextHasValidNumericValuesCulture(e.Text,true);
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var tb = (TextBox)sender;
            // i advances only when nothing is removed, so the character that shifts into slot i is
            // checked next. Example: in "aéb", é is removed, the text becomes "ab", and i stays at
            // 1 to check b.
            for (var i = 0; i < tb.Text.Length;)
            {
                if (tb.Text[i] >= 128)
                {
                    tb.Text = tb.Text.Remove(i, 1);
                    continue;
                }
                i++;
            }
        }

        private void TextBox_TextChangedNumeric(object sender, TextChangedEventArgs e)
        {
            var tb = (TextBox)sender;
            //Allow culture, 0-9, point and comma, leading 0's
            string validated = Utilities.RemoveInvalidNumberCharsCulture(tb.Text);
            // The text is reassigned only when validation changed it. Assigning Text raises
            // TextChanged again, and the nested call then finds nothing to change.
            if (tb.Text != validated)
            {
                tb.Text = validated;
                // The caret moves to the offset of the change; when there are several changes, the
                // last one wins.
                foreach (var textChange in e.Changes)
                {
                    tb.CaretIndex = textChange.Offset;
                }
            }
        }
    }
}
