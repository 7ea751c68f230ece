/*
 * Window asking for a passphrase and a hex key; OK copies both text boxes into Passphrase and
 * HexKey, Cancel blanks them and sets Canceled, and both then close the window. Callers read the
 * properties after it closes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MahApps.Metro.Controls;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels;

namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs
{
	/// <summary>
	/// Interaction logic for QVEncryptionPrompt.xaml
	/// </summary>
	public partial class QVEncryptionPrompt : MetroWindow
	{
        public QVEncryptionPrompt()
            : base()
        {
            InitializeComponent();
            Canceled = false;
        }
		
		public string Passphrase { get; set; }

		public string HexKey { get; set; }

        public bool Canceled { get; private set; }

		private void ButtonCancel_Click( object sender, RoutedEventArgs e )
		{
			Passphrase = string.Empty;
			HexKey = string.Empty;
			Canceled = true;
			Close( );
		}

		private void ButtonOK_Click( object sender, RoutedEventArgs e )
		{
			Passphrase = TxtPassphrase.Text;
			HexKey = TextBoxHexKey.Text;
			Close( );
		}

		/// <summary>
		/// Strips every non-hex character after each edit, for example "1g2F" becomes "12F", and
		/// moves the caret to the end. Writing Text raises this handler again, but the text is then
		/// unchanged, so it stops there.
		/// </summary>
		private void TextBoxHexKey_TextChanged( object sender, TextChangedEventArgs e )
		{
			string filteredText = string.Empty;
			string hex = TextBoxHexKey.Text;
			string validcharacters = "0123456789ABCDEFabcdef";
			for( int i = 0; i < hex.Length; i++ )
			{
				var c = hex[ i ];
				if( validcharacters.Contains( c ) )
					filteredText += c;
			}
			if( filteredText != TextBoxHexKey.Text )
			{
				TextBoxHexKey.Text = filteredText;
				TextBoxHexKey.SelectionStart = TextBoxHexKey.Text.Length;
			}
		}

		private void MetroWindow_Loaded( object sender, RoutedEventArgs e )
		{
			TxtPassphrase.Focus( );
		}
	}
}
