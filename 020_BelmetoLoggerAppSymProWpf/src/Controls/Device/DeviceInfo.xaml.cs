using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.SymProCommon;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Device
{
	/// <summary>
	/// Interaction logic for DeviceInfo.xaml
	/// </summary>
	public partial class DeviceInfo : UserControl
	{
		#region Public functions
		public DeviceInfo()
		{
			InitializeComponent();
		}
		#endregion

		#region Private functions

		/// <summary>
		/// When leaving a textbox, update the data source.
		/// </summary>
		private void LostKeyboardFocusHandler(object sender, RoutedEventArgs e)
		{
			if (sender is TextBox)
			{
				var bindingExpression = (sender as TextBox).GetBindingExpression(TextBox.TextProperty);
				if (bindingExpression != null)
				{
					bindingExpression.UpdateSource();
				}
			}
		}

		/// <summary>
		/// Remove non-ASCII characters
		/// </summary>
		private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			var textBox = (TextBox)sender;
			int pos = 0;
			// Length is read again on each pass because removal shortens the text; the index only
			// advances when nothing was removed.
			while (pos < textBox.Text.Length)
			{
				if (textBox.Text[pos] >= 128)
				{
					// Each assignment raises TextChanged again, and that nested call finds nothing
					// left above 127 to remove.
					textBox.Text = textBox.Text.Remove(pos, 1);
				}
				else
				{
					pos++;
				}
			}
		}

		/// <summary>
		/// For the serial number text box, only allow numerical characters to be entered.
		/// </summary>
		private void NumericTextBox_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			// Marking the input handled drops the whole composition if any character is not 0 to
			// 9, so pasted or multi-character input is taken all or nothing.
			e.Handled = !IsTextAllowed(e.Text);
		}

		private static bool IsTextAllowed(string text)
		{
			// Regex that matches disallowed text
			Regex regex = new Regex("[^0-9]");
			// An empty string does not match and is allowed.
			return !regex.IsMatch(text);
		}
		#endregion
	}
}
