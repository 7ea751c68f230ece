/*
 * WPF binding helpers for a logger settings UI. Value converters turn connection descriptors and a
 * "logger local time" flag into date, battery and listening-schedule text, header labels and
 * status strings. A visibility converter combines connection status with a flag. Enum reflection
 * helpers and validation rules make comm-settings fields required, or check frequency against
 * duration, depending on other settings in the bound view model. Converters catch their own
 * exceptions, report them to App.AnalyticsMonitor and return a fallback. Validation rules log
 * exceptions to their own MessageLogger and report the field as invalid.
 */
using MahApps.Metro.Controls;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro.AppCode;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Ini;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Interfaces;
using Belmeto.SymProCommon.Objects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Duration = Belmeto.SymProCommon.Duration;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    #region Last Connection Converters

    /// <summary>
    /// Builds the last-connection column header: the "LastConnection" text plus a second line
    /// naming the time base selected by the bound flag. A value that Convert.ToBoolean cannot parse
    /// is tracked, and the header is returned without the second line.
    /// </summary>
    public class LastConnectionHeaderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            var returnText = App.GetUIString("LastConnection");

            try
            {
                // System.Convert is fully qualified because the method itself is named Convert. A
                // null value converts to false, so an unbound flag shows the PC-local-time label.
                if (System.Convert.ToBoolean(value, CultureInfo.InvariantCulture))
                {
                    returnText += string.Format("\r\n({0})", App.GetUIString("LoggerLocalTime"));
                }
                else
                {
                    returnText += string.Format("\r\n({0})", App.GetUIString("PcLocalTime"));
                }
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
            }

            return returnText;
        }

        /// <summary>
        /// Only one-way bindings are supported; any write-back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Expects values[0] as a CommonDescriptor, values[1] as the logger-local-time flag and
    /// values[2] as an optional LoggerManager. Returns a "yyyy-MM-dd HH:mm" timestamp, optionally
    /// followed by a battery line. Returns an empty string when a guard fails or an exception is
    /// caught.
    /// </summary>
    public class LastConnectionConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter,
            CultureInfo culture)
        {
            var returnValue = string.Empty;
            try
            {
                // Only the first two values are checked against UnsetValue. values[2] is read with
                // "as", so UnsetValue or any non-LoggerManager becomes null and the stored battery
                // reading is used instead. An array shorter than three throws, is caught, and
                // yields an empty string.
                if (values[0] != DependencyProperty.UnsetValue && values[1] != DependencyProperty.UnsetValue)
                {
                    var commonDescriptor = values[0] as CommonDescriptor;
                    var convert = System.Convert.ToBoolean(values[1], CultureInfo.InvariantCulture);
                    var loggerManager = values[2] as LoggerManager;

                    // Location is required even when the PC-local branch, which never reads it,
                    // will run.
                    if (commonDescriptor != null
                        && commonDescriptor.Location != null
                        && commonDescriptor.LastConnection != null)
                    {
                        if (commonDescriptor.LastConnection.Start.HasValue)
                        {
                            if (convert)
                            {
                                // logger's local time
                                var hours = System.Convert.ToInt32(commonDescriptor.Location.TimeZoneOffset);
                                // Splits the fractional-hour offset into whole hours and a minute
                                // remainder. Convert.ToInt32 rounds half to even, so the remainder
                                // can be negative. For example, 5.5 gives hours 6 and minutes -30,
                                // and the TimeSpan normalises to 5:30. An offset of 8.5 gives 8
                                // and 30.
                                var minutes = System.Convert.ToInt32((commonDescriptor.Location.TimeZoneOffset - hours) * 60);
                                var span = new TimeSpan(hours, minutes, 0);
                                // The offset is added to the stored Start as is, without reference
                                // to its DateTimeKind.
                                returnValue = ((commonDescriptor.LastConnection.Start.Value) + span).ToString("yyyy-MM-dd HH:mm");
                            }
                            else
                            {
                                // pc's local time
                                var timeStamp = commonDescriptor.LastConnection.Start.GetValueOrDefault();
                                // ToLocalTime treats an Unspecified kind as UTC and leaves a Local
                                // kind unchanged.
                                timeStamp = timeStamp.ToLocalTime();
                                returnValue = timeStamp.ToString("yyyy-MM-dd HH:mm");
                            }

                            // A live LoggerManager takes precedence over the battery value stored
                            // with the last connection. Either battery line is only added when
                            // Start has a value.
                            if (loggerManager != null)
                            {
                                var mainBattery = (float)loggerManager.Descriptor.BatteryVoltage;
                                // "n1" gives one decimal place with the current culture's
                                // separators.
                                returnValue += string.Format("\r\n{0} {1}", mainBattery.ToString("n1"), App.GetUIString("VoltsAbbrev"));
                            }
                            else if (commonDescriptor.LastConnection.MainBattery.HasValue)
                            {
                                // The stored MainBattery is divided by 10 to give volts: 123
                                // becomes 12.3, shown as "12.3".
                                var mainBattery = commonDescriptor.LastConnection.MainBattery.Value/10f;
                                returnValue += string.Format("\r\n{0} {1}", mainBattery.ToString("n1"),
                                    App.GetUIString("VoltsAbbrev"));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
            }

            return returnValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Maps the last connection's automation flags to a status string. A running automation shows
    /// its current status text, or a generic running text when that is empty. A completed,
    /// non-running automation shows the failed or completed text. Otherwise, or for a null
    /// descriptor, it returns an empty string.
    /// </summary>
    public class ConnectionStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            var returnValue = string.Empty;


            if (value != DependencyProperty.UnsetValue)
            {
                try
                {
                    var commonDescriptor = value as CommonDescriptor;

                    if (commonDescriptor != null && commonDescriptor.LastConnection != null)
                    {
                        if (commonDescriptor.LastConnection.AutomationRunning)
                        {
                            if (string.IsNullOrEmpty(commonDescriptor.LastConnection.AutomationCurrentStatus))
                            {
                                returnValue = App.GetUIString("AutomationRunning");
                            }
                            else
                            {
                                returnValue = commonDescriptor.LastConnection.AutomationCurrentStatus;
                            }
                        }

                        // The !AutomationRunning check keeps this from overriding the running text
                        // when both flags are set.
                        if (commonDescriptor.LastConnection.AutomationHasCompleted && 
                            !commonDescriptor.LastConnection.AutomationRunning)
                        {
                            returnValue = commonDescriptor.LastConnection.AutomationError ? 
                                App.GetUIString("AutomatedActionFailed") :
                                App.GetUIString("AutomationActionCompleted");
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
            CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }


    #endregion

    #region Next Connection Converters

    /// <summary>
    /// Expects values[0] as a ConnectedDevicesManager, values[1] as a ConnectionDescriptor,
    /// values[2] as the logger-local-time flag and values[3] as the logger's time-zone offset in
    /// hours. Produces the next-connection timestamp plus a protocol line, a locked or
    /// none-expected text, or an empty string.
    /// </summary>
    public class NextConnectionConverter: IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter,
            CultureInfo culture)
        {
            var returnValue = string.Empty;
            try
            {
                if (values[0] != DependencyProperty.UnsetValue && 
                    values[1] != DependencyProperty.UnsetValue &&
                    values[2] != DependencyProperty.UnsetValue && 
                    values[3] != DependencyProperty.UnsetValue)
                {
                    // values[0] is a direct cast: anything other than null or a
                    // ConnectedDevicesManager throws and reaches the catch below.
                    var connectedDevicesManager = (ConnectedDevicesManager) values[0];
                    var connectionDescriptor = values[1] as ConnectionDescriptor;
                    var convert = System.Convert.ToBoolean(values[2], CultureInfo.InvariantCulture);
                    // No culture is passed, so a string offset is parsed with the current culture.
                    // A null offset converts to 0.
                    var tzOffSet = System.Convert.ToDecimal(values[3]);

                    if (connectionDescriptor != null && connectionDescriptor.Start != null)
                    {
                        if (convert)
                        {
                            // logger's local time
                            var hours = System.Convert.ToInt32(tzOffSet);
                            // Same split as in LastConnectionConverter: an offset of -3.5 gives
                            // hours -4 and minutes 30, which is -3:30.
                            var minutes = System.Convert.ToInt32((tzOffSet - hours)*60);
                            var span = new TimeSpan(hours, minutes, 0);
                            returnValue = ((connectionDescriptor.Start.Value) + span).ToString("yyyy-MM-dd HH:mm");
                        }
                        else
                        {
                            // pc's local time
                            var timeStamp = connectionDescriptor.Start.GetValueOrDefault();
                            timeStamp = timeStamp.ToLocalTime();
                            returnValue = timeStamp.ToString("yyyy-MM-dd HH:mm");
                        }

                        // non-scheduled connection
                        if (connectionDescriptor.Protocol == SVConnectionProtocol.Nonscheduled)
                        {
                            // Only whole components are shown. 1800 s gives "30" minutes, and 90 s
                            // gives "1", with the seconds dropped.
                            var duration = TimeSpan.FromSeconds(connectionDescriptor.DurationSec);

                            // Zero seconds and anything over 720 minutes are both shown as
                            // continuous listening.
                            if (connectionDescriptor.DurationSec == 0)
                            {
                                returnValue += "\r\n" + App.GetUIString("ListeningContinuously");
                            }
                            else if (duration < TimeSpan.FromMinutes(60))
                            {
                                returnValue += "\r\n" + App.GetUIString("ListenFor") + " " +
                                               duration.Minutes + " " + App.GetUIString("Minutes");
                            }
                            else if (duration <= TimeSpan.FromMinutes(720))
                            {
                                // Only the Hours component is shown, with the plural chosen by
                                // comparing against 60 minutes. 3600 s gives "1 Hour". 5400 s
                                // gives "1 Hours", with its 30 minutes dropped. 43200 s gives "12
                                // Hours".
                                returnValue += "\r\n" + App.GetUIString("ListenFor") + " " +
                                               duration.Hours + " " +
                                               (duration > TimeSpan.FromMinutes(60)
                                                   ? App.GetUIString("Hours")
                                                   : App.GetUIString("Hour"));
                            }
                            else
                            {
                                returnValue += "\r\n" + App.GetUIString("ListeningContinuously");
                            }
                        }
                        else if (connectionDescriptor.Protocol == SVConnectionProtocol.Inbound)
                        {
                            returnValue += "\r\n" + App.GetUIString("Inbound");
                        }
                        else if (connectionDescriptor.Protocol == SVConnectionProtocol.Uninitiated)
                        {
                            // Replaces the timestamp entirely instead of appending to it.
                            returnValue = App.GetUIString("NoneExpected");
                        }
                    }
                    else if (connectedDevicesManager != null && 
                             connectedDevicesManager.HasLogger() && 
                             !connectedDevicesManager.Logger.Descriptor.Authenticated)
                    {
                        returnValue = App.GetUIString("LoggerLocked");
                    }
                    else if (connectionDescriptor != null)
                    {
                        if (connectionDescriptor.Protocol == SVConnectionProtocol.Uninitiated)
                        {
                            returnValue = App.GetUIString("NoneExpected");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
                // On an exception the converter returns the boolean false, not a string.
                return false;
            }

            return returnValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Same flag-to-label logic as LastConnectionHeaderConverter, with "Connection" as the base
    /// text.
    /// </summary>
    public class NextConnectionHeaderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            var returnText = App.GetUIString("Connection");

            try
            {
                if (System.Convert.ToBoolean(value, CultureInfo.InvariantCulture))
                {
                    returnText += string.Format("\r\n({0})", App.GetUIString("LoggerLocalTime"));
                }
                else
                {
                    returnText += string.Format("\r\n({0})", App.GetUIString("PcLocalTime"));
                }
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
            }

            return returnText;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    #endregion

    /// <summary>
    /// Expects values[0] as a ConnectedDevicesManager and values[1] as a bool. The result is
    /// Visible only when the status test (disconnected or disconnecting, or its inverse when
    /// IsReversed) and the flag are both true. With IsReversed false, Disconnected and true give
    /// Visible, while Connected and true give Collapsed.
    /// </summary>
    public class AutomationAndConnectionVisibilityConverter : IMultiValueConverter
    {
        /// <summary>
        /// Inverts only the connection-status test; the second bound flag is never inverted.
        /// </summary>
        public bool IsReversed { get; set; }
        public object Convert(object[] values, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            var show = false;
            var flag = false;
            try
            {
                if (values[0] != null)
                {
                    // A non-null value that is not a ConnectedDevicesManager, such as UnsetValue,
                    // throws here and ends as Collapsed.
                    var connectionStatus = ((ConnectedDevicesManager) values[0]).ConnectionStatus;

                    show = (connectionStatus == ConnectionStatus.Disconnected ||
                            connectionStatus == ConnectionStatus.Disconnecting);
                }

                if (values[1] != null)
                {
                    // A null flag stays false, so the element is always Collapsed.
                    flag = (bool) values[1];
                }

                if (IsReversed)
                {
                    show = !show;
                }

                if (show && flag)
                    return Visibility.Visible;
            }
            catch (Exception ex)
            {
                App.AnalyticsMonitor.TrackException(ex);
            }

            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public static class EnumExtensions
    {
        /// <summary>
        /// Finds the enum field whose name matches ToString() and returns its DescriptionAttribute
        /// text. Combined flag values or undefined numbers produce a string that matches no field,
        /// so GetField returns null and the ToString() text is returned.
        /// </summary>
        public static string Description(this Enum value)
        {
            var attribute =
                // ReSharper disable once AssignNullToNotNullAttribute
                value.GetType().GetField(value.ToString())
                    ?.GetCustomAttributes(typeof (DescriptionAttribute), false)
                    .FirstOrDefault() as DescriptionAttribute;

            return attribute == null ? value.ToString() : attribute.Description;
        }

        /// <summary>
        /// Reads every public static field of T. For an enum these are its members, and GetValue
        /// ignores the instance argument for static fields. Distinct drops members that share the
        /// same underlying value.
        /// </summary>
        public static List<T> GetEnumValues<T>() where T : new()
        {
            var enumValue = new T();
            return typeof (T).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(fieldInfo => (T) fieldInfo.GetValue(enumValue))
                .Distinct().ToList();
        }

        public static List<string> GetEnumNames<T>()
        {
            // Has no constraint on T, so any type's public static field names are returned.
            return typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static).Select(info => info.Name).Distinct().ToList();
        }
    }

    /// <summary>
    /// The bound field is required only while the email frequency setting is not None. A missing
    /// view model or an unset frequency reports invalid. A null or empty-string bound value is
    /// invalid, and any other non-null value passes.
    /// </summary>
    public class RequiredEmailSettingsValidationRule : ValidationRule
    {
        /// <summary>
        /// Each rule instance creates its own logger for exceptions raised during validation.
        /// </summary>
        private readonly IMessageLogger  messagelogger = new MessageLogger(MessageLogMode.InMemoryWithDisplay);

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var valid = true;

            try
            {
                var vm = value.GetViewModel() as BaseCommSettingsViewModel;

                if (vm == null || vm.EmailFrequencyInstrumentSetting.CurrentValue == null)
                {
                    valid = false;
                }
                else
                {
                    // The cast throws if CurrentValue is not boxed as FrequencyInterval; the catch
                    // then marks the field invalid.
                    if ((FrequencyInterval) vm.EmailFrequencyInstrumentSetting.CurrentValue != FrequencyInterval.None)
                    {
                        var bindingValue = value.GetBoundValue();

                        if (bindingValue == null)
                        {
                            valid = false;
                        }
                        else if (bindingValue is string && String.IsNullOrEmpty(bindingValue as string))
                        {
                            valid = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                messagelogger.LogException(ex);
                valid = false;
            }

            return new ValidationResult(valid, valid ? null : App.GetUIString("ValidationRequiredField"));
        }
    }

    /// <summary>
    /// Same rule as RequiredEmailSettingsValidationRule, keyed on the logger-initiated frequency
    /// setting.
    /// </summary>
    public class RequiredLoggerInitiatedValidationRule : ValidationRule
    {
        private readonly IMessageLogger messagelogger = new MessageLogger(MessageLogMode.InMemoryWithDisplay);

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var valid = true;

            try
            {
                var vm = value.GetViewModel() as BaseCommSettingsViewModel;

                if (vm == null || vm.LoggerInitiatedFrequencyInstrumentSetting.CurrentValue == null)
                {
                    valid = false;
                }
                else
                {
                    if ((FrequencyInterval)vm.LoggerInitiatedFrequencyInstrumentSetting.CurrentValue != FrequencyInterval.None)
                    {
                        var bindingValue = value.GetBoundValue();

                        if (bindingValue == null)
                        {
                            valid = false;
                        }
                        else if (bindingValue is string && String.IsNullOrEmpty(bindingValue as string))
                        {
                            valid = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                messagelogger.LogException(ex);
                valid = false;
            }

            return new ValidationResult(valid, valid ? null : App.GetUIString("ValidationRequiredField"));
        }
    }

    /// <summary>
    /// Same rule as RequiredEmailSettingsValidationRule, keyed on the listening frequency setting.
    /// </summary>
    public class RequiredLoggerListeningValidationRule : ValidationRule
    {
        private readonly IMessageLogger messagelogger = new MessageLogger(MessageLogMode.InMemoryWithDisplay);

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var valid = true;

            try
            {
                var vm = value.GetViewModel() as BaseCommSettingsViewModel;

                if (vm == null || vm.LoggerListeningFrequencyInstrumentSetting.CurrentValue == null)
                {
                    valid = false;
                }
                else
                {
                    if ((FrequencyInterval)vm.LoggerListeningFrequencyInstrumentSetting.CurrentValue != FrequencyInterval.None)
                    {
                        var bindingValue = value.GetBoundValue();

                        if (bindingValue == null)
                        {
                            valid = false;
                        }
                        else if (bindingValue is string && String.IsNullOrEmpty(bindingValue as string))
                        {
                            valid = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                messagelogger.LogException(ex);
                valid = false;
            }

            return new ValidationResult(valid, valid ? null : App.GetUIString("ValidationRequiredField"));
        }
    }

    /// <summary>
    /// Rejects a listening frequency whose converted value is not greater than the listening
    /// duration's converted value; equal values count as invalid. Unlike the required-field rules,
    /// a missing view model or unset setting passes. Continuous duration or None frequency also
    /// skips the check. Only exceptions, such as a failed cast, make it fail otherwise.
    /// </summary>
    public class FrequencyDurationValidationRule : ValidationRule
    {
        private readonly IMessageLogger messagelogger = new MessageLogger(MessageLogMode.InMemoryWithDisplay);

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var valid = true;

            try
            {
                var vm = value.GetViewModel() as BaseCommSettingsViewModel;

                if (vm != null && vm.LoggerListeningDurationInstrumentSetting.CurrentValue != null && 
                    vm.LoggerListeningFrequencyInstrumentSetting.CurrentValue != null)
                {
                    if ((Duration) vm.LoggerListeningDurationInstrumentSetting.CurrentValue != Duration.Continuous
                        && (FrequencyInterval) vm.LoggerListeningFrequencyInstrumentSetting.CurrentValue != FrequencyInterval.None)
                    {
                        var frequencyIntervalInt =
                            ((FrequencyInterval) vm.LoggerListeningFrequencyInstrumentSetting.CurrentValue)
                                .ConvertToInt();

                        var durationInt =
                            ((Duration) vm.LoggerListeningDurationInstrumentSetting.CurrentValue).
                                ConvertToInt();

                        // If both settings convert to 30, the comparison 30 <= 30 holds and the
                        // rule fails.
                        if (frequencyIntervalInt <= durationInt)
                        {
                            valid = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                messagelogger.LogException(ex);
                valid = false;
            }

            return new ValidationResult(valid, valid ? null : App.GetUIString("ValidationFrequencyDurationError"));
        }
    }

    /// <summary>
    /// The bound field is required only while SNTP is enabled. A missing view model or an unset
    /// SNTP setting reports the field as invalid.
    /// </summary>
    public class RequiredTimeServiceValidationRule : ValidationRule
    {
        private readonly IMessageLogger messagelogger = new MessageLogger(MessageLogMode.InMemoryWithDisplay);

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var valid = true;

            try
            {
                var vm = value.GetViewModel() as BaseCommSettingsViewModel;

                if (vm == null || vm.EnableSntpInstrumentSetting.CurrentValue == null)
                {
                    valid = false;
                }
                else
                {
                    // The cast throws when CurrentValue is not a boxed bool, and the catch reports
                    // the field as invalid.
                    if ((bool) vm.EnableSntpInstrumentSetting.CurrentValue == true)
                    {
                        var bindingValue = value.GetBoundValue();

                        if (bindingValue == null)
                        {
                            valid = false;
                        }
                        else if (bindingValue is string && String.IsNullOrEmpty(bindingValue as string))
                        {
                            valid = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                messagelogger.LogException(ex);
                valid = false;
            }

            return new ValidationResult(valid, valid ? null : App.GetUIString("ValidationRequiredField"));
        }
    }
}
