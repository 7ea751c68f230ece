/*
 * Two handlers keep numeric text boxes valid: one rejects typed text before it is inserted, the
 * other strips invalid characters from text that changed anyway.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Device
{
	/// <summary>
	/// Interaction logic for IPackModbusConfig.xaml.
	/// </summary>
	public partial class IPackModbusConfig : UserControl
	{
		public IPackModbusConfig()
		{
			InitializeComponent();
		}

		private void TextBox_TextChangedNumeric(object sender, TextChangedEventArgs e)
		{
			var textBox = (TextBox) sender;
			var filteredText = Utilities.RemoveInvalidNumberChars(textBox.Text);
			// Writing back only when filtering removed something keeps the assignment from raising
			// TextChanged again in a loop.
			if (textBox.Text != filteredText)
			{
				textBox.Text = filteredText;
			}
		}

		private void NumericElevationTextBox_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			// Setting Handled to true discards the typed text, so it never reaches the box.
			e.Handled = !Utilities.TextHasValidNumericValues(e.Text);
		}
	}
}
