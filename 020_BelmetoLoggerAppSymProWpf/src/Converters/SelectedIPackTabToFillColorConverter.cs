/*
 * Multi-value converter that picks an IPack tab's fill color from the same four values as the
 * device-tab converter: two strings compared for selection, a ConnectedDevicesManager, and a flag.
 * Gray is the default. A false flag gives white without looking at the device. Otherwise the tab
 * is white only when the device status is Active and it reports an IPack present. A string match
 * always yields the #097591 shade. Exceptions are reported and leave the color reached so far.
 */
using System;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows;
using Belmeto.LoggerApp.SymPro.Managers;
using static Belmeto.SymProCommon.Enums;
using Belmeto.LoggerApp.SymPro.Models;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
	public class SelectedIPackTabToFillColorConverter : IMultiValueConverter
	{
        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			SolidColorBrush returnBrush = new SolidColorBrush(Colors.Gray);
            try
            {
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
                    // Both conditions are required, so an Active device without an IPack keeps the
                    // tab gray.
                    if (device.ConnectionStatus == ConnectionStatus.Active && device.IPackPresent())
                    {
                        returnBrush = new SolidColorBrush(Colors.White);
                    }

                    // Selection overrides availability: a selected tab gets the accent shade even
                    // while its color would otherwise be gray.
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
