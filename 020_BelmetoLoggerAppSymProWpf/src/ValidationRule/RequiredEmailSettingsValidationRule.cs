/*
 * Requires a bound field to be filled in whenever email sending is enabled. Validate reads the
 * email frequency setting from the BaseCommSettingsViewModel behind the bound value. It checks the
 * field only when that frequency is not Disabled. A missing view model, a missing frequency value
 * or any exception fails the value, and exceptions are also logged to file.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Interfaces;

namespace Belmeto.LoggerApp.SymPro.Wpf.ValidationRule
{
    public class RequiredEmailSettingsValidationRule : System.Windows.Controls.ValidationRule
    {
        private readonly IMessageLogger messagelogger = new MessageLogger(MessageLogMode.File);

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            bool isValid = true;
            try
            {
                var viewModel = ValidationHelper.GetViewModel(value) as BaseCommSettingsViewModel;
                // A missing view model fails here, whereas the frequency-duration rules let it
                // pass.
                if (viewModel == null || viewModel.EmailFrequencyInstrumentSetting.CurrentValue == null)
                {
                    isValid = false;
                }
                else if ((FrequencyInterval)viewModel.EmailFrequencyInstrumentSetting.CurrentValue != FrequencyInterval.Disabled)
                {
                    object boundValue = ValidationHelper.GetBoundValue(value);
                    if (boundValue == null)
                    {
                        isValid = false;
                    }
                    else if (boundValue is string && string.IsNullOrEmpty(boundValue as string))
                    {
                        isValid = false;
                    }
                }
            }
            catch (Exception ex)
            {
                messagelogger.LogException(ex);
                isValid = false;
            }

            // The error text is the ValidationRequiredField UI string, and it is null when the
            // value is valid.
            return new ValidationResult(isValid, isValid ? null : App.GetUIString("ValidationRequiredField"));
        }
    }
}
