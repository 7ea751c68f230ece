/*
 * Combines two bound values into a bool. `values[0]` is a `ConnectedDevicesManager` and
 * `values[1]` is a bool flag. The result is true when the flag is explicitly false, or when the
 * device is Active or has cached data available. Unset or null inputs and caught exceptions give
 * false.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Belmeto.LoggerApp.SymPro.Managers;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
	/// <summary>
	/// Converts connection status to a bool
	/// </summary>
	public class ConnectionStatusToBoolConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter,
							  System.Globalization.CultureInfo culture)
		{
			bool returnValue = false;

			try
			{
				// An explicit false in `values[1]` returns true at once, before the manager is
				// looked at.
				if (values[1] != DependencyProperty.UnsetValue && values[1] != null && !(bool)values[1])
				{
					return true;
				}

				if (values[0] != DependencyProperty.UnsetValue && values[0] != null)
				{
					var fConnectedDevicesManager = (ConnectedDevicesManager)values[0];

					// The `||` short-circuits, so an Active device returns true without reading
					// `CachedData`. Otherwise a null `CachedData` throws, is logged, and the
					// result stays false.
					if (fConnectedDevicesManager.ConnectionStatus == ConnectionStatus.Active ||
						fConnectedDevicesManager.CachedData.Available)
					{
						returnValue = true;
					}
				}
			}
			catch (Exception ex)
			{
				App.AnalyticsMonitor.TrackException(ex);
			}

			return returnValue;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
									System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
