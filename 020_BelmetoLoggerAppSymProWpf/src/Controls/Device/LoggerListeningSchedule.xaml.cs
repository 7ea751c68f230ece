/*
 * Shows times on a 24-hour clock and links the frequency and duration selections, clearing each
 * one's stale validation error when the other updates its source.
 */
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Device
{
	/// <summary>
	/// Interaction logic for LoggerListeningSchedule.xaml.
	/// </summary>
	public partial class LoggerListeningSchedule : UserControl
	{
		public LoggerListeningSchedule()
		{
			InitializeComponent();
			// This culture renders times as HH:mm, e.g. 14:30 rather than 2:30 PM.
			TimePicker.Culture = new CultureInfo("en-US")
			{
				DateTimeFormat = { ShortTimePattern = "HH:mm" }
			};
		}

		private void FrequencyComboBox_OnSourceUpdated(object sender, DataTransferEventArgs e)
		{
			// SourceUpdated is a routed event, so this check ignores updates raised by other
			// bindings.
			if (Equals(FrequencyComboBox, e.TargetObject))
			{
				// Pushes the picker's time to its source again after the frequency changes;
				// nothing happens if no binding exists.
				TimePicker.GetBindingExpression(Telerik.Windows.Controls.RadDateTimePicker.SelectedTimeProperty)
					?.UpdateSource();
				if (DurationComboBox != null)
				{
					System.Windows.Controls.Validation.ClearInvalid(
						DurationComboBox.GetBindingExpression(ComboBox.SelectedValueProperty));
				}
			}
		}

		private void DurationComboBox_OnSelectionUpdated(object sender, DataTransferEventArgs e)
		{
			if (Equals(DurationComboBox, e.TargetObject))
			{
				if (FrequencyComboBox != null)
				{
					System.Windows.Controls.Validation.ClearInvalid(
						FrequencyComboBox.GetBindingExpression(ComboBox.SelectedValueProperty));
				}
			}
		}
	}
}
