/*
 * Multi-binding converter that picks a Color for an i-Pack tab label from four inputs: two values
 * compared as strings, a ConnectedDevicesManager and a flag. The default is Gray. The label turns
 * White when the flag in slot 3 is explicitly false, or otherwise when the manager reports an
 * Active connection with an i-Pack present. In either branch, equal strings in slots 0 and 1 turn
 * it Black. An exception is tracked and leaves whatever color was chosen before it.
 */
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Models;
using static Belmeto.SymProCommon.Enums;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
    public class IpackTablLabelToFillColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {

            SolidColorBrush solidColor = new SolidColorBrush(Colors.Gray);
            try
            {
                // An explicit false flag skips the manager entirely. An unset or null flag falls
                // through to the manager branch.
                if (values[3] != DependencyProperty.UnsetValue && values[3] != null && !(bool)values[3])
                {
                    solidColor = new SolidColorBrush(Colors.White);
                    // Both sides are converted with as. Two non-string values therefore compare as
                    // null == null and also give Black.
                    if (values[0] != DependencyProperty.UnsetValue &&
                        values[1] != DependencyProperty.UnsetValue &&
                        (values[0] as string == values[1] as string))
                    {
                        solidColor = new SolidColorBrush(Colors.Black);
                    }
                }
                else if (values[2] != DependencyProperty.UnsetValue && values[2] != null)
                {
                    ConnectedDevicesManager cdm = (ConnectedDevicesManager)values[2];
                    if (cdm.ConnectionStatus == ConnectionStatus.Active && cdm.IPackPresent())
                        solidColor = new SolidColorBrush(Colors.White);

                    if (values[0] != DependencyProperty.UnsetValue &&
                        values[1] != DependencyProperty.UnsetValue &&
                        (values[0] as string == values[1] as string))
                    {
                        solidColor = new SolidColorBrush(Colors.Black);
                    }
                }
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
            }
            // Returns the Color, not the brush, so the binding target must accept a Color.
            return solidColor.Color;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
