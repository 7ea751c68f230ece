/*
 * Two handlers keep numeric text boxes valid: typed text is rejected before insertion, and text
 * that changed by other means is stripped of invalid characters.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Device
{
	/// <summary>
	/// Interaction logic for IPackModbusSecurity.xaml.
	/// </summary>
	public partial class IPackModbusSecurity : UserControl
	{
		public IPackModbusSecurity()
		{
			InitializeComponent();
		}

		private void TextBox_TextChangedNumeric(object sender, TextChangedEventArgs e)
		{
			var textBox = (TextBox) sender;
			var filteredText = Utilities.RemoveInvalidNumberChars(textBox.Text);
			// Assigning only on a difference stops the re-raised TextChanged from looping.
			if (textBox.Text != filteredText)
			{
				textBox.Text = filteredText;
			}
		}

		private void NumericElevationTextBox_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			e.Handled = !Utilities.TextHasValidNumericValues(e.Text);
		}
	}
}
