using Belmeto.LoggerApp.SymPro.Wpf.Controls.Site;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.SymProCommon;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Device
{
    /// <summary>
    /// Interaction logic for DeviceLocation.xaml
    /// </summary>
    public partial class DeviceLocation : UserControl
	{
		private readonly Map _mapContent;
		private readonly Grid _noMapContent;

		#region Public functions
		public DeviceLocation()
		{
			this.InitializeComponent();
			_mapContent = new Map();
			// Both contents are built once and swapped, so the map is not rebuilt each time
			// availability changes.
			_noMapContent = Map.CreateNoMapMessageElement();

			this.Loaded += this.OnLoaded;
			// This subscribes to a static event and is never removed, so the event keeps this
			// control alive and LoadMap can run while it is not loaded.
			InternetAvailability.AvailabilityChanged += InternetAvailability_AvailabilityChanged;
		}
		#endregion

		#region Private functions
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			LoadMap();
		}
		private void LoadMap()
		{
			if (InternetAvailability.IsInternetAvailable())
			{
				DeviceMap.Content = _mapContent;
			}
			else
			{
				DeviceMap.Content = _noMapContent;
			}
		}

		private void InternetAvailability_AvailabilityChanged()
		{
			// The availability event may be raised off the UI thread, so the content change is
			// posted to the dispatcher.
			this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(LoadMap));
		}

		/// <summary>
		/// For the latitude and longitude text boxes, only allow numerical characters to be entered.
		/// </summary>
		private void NumericTextBox_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			e.Handled = !Utilities.TextHasValidNumericValuesCulture(e.Text, true);
		}
		/// <summary>
		/// For the Elevation text box, only allow numerical characters to be entered.
		/// </summary>
		private void NumericElevationTextBox_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			e.Handled = !Utilities.TextHasValidNumericValuesCulture(e.Text, true);
		}

		/// <summary>
		/// Update the map if the longitude or latitude values change
		/// </summary>
		private async void LatLong_LostFocusAsync(object sender, RoutedEventArgs e)
		{
			// The offline editor holds its own device view model, so the map is updated on
			// whichever model is being shown.
			if (!SymProAppContext.Instance.IsShowingOfflineEditor)
			{
				await SymProAppContext.Instance.GetDeviceViewModel().UpdateMapFromCurrentValuesAsync();
			}
			else
			{
				await SymProAppContext.Instance.GetOfflineEditorViewModel().DeviceViewModel.UpdateMapFromCurrentValuesAsync();
			}
		}

		/// <summary>
		/// If the Elevation value is proper, then format it nicely.
		/// </summary>
		private void Elevation_LostFocus(object sender, RoutedEventArgs e)
		{
			if (!string.IsNullOrEmpty(ElevationUpDown.Text))
			{
				try
				{
					// Parsing and writing back both use the current culture, so the text keeps
					// the decimal separator the user typed.
					double elevationValue = double.Parse(ElevationUpDown.Text, CultureInfo.CurrentCulture);
					ElevationUpDown.Text = elevationValue.ToString(CultureInfo.CurrentCulture);
				}
				catch
				{ } // Getting the value has failed, well will just leave the contents as is.
			}

		}
		/// <summary>
		/// Remove non-printable characters
		/// </summary>
		private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			var textBox = (TextBox)sender;
			string inString = textBox.Text;
			string outString = Utilities.RemoveUnicodeValues(inString);
			// Text is only assigned when something changed, so TextChanged does not fire again
			// after each keystroke.
			if (inString != outString) 
				textBox.Text = outString;
		}

		/// <summary>
		/// Remove characters that are not valid in a number
		/// </summary>
		private void TextBox_TextChangedNumeric(object sender, TextChangedEventArgs e)
		{
			var textBox = (TextBox)sender;
			string inString = textBox.Text;
			string outString = Utilities.RemoveInvalidNumberCharsCulture(inString);
			if (inString != outString)
			{
				textBox.Text = outString;
				// After the text is replaced the caret is put at the offset of the last change, so
				// it does not jump to the start.
				foreach (TextChange change in e.Changes)
				{
					// Setting Text raises TextChanged again, but the cleaned text no longer
					// differs, so it goes no further.
					textBox.CaretIndex = change.Offset;
				}
			}
		}

		/// <summary>
		/// When a change is requested from the lat/long, update the map
		/// </summary>
		private async void RadContextMenu_ItemClickAsync(object sender, Telerik.Windows.RadRoutedEventArgs e)
		{
			if (!SymProAppContext.Instance.IsShowingOfflineEditor)
			{
				await SymProAppContext.Instance.GetDeviceViewModel().UpdateMapFromCurrentValuesAsync();
			}
			else
			{
				await SymProAppContext.Instance.GetOfflineEditorViewModel().DeviceViewModel.UpdateMapFromCurrentValuesAsync();
			}
		}

		#endregion
	}
}
