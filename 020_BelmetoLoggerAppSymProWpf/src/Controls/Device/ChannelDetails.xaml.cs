/*
 * Code-behind for a channel details view bound to a ChannelRates object. When an entry is picked
 * from a defaults list and the channel description contains a set text, it prompts for a ten-digit
 * serial number. From that number it derives a model number and a serial value, then sets slope,
 * offset and serial number on the bound channel. Other handlers pass text box edits to shared
 * TextValidation helpers and tell the channel when it gains focus.
 */
using Belmeto.LoggerApp.SymPro.Models;
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using Belmeto.LoggerApp.SymPro.Wpf.Models;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Device
{
    /// <summary>
    /// Interaction logic for ChannelDetails.xaml
    /// </summary>
    public partial class ChannelDetails : UserControl
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ChannelDetails()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // Clearing SelectedItem at the end of this handler raises SelectionChanged again, and
            // this null check makes that second call return at once.
            if (DefaultsListBox.SelectedItem == null)
            {
                return;
            }
            // The DataContext must be a ChannelRates; any other type throws here, outside the try.
            var channelObj = (ChannelRates)DataContext;

            // For any other description nothing changes, and the drop-down stays open with the
            // item still selected.
            if (channelObj.Description.Contains("BELMETO T60"))
            {
                try
                {
                    // Starts from the channel's current values, so a model matching neither rule
                    // below writes them back unchanged.
                    double? slope = channelObj.Slope;
                    double? offset = channelObj.Offset;

                    string snString = SymProAppContext.Instance.T60SerialNumberPrompt();
                    int modelNum = GetModelNumber(snString);
                    long qcSnNum = GetSerialNumber(snString);

                    // Example: the entry 9402002500 gives model 9402 and serial 9402002500, which
                    // is at least 9402002001, so the fixed slope and offset are used; 9402001000
                    // keeps the current values.
                    if (
                        (modelNum == 9400 && qcSnNum >= 9400007001) ||
                        (modelNum == 9402 && qcSnNum >= 9402002001) ||
                        (modelNum == 9403 && qcSnNum >= 9403001001) ||
                        (modelNum == 9404 && qcSnNum >= 9404001001) ||
                        (modelNum == 9411 && qcSnNum >= 9411002001))
                    {
                        // change cal values
                        slope = 44.67629;
                        offset = -40.92151;
                    }

                    // These models reset to slope 1 and offset 0, and the user is told to type in
                    // the real values.
                    if (modelNum == 9401 || modelNum == 9427)
                    {
                        // change cal values
                        slope = 1;
                        offset = 0;
                        SymProAppContext.Instance.ShowMessageBox("Enter the values for slope and offset provided on calibration sheet", "Calibrated T60", System.Windows.MessageBoxButton.OK);
                    }
                    channelObj.Slope = slope;
                    channelObj.Offset = offset;
                    channelObj.SerialNum = snString;
                }
                catch (Exception) { }
                // Runs after the try, so the popup closes and the selection clears even when the
                // prompt or an assignment throws.
                DefaultsDropDownButton.IsOpen = false;
                DefaultsListBox.SelectedItem = null;
            }
        }

        /// <summary>
        /// Returns the first four characters as an int only for a ten-character entry. Other
        /// lengths or a non-numeric prefix give 0, which matches no rule above.
        /// </summary>
        internal int GetModelNumber(string userEnteredSn)
        {
            int modelNumber = 0;
            if (userEnteredSn.Length == 10)
            {
                Int32.TryParse(userEnteredSn.Substring(0, 4), out modelNumber);
            }
            return modelNumber;
        }

        /// <summary>
        /// Parses the whole ten-character entry, so thresholds are compared with full ten-digit
        /// values. Other lengths or a failed parse give 0.
        /// </summary>
        internal long GetSerialNumber(string userEnteredSn)
        {
            long serialNumber = 0;
            if (userEnteredSn.Length == 10)
            {
                Int64.TryParse(userEnteredSn.ToString(), out serialNumber);
            }
            return serialNumber;
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextValidation.HandleTextBoxTextChanged(sender);
        }

        private void TextBox_TextChangedNumeric(object sender, TextChangedEventArgs e)
        {
            TextValidation.HandleTextBoxTextChangedNumeric(sender,e);
        }

        private void NumericTextBox_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextValidation.HandleNumericTextBoxOnPreviewTextInput(e);
        }

        private void SelectChannelOnFocus(object sender, RoutedEventArgs e)
        {
            // Lets the bound channel know it was selected when this control gets focus.
            var c = (ChannelRates)DataContext;
            c.OnChannelSelected();
        }

        private void NumericTextBox_OnLostFocus(object sender, RoutedEventArgs e)
        {
            var tb = (TextBox)sender;
            TextValidation.HandleNumericTextBox(tb);
        }
        #endregion
    }
}
