/*
 * Validates a bound field that must be filled when the e-mail frequency is not Disabled and the
 * site's connected iPack is the cairclipseCellModem model. The view model is found from the bound
 * value through ValidationHelper. A missing view model or an unset frequency fails the check, as
 * does any exception, which is logged to the console. In all other cases the field passes.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device;
using Belmeto.SymProCommon.Interfaces;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.LoggerApp.SymPro.AppCode;

namespace Belmeto.LoggerApp.SymPro.Wpf.ValidationRule
{
    class RequiredSendersNameValidationRule : System.Windows.Controls.ValidationRule
    {
        readonly IMessageLogger messagelogger = new MessageLogger(MessageLogMode.ConsoleOnly);

        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            bool isValid = true;
            try
            {
                BaseCommSettingsViewModel vm = ValidationHelper.GetViewModel(value) as BaseCommSettingsViewModel;

                if (vm == null || vm.EmailFrequencyInstrumentSetting.CurrentValue == null)
                {
                    isValid = false;
                }
                else
                {
                    // A value that cannot unbox to FrequencyInterval throws and so fails through
                    // the catch.
                    if ((FrequencyInterval)vm.EmailFrequencyInstrumentSetting.CurrentValue != FrequencyInterval.Disabled)
                    {
                        // A null ConnectedDevices or a null Descriptor throws here and also fails
                        // through the catch.
                        IiPackManager iPackManager = vm.SymPROSite.ConnectedDevices.IPack;
                        if (iPackManager != null &&
                            iPackManager.Descriptor.Model == IPackModel.cairclipseCellModem)
                        {
                            object boundValue = ValidationHelper.GetBoundValue(value);
                            if (boundValue == null)
                                isValid = false;
                            else if (boundValue is string && string.IsNullOrEmpty(boundValue as string))
                                isValid = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                messagelogger.LogException(ex);
                isValid = false;
            }

            // A failure carries the localized required-field message; a pass carries no message.
            return new ValidationResult(isValid, isValid ? null : App.GetUIString("ValidationRequiredField", false));
        }
    }
}
