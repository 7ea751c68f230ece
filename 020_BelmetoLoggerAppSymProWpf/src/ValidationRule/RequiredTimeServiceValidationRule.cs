using System;
using System.Globalization;
using System.Windows.Controls;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device;
using Belmeto.SymProCommon.Interfaces;

namespace Belmeto.LoggerApp.SymPro.Wpf.ValidationRule
{
    /// <summary>
    /// Implements validation rule:
    /// NTP Server address, the NTP server entry must be populated
    /// </summary>
    public class RequiredTimeServiceValidationRule : System.Windows.Controls.ValidationRule
    {
        readonly IMessageLogger messagelogger = new MessageLogger(MessageLogMode.ConsoleOnly);

        /// <summary>
        /// Requires the bound time server entry only while SNTP is enabled.
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            bool isValid = true;

            try
            {
                BaseCommSettingsViewModel vm = ValidationHelper.GetViewModel(value) as BaseCommSettingsViewModel;

                // The check is on the SNTP setting, so an unset SNTP value fails this rule.
                if (vm == null || vm.EnableSntpInstrumentSetting.CurrentValue == null)
                {
                    isValid = false;
                }
                else
                {
                    // A non-bool SNTP value throws here and ends up invalid through the
                    // catch below.
                    if ((bool)vm.EnableSntpInstrumentSetting.CurrentValue == true)
                    {
                        object boundValue = ValidationHelper.GetBoundValue(value);
                        if (boundValue == null)
                            isValid = false;
                        else if (boundValue is string && string.IsNullOrEmpty(boundValue as string))
                            isValid = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions become a required-field error instead of reaching the binding engine.
                messagelogger.LogException(ex);
                isValid = false;
            }

            return new ValidationResult(isValid, isValid ? null : App.GetUIString("ValidationRequiredField", false));
        }
    }
}
