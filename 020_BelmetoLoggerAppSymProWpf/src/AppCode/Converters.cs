/*
 * Value converters for WPF bindings that turn a data store, a channel index, a channel-group name,
 * a data type and device connection state into visibility, enabled flags, brushes and colors. Each
 * Convert body runs inside a try/catch that reports the exception to
 * App.AnalyticsMonitor.TrackException and returns a fallback: null, false, white or the color
 * reached so far. The multi-value converters read their inputs by fixed array position, so the
 * order of bindings in XAML must match the indexes used here. ChannelToBrushConverter is not a
 * binding converter and is called directly with an int.
 */
using System;
using System.Globalization;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

using Telerik.Windows.Controls;
using Belmeto.SymProCommon;
using Belmeto.LoggerApp.Fleet.Repository.SymPro;
using System.Windows.Data;
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Telerik.Windows.Media.Imaging;
using Belmeto.Logger.Repository.SymphoniePro;



namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
  /// <summary>
  /// Converts when the dependency property IDataRepository has data or does not have dat
  /// </summary>
  [ValueConversion(typeof(IDataStore), typeof(System.Windows.Visibility))]
  public class DatabaseToVisibilityConverter : IValueConverter
  {
    /// <summary>
    /// When true, the has-data test is inverted before the visibility is chosen, so an element can
    /// be shown only while no store is loaded.
    /// </summary>
    public bool IsReversed { get; set; }
    /// <summary>
    /// Chooses Hidden instead of Collapsed for the not-shown case; Hidden keeps the element's
    /// layout space, Collapsed gives it up.
    /// </summary>
    public bool UseHidden { get; set; }

    /// <summary>
    /// Convert a data repository to a visibility
    /// </summary>
    /// <param name="value">IDataRepository</param>
    /// <param name="targetType">Visibility</param>
    /// <param name="parameter"></param>
    /// <param name="culture"></param>
    /// <returns></returns>
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      try
      {
        // Starts as "no data", so a null value ends up not shown unless IsReversed is set.
        var tempValue = false;

        if (value != null)
        {
          // Direct cast: a value that is not an IDataStore throws InvalidCastException, which the
          // catch turns into a null result.
          var dataStore = (IDataStore)value;
          // A store counts as having data only when its Descriptor exists and SiteFileIdentifier
          // holds non-whitespace text; a blank or whitespace identifier counts as empty.
          if (dataStore.Descriptor != null && !String.IsNullOrWhiteSpace(dataStore.Descriptor.SiteFileIdentifier))
          tempValue = true;
        }

        // Example: a store with an identifier, IsReversed true and UseHidden false gives tempValue
        // false, so Collapsed is returned.
        if(IsReversed)
          tempValue = !tempValue;
        if (tempValue)
          return System.Windows.Visibility.Visible;
        else
          return UseHidden ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Collapsed;
      }
      catch (Exception ex)
      {
        App.AnalyticsMonitor.TrackException(ex);
        // Null is returned instead of a Visibility when conversion fails.
        return null;
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }


    /// <summary>
    /// Converts the specified channel type to the corresponding color
    /// </summary>
    public class ChannelToBrushConverter
    {
        /// <summary>
        /// Conver to a SolidColorBrush by Channel
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public SolidColorBrush Convert(int value)
        {
            try
            {
                SolidColorBrush theBrush;
                // Maps the index to a palette slot: 0–7 use Windows8 entries 0–7, 8–15 use Arctic
                // entries 0–7, 16–23 use Arctic entries 0–7 again, and 24 and up use Arctic entry
                // value−24. Example: 18 gives Arctic entry 2. A negative index or one past the
                // palette's size throws, which the catch logs.
                if (value < 8)
                    theBrush = Telerik.Windows.Controls.ChartView.ChartPalettes.Windows8.GlobalEntries[value].Fill as SolidColorBrush;
                else if (value < 16)
                    theBrush = Telerik.Windows.Controls.ChartView.ChartPalettes.Arctic.GlobalEntries[value - 8].Fill as SolidColorBrush;
                else if (value < 24)
                    theBrush = Telerik.Windows.Controls.ChartView.ChartPalettes.Arctic.GlobalEntries[value - 16].Fill as SolidColorBrush;
                else
                    theBrush = Telerik.Windows.Controls.ChartView.ChartPalettes.Arctic.GlobalEntries[value - 24].Fill as SolidColorBrush;

                // A new brush is built from the palette color with opacity forced to 1, so the
                // caller never receives the palette's own brush object.
                if (theBrush != null)
                    return new SolidColorBrush { Color = theBrush.Color, Opacity = 1 };
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
            }
            // Reached when the entry's Fill is not a SolidColorBrush or when indexing failed.
            return null;
        }
    }

  /// <summary>
  /// Adjusts Avg, Min and Max based on channel types
  /// </summary>
  public class DataTypeNotVaneOrAdvancedToEnabledConverter : IMultiValueConverter
  {
    /// <summary>
    /// Adjusts Avg, Min and Max based on channel types
    /// </summary>
    /// <param name="values">DataType, isAdvancedUser</param>
    /// <param name="targetType"></param>
    /// <param name="parameter"></param>
    /// <param name="culture"></param>
    /// <returns></returns>
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // values[0] is the channel data type and values[1] is the advanced-user flag; fewer than two
      // values throws IndexOutOfRangeException, which the catch turns into false.
      try
      {
        // SymPro 4.51 US # 32 - Set the enabledestate for Avg,Min and Max to TRUE if isAdvancedUser is TRUE
        if (values[1] != null && values[1] != DependencyProperty.UnsetValue && System.Convert.ToBoolean(values[1]))
          return true;
    
        
        // Reached only when the advanced flag is missing, unset or false; a missing data type then
        // disables the control.
        if (values[0] == null || values[0] == DependencyProperty.UnsetValue)
          return false;

        Belmeto.SymProCommon.Enums.SVDataType q;

        // A boxed short cannot be unboxed straight into an enum type whose underlying type
        // differs, so it is unboxed as short first and then converted.
        if (values[0] is short)
        {
          q = (Belmeto.SymProCommon.Enums.SVDataType)((short)values[0]);
        }
        else
        {
          // Any other boxed type must be the enum itself or its exact underlying type, or the
          // unbox throws and the catch returns false.
          q = (Belmeto.SymProCommon.Enums.SVDataType)values[0];
        }

        // Only the Vane data type disables the control; every other data type enables it.
        if (q == Belmeto.SymProCommon.Enums.SVDataType.Vane)
          return false;
        else
          return true;
      }
      catch (Exception ex)  
      {
        App.AnalyticsMonitor.TrackException(ex);
        // Failures disable the control.
        return false;
      }
    }

    public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }

    /// <summary>
    /// Converts the specified channel type to the corresponding color
    /// </summary>
    public class ChannelTypeToBrushConverter : IValueConverter
    {
        /// <summary>
        /// Converts the specified channel type to the corresponding color
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // A non-string value becomes null and, unless a group lookup also yields null,
                // falls through to the white default.
                String channeltype = value as string;

                SolidColorBrush theBrush = null;
                Color theColor = Colors.White;

                // The input is compared against localized display text from App.GetUIString, so it
                // must be exactly the text the UI shows for that group in the current language.
                if (channeltype == App.GetUIString(Belmeto.SymProCommon.Enums.SVChannelGroup.Wind.GetResourceKeyID(), false))
                {
                    // If parsing does not yield a Color, theColor keeps its earlier value, which
                    // is white or the color from a previous match.
                    if (ColorConverter.ConvertFromString("#5CA1BE") is Color colorFromString)
                        theColor = colorFromString;
                    theBrush = new SolidColorBrush { Color = theColor, Opacity = 1 };
                }

                // The checks are independent ifs, not else-ifs, so when two groups resolve to the
                // same text the later check wins, with Pressure last.
                if (channeltype == App.GetUIString(Belmeto.SymProCommon.Enums.SVChannelGroup.Humidity.GetResourceKeyID(), false))
                {
                    if (ColorConverter.ConvertFromString("#A2A2A2") is Color colorFromString)
                        theColor = colorFromString;
                    theBrush = new SolidColorBrush { Color = theColor, Opacity = 1 };
                }

                if (channeltype == App.GetUIString(Belmeto.SymProCommon.Enums.SVChannelGroup.Direction.GetResourceKeyID(), false))
                {
                    if (ColorConverter.ConvertFromString("#81821F") is Color colorFromString)
                        theColor = colorFromString;
                    theBrush = new SolidColorBrush { Color = theColor, Opacity = 1 };
                }

                if (channeltype == App.GetUIString(Belmeto.SymProCommon.Enums.SVChannelGroup.Temperature.GetResourceKeyID(), false))
                {
                    if (ColorConverter.ConvertFromString("#E0AF3C") is Color colorFromString)
                        theColor = colorFromString;
                    theBrush = new SolidColorBrush { Color = theColor, Opacity = 1 };
                }

                if (channeltype == App.GetUIString(Belmeto.SymProCommon.Enums.SVChannelGroup.Data.GetResourceKeyID(), false))
                {
                    if (ColorConverter.ConvertFromString("#5A5C66") is Color colorFromString)
                        theColor = colorFromString;
                    theBrush = new SolidColorBrush { Color = theColor, Opacity = 1 };
                }

                if (channeltype == App.GetUIString(Belmeto.SymProCommon.Enums.SVChannelGroup.Pressure.GetResourceKeyID(), false))
                {
                    if (ColorConverter.ConvertFromString("#774053") is Color colorFromString)
                        theColor = colorFromString;
                    theBrush = new SolidColorBrush { Color = theColor, Opacity = 1 };
                }

                // Returns a fresh brush copied from the matched color with opacity 1.
                if (theBrush != null)
                    return new SolidColorBrush { Color = theBrush.Color, Opacity = 1 };
                // Unmatched or null group names get white.
                return new SolidColorBrush { Color = Colors.White, Opacity = 1 };
            }
            catch(Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
                // Null is returned instead of a brush when a lookup or parse throws.
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

  /// <summary>
  /// Converts the specified ConnectedDevice connection status to a label color
  /// </summary>
  public class ConnectionStatusToLabelColorConverter : IMultiValueConverter
  {
    /// <summary>
    /// Convert a ConnectedDevice to a color
    /// </summary>
    /// <param name="value">TelerikMetroTabItem</param>
    /// <param name="targetType">Brush</param>
    /// <param name="parameter"></param>
    /// <param name="culture"></param>
    /// <returns></returns>
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      try
      {
        // values[0] is a ConnectedDevicesManager and values[1] is a bool flag. Gray is chosen only
        // when the flag is true and the device status is not Active. Example: flag true with a
        // non-Active device gives gray; flag false gives white whatever the status.
        if (values[1] != DependencyProperty.UnsetValue && values[1] != null && (bool)values[1] &&
            values[0] != DependencyProperty.UnsetValue && values[0] != null && ((ConnectedDevicesManager)values[0]).ConnectionStatus != Belmeto.SymProCommon.Enums.ConnectionStatus.Active)
          return (new SolidColorBrush(System.Windows.Media.Colors.Gray)).Color;
      }
      catch (Exception ex)
      {
        App.AnalyticsMonitor.TrackException(ex);
      }

      // The result is a Color struct, not a Brush, so the binding target must accept a Color;
      // exceptions also fall through to white.
      return (new SolidColorBrush(System.Windows.Media.Colors.White)).Color;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }

  /// <summary>
  /// Converts the specified ConnectedDevice connection status to a label color
  /// </summary>
  public class DeviceTablLabelToFillColorConverter : IMultiValueConverter
  {
    /// <summary>
    /// Convert a ConnectedDevice to a color
    /// </summary>
    /// <param name="value">TelerikMetroTabItem</param>
    /// <param name="targetType">Brush</param>
    /// <param name="parameter"></param>
    /// <param name="culture"></param>
    /// <returns></returns>
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Gray remains the result when values[3] is true and no device is bound, or when an
      // exception occurs before any other color is assigned.
      var theColor = new SolidColorBrush(System.Windows.Media.Colors.Gray);
      try
      {
        // values[0] and values[1] are compared as strings, values[2] is a ConnectedDevicesManager
        // and values[3] is a bool. When values[3] is false the device state is ignored and the
        // label starts white.
        if (values[3] != DependencyProperty.UnsetValue && values[3] != null && !(bool)values[3])
        {
          theColor = new SolidColorBrush(System.Windows.Media.Colors.White);
          // The "as string" comparison turns non-strings and nulls into null, so two null or
          // non-string inputs compare equal and yield black.
          if (values[0] != DependencyProperty.UnsetValue && values[1] != DependencyProperty.UnsetValue && (values[0] as string) == (values[1] as string))
            theColor = new SolidColorBrush(System.Windows.Media.Colors.Black);
        }
        else if (values[2] != DependencyProperty.UnsetValue && values[2] != null)
        {
          var dev = (ConnectedDevicesManager)values[2];
          // Example: a device that is not Active but has CachedData.Available gives white, then
          // black if the two strings match; with neither condition it stays gray unless the
          // strings match.
          if (dev.ConnectionStatus == Belmeto.SymProCommon.Enums.ConnectionStatus.Active || dev.CachedData.Available)
            theColor = new SolidColorBrush(System.Windows.Media.Colors.White);
          if (values[0] != DependencyProperty.UnsetValue && values[1] != DependencyProperty.UnsetValue && (values[0] as string) == (values[1] as string))
            theColor = new SolidColorBrush(System.Windows.Media.Colors.Black);
        }
      }
      catch (Exception ex)
      {
        App.AnalyticsMonitor.TrackException(ex);
      }
      // Only the brush's Color is returned.
      return theColor.Color;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }

  /// <summary>
  /// Converts the specified ConnectedDevice connection status to a label color
  /// </summary>
  public class SelectedDeviceTabToFillColorConverter : IMultiValueConverter
  {
    /// <summary>
    /// Convert a ConnectedDevice to a color
    /// </summary>
    /// <param name="value">TelerikMetroTabItem</param>
    /// <param name="targetType">Brush</param>
    /// <param name="parameter"></param>
    /// <param name="culture"></param>
    /// <returns></returns>
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Uses the same input layout and branch order as DeviceTablLabelToFillColorConverter; only
      // the color for matching strings differs.
      var theColor = new SolidColorBrush(System.Windows.Media.Colors.Gray);
      try
      {
        if (values[3] != DependencyProperty.UnsetValue && values[3] != null && !(bool)values[3])
        {
          theColor = new SolidColorBrush(System.Windows.Media.Colors.White);
          // Matching strings get a fixed hex color parsed by BrushConverter instead of black; the
          // cast assumes the parser returns a SolidColorBrush.
          if (values[0] != DependencyProperty.UnsetValue && values[1] != DependencyProperty.UnsetValue && (values[0] as string) == (values[1] as string))
            theColor = (SolidColorBrush)(new BrushConverter().ConvertFrom("#097591"));
        }
        else if (values[2] != DependencyProperty.UnsetValue && values[2] != null)
        {
          var dev = (ConnectedDevicesManager)values[2];
          // Either an Active connection or available cached data is enough to lift the color from
          // gray to white.
          if (dev.ConnectionStatus == Belmeto.SymProCommon.Enums.ConnectionStatus.Active || dev.CachedData.Available)
            theColor = new SolidColorBrush(System.Windows.Media.Colors.White);
          if (values[0] != DependencyProperty.UnsetValue && values[1] != DependencyProperty.UnsetValue && (values[0] as string) == (values[1] as string))
            theColor = (SolidColorBrush)(new BrushConverter().ConvertFrom("#097591"));
        }
      }
      catch (Exception ex)
      {
        App.AnalyticsMonitor.TrackException(ex);
      }
      return theColor.Color;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }

  /// <summary>
  /// Converts the specified ConnectedDevice connection status to a label color
  /// </summary>
  public class IpackTablLabelToFillColorConverter : IMultiValueConverter
  {
    /// <summary>
    /// Convert a ConnectedDevice to a color
    /// </summary>
    /// <param name="value">TelerikMetroTabItem</param>
    /// <param name="targetType">Brush</param>
    /// <param name="parameter"></param>
    /// <param name="culture"></param>
    /// <returns></returns>
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Uses the same input layout as the other tab-label converters, but with a stricter device
      // test.
      var theColor = new SolidColorBrush(System.Windows.Media.Colors.Gray);
      try
      {
        if (values[3] != DependencyProperty.UnsetValue && values[3] != null && !(bool)values[3])
        {
          theColor = new SolidColorBrush(System.Windows.Media.Colors.White);
          if (values[0] != DependencyProperty.UnsetValue && values[1] != DependencyProperty.UnsetValue && (values[0] as string) == (values[1] as string))
            theColor = new SolidColorBrush(System.Windows.Media.Colors.Black);
        }
        else if (values[2] != DependencyProperty.UnsetValue && values[2] != null)
        {
          var dev = (ConnectedDevicesManager)values[2];
          // White requires both an Active connection and IPackPresent(); cached data is not
          // considered, so a disconnected device stays gray unless the strings match.
          if (dev.ConnectionStatus == Belmeto.SymProCommon.Enums.ConnectionStatus.Active && dev.IPackPresent())
            theColor = new SolidColorBrush(System.Windows.Media.Colors.White);
          if (values[0] != DependencyProperty.UnsetValue && values[1] != DependencyProperty.UnsetValue && (values[0] as string) == (values[1] as string))
            theColor = new SolidColorBrush(System.Windows.Media.Colors.Black);
        }
      }
      catch (Exception ex)
      {
        App.AnalyticsMonitor.TrackException(ex);
      }
      // A thrown IPackPresent or cast leaves whichever color was set before the failure.
      return theColor.Color;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}
