using Belmeto.LoggerApp.SymPro.Interfaces;
using static Belmeto.SymProCommon.Enums;
using System;
using System.Windows;
using System.Windows.Data;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    /// <summary>
    /// Return visibility of controls based upon connected status of ConnectedDevicesManager.
    /// </summary>
    public class ConnectedDevicesToCachedVisibilityConverter : IValueConverter
    {

        #region Properties

        /// <summary>
        /// Reverse logical sense of action.
        /// </summary>
        public bool IsReversed { get; set; }

        /// <summary>
        /// Return hidden, if set to false, return collapsed if control is not visible (false only).
        /// </summary>
        public bool UseHidden { get; set; }

        #endregion Properties

        #region IValueConverter implementation

        /// <summary>
        /// Convert form value in underlying object to property in dependency object.
        /// </summary>
        /// <param name="connectedDevicesManagerValue">Dependency Property binding to value.</param>
        /// <param name="targetType">Type to create, if needed.</param>
        /// <param name="parameter">Optional parameter used to pass additional parameters.</param>
        /// <param name="culture">Local being used.</param>
        /// <returns>Dependency Property value. Returns Visible if cached data is available and the device is not connected.</returns>
        public object Convert(object connectedDevicesManagerValue, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // The outer try only guards the reversal and return; the inner try swallows a failed
            // cast, so a null or wrong-typed binding value is treated as not visible.
            try
            {
                bool isVisible = false;
                try
                {
                    // A null value throws here on member access and is caught by the empty catch
                    // below, leaving isVisible false.
                    IConnectedDevicesManager connectDevs = (IConnectedDevicesManager)connectedDevicesManagerValue;
                    // Visible only when cached data exists, is available and the device is not
                    // connected; the null check comes first so Available is never read on null.
                    if (connectDevs.CachedData != null && connectDevs.CachedData.Available && 
                                                                connectDevs.ConnectionStatus != ConnectionStatus.Active)
                    {
                        isVisible = true;
                    }
                }
                catch { }


                // Reversal is applied after the inner catch, so a failed cast with IsReversed set
                // gives Visible.
                if (IsReversed)
                {
                    isVisible = !isVisible;
                }

                if (isVisible)
                {
                    return Visibility.Visible;
                }
            }
            catch (Exception ex1)
            {
                App.AnalyticsMonitor.TrackException(ex1);
                return null;
            }

            // Reached both for not visible and after no return in the try; Hidden keeps layout
            // space, Collapsed removes it.
            if (UseHidden)
            {
                return Visibility.Hidden;
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion IValueConverter implementation
    }
}
