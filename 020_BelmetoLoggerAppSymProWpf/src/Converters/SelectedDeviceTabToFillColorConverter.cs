/*
 * Multi-value converter that picks a device tab's fill color from four bound values: values[0] and
 * values[1] are strings compared to detect selection, values[2] is a ConnectedDevicesManager, and
 * values[3] is a flag whose false value skips the device check. The color is gray by default,
 * white when the tab is usable, and the #097591 shade when the two strings match. Only the brush's
 * Color is returned. On any exception the error goes to the analytics monitor and the color
 * reached so far is returned.
 */
using System;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows;
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Models;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
	public class SelectedDeviceTabToFillColorConverter : IMultiValueConverter
	{
        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			SolidColorBrush returnBrush = new SolidColorBrush(Colors.Gray);

            try
            {
                // A false flag makes the tab white whatever the device state; a null or unset flag
                // falls through to the device branch.
                if (values[3] != DependencyProperty.UnsetValue && values[3] != null && (bool)values[3] == false)
                {
                    returnBrush = new SolidColorBrush(Colors.White);

                    if (values[0] != DependencyProperty.UnsetValue && values[1] != DependencyProperty.UnsetValue
                        && (values[0] as String) == (values[1] as String))
                    {
                        returnBrush = (SolidColorBrush)(new BrushConverter().ConvertFrom("#097591"));
                    }
                }
                else if (values[2] != DependencyProperty.UnsetValue && values[2] != null)
                {
                    ConnectedDevicesManager device = (ConnectedDevicesManager)(values[2]);
                    // The device counts as usable when it is online or has cached data available.
                    if (device.ConnectionStatus == ConnectionStatus.ONLINE || device.CachedData.Available)
                    {
                        returnBrush = new SolidColorBrush(Colors.White);                               
                    }

                    // Selection is checked after availability, so a selected tab gets the accent
                    // shade even when its device is offline.
                    if (values[0] != DependencyProperty.UnsetValue && values[1] != DependencyProperty.UnsetValue
                        && (values[0] as String) == (values[1] as String))
                    {
                        returnBrush = (SolidColorBrush)(new BrushConverter().ConvertFrom("#097591"));
                    }
                }
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
            }

			return returnBrush.Color;
		}

		public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new System.NotImplementedException();
		}
	}
}
