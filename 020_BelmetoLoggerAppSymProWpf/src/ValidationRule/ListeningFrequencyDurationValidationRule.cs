/*
 * Checks that the logger's listening frequency is not shorter than its listening duration.
 * Validate finds the BaseCommSettingsViewModel behind the bound value. It compares the two
 * settings' ConvertToInt results only when both have values, the duration is not Continuous and
 * the frequency is not Disabled. If no view model is found the value passes, and any exception is
 * logged and fails the value.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro.AppCode;
using Belmeto.LoggerApp.SymPro.Models.Ini;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Interfaces;

namespace Belmeto.LoggerApp.SymPro.Wpf.ValidationRule
{
    public class ListeningFrequencyDurationValidationRule : System.Windows.Controls.ValidationRule
    {
        /// <summary>
        /// Each rule instance creates its own logger that writes to the log file.
        /// </summary>
        private readonly IMessageLogger messagelogger = new MessageLogger(MessageLogMode.File);

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            bool isValid = true;
            try
            {
                var viewModel = ValidationHelper.GetViewModel(value) as BaseCommSettingsViewModel;
                if (viewModel != null
                    && viewModel.LoggerListeningDurationInstrumentSetting.CurrentValue != null
                    && viewModel.LoggerListeningFrequencyInstrumentSetting.CurrentValue != null
                    && (Duration)viewModel.LoggerListeningDurationInstrumentSetting.CurrentValue != Duration.Continuous
                    && (FrequencyInterval)viewModel.LoggerListeningFrequencyInstrumentSetting.CurrentValue != FrequencyInterval.Disabled)
                {
                    int frequency = ((FrequencyInterval)viewModel.LoggerListeningFrequencyInstrumentSetting.CurrentValue).ConvertToInt();
                    int duration = ((Duration)viewModel.LoggerListeningDurationInstrumentSetting.CurrentValue).ConvertToInt();
                    // Only a strictly smaller frequency fails. For example, a frequency converting
                    // to 30 against a duration of 60 fails, while 60 against 60 passes.
                    if (frequency < duration)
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

            // The error text is the ValidationFrequencyDurationError UI string, and it is null
            // when the value is valid.
            return new ValidationResult(isValid, isValid ? null : App.GetUIString("ValidationFrequencyDurationError"));
        }
    }
}
