/*****************************************************************
 * TextValidation.cs
 * 
 * PURPOSE: This class handles input validation for static text.
 * 
 *
 ****************************************************************/
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls
{
    /// <summary>
    /// text box input validation helpers
    /// </summary>
    public class TextValidation
    {
        /// <summary>
        /// HandleTextBoxTextChanged
        /// this handles text changed for a textbox, removing all non-ASCII characters
        /// </summary>
        /// <param name="sender">object - sender</param>
        public static void HandleTextBoxTextChanged(object sender)
        {
            TextBox t = (TextBox)sender;

            int index = 0;
            // Length is read again on each pass because removal shortens the text; the index
            // advances only when nothing was removed, so adjacent non-ASCII characters are all
            // dropped.
            while (index < t.Text.Length)
            {
                if (t.Text[index] > 127)
                    t.Text = t.Text.Remove(index, 1);
                else
                    index++;
            }
        }

        /// <summary>
        /// HandleTextBoxTextChangedNumeric
        /// validates the text inputted into a numeric textbox, parses negatives and decimals correctly, setting caret if text is changed
        /// </summary>
        /// <param name="sender">object - sender</param>
        /// <param name="e">TextChangedEventArgs</param>
        public static void HandleTextBoxTextChangedNumeric(object sender, TextChangedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            string oldText = tb.Text;
            string newText = Utilities.RemoveInvalidNumberCharsCulture(tb.Text);

            // Assigning only on a real change stops the TextChanged this assignment raises from
            // looping forever.
            if (oldText != newText)
            {
                tb.Text = newText;
                foreach (TextChange t in e.Changes)
                {
                    // With several changes the caret ends at the last change's offset.
                    tb.CaretIndex = t.Offset;
                }
            }
        }

        public static void HandleNumericTextBoxOnPreviewTextInput(TextCompositionEventArgs e)
        {
            // Blocks the whole typed chunk when any part is not numeric for the culture;
            // whitespace is allowed through.
            bool isNumeric = Utilities.TextHasValidNumericValuesCulture(e.Text, ignoreWhiteSpace: true);

            e.Handled = !isNumeric;
          
        }

        //This function will try to parse a numeric value so that it will be consistent with the culture format 
        //as long as there's proper delimiters
        public static void HandleNumericTextBox(object sender)
        {
            TextBox tb = (TextBox)sender;
            // check if it is anything to be updated
            if (!string.IsNullOrWhiteSpace(tb.Text))
            {
                //Some textboxes are decimal, some are nullable decimal or int or uint
                //Some user will enter multiple "0"
                //For a "0" value, this function will try to convert them to "0"+culture delimitor
                try
                {
                    // Parses with the current culture, so "1.5" and "1,5" mean different things
                    // per locale; text that fails to parse or overflows is left as typed.
                    double number = double.Parse(tb.Text);
                    CultureInfo cultureInfo = Thread.CurrentThread.CurrentCulture;
                    // Up to ten decimals, trailing zeros dropped: "000" becomes "0", "2.50"
                    // becomes "2.5".
                    tb.Text = number.ToString("0.##########", cultureInfo);
                }
                catch
                { //Value too big or is not a number
                }
            }
        }
    }
}
