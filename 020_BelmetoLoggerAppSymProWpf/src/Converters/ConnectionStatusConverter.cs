/*
 * Builds a status text from a `CommonDescriptor`'s `LastConnection` automation flags. It shows the
 * running status, or a completed or failed message once automation has finished. Otherwise, and
 * for unset or non-descriptor values, it returns an empty string.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
	public class ConnectionStatusConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			string returnValue = string.Empty;

			// WPF passes `DependencyProperty.UnsetValue` when a binding has no value yet, and that
			// case yields the empty string.
			if (value != DependencyProperty.UnsetValue)
			{
				try
				{
					var fDescriptor = value as Belmeto.SymProCommon.Objects.CommonDescriptor;
					if (fDescriptor != null && fDescriptor.LastConnection != null)
					{
						// While automation is running, the current status text is shown. The
						// generic running text is used when that status is null or empty.
						if (fDescriptor.LastConnection.AutomationRunning)
						{
							returnValue = string.IsNullOrEmpty(fDescriptor.LastConnection.AutomationCurrentStatus)
											  ? App.GetUIString("AutomationRunning")
											  : fDescriptor.LastConnection.AutomationCurrentStatus;
						}

						// This check needs `AutomationRunning` to be false, so at most one of the
						// two blocks assigns text. `AutomationError` chooses the failed message
						// over the completed message.
						if (fDescriptor.LastConnection.AutomationHasCompleted && !fDescriptor.LastConnection.AutomationRunning)
						{
							returnValue = App.GetUIString(fDescriptor.LastConnection.AutomationError
															  ? "AutomatedActionFailed"
															  : "AutomationActionCompleted");
						}
					}
				}
				catch (Exception ex)
				{
					App.AnalyticsMonitor.TrackException(ex);
				}
			}

			return returnValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter,
						  System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
