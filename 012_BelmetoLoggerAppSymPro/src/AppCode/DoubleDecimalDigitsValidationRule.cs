/*
 * Validates a bound value as a number within Min..Max having at most DecimalDigits fractional
 * digits. String values are checked as they are, while Int32, Int16 and double values are turned
 * into text first so that one parse and digit count serves every case. Null or empty input, a lone
 * "-" and a lone "." all pass. Each failure returns a UI-string message.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.SymPro.AppCode
{
    class DoubleDecimalDigitsValidationRule : ValidationRule
    {
        public double Max { get; set; }
        public double Min { get; set; }
        public double DecimalDigits { get; set; }
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var isValid = true;
            string message = null;

            // Holds the bound value only when it is a string; otherwise it is null unless the
            // numeric branch below fills it.
            var data = ValidationHelper.GetBoundValue(value) as string;

            if (ValidationHelper.GetBoundValue(value) != null)
            {
                if (ValidationHelper.GetBoundValue(value) is Int32 ||
                    ValidationHelper.GetBoundValue(value) is Int16 || ValidationHelper.GetBoundValue(value) is double)
                {
                    data = ValidationHelper.GetBoundValue(value).ToString();
                }
            }

            if (!string.IsNullOrEmpty(data))
            {
                try
                {
                    // A lone "-" or "." is what the user has typed so far, not yet a number, so it
                    // is accepted without parsing.
                    if (data != "-" && data != ".")
                    {
                        // Parses with the current culture, not the cultureInfo argument.
                        var d = double.Parse(data);
                        // The digit count is taken from the text, so with DecimalDigits 2, "1.234"
                        // fails even when it lies inside the range.
                        if (d > Max || d < Min || Utilities.DecimalDigits(data) > DecimalDigits)
                        {
                            isValid = false;
                            message = string.Format(App.GetUIString("ValidationRangeDecimalError", false), Min, Max, DecimalDigits);
                        }
                    }
                }
                catch (OverflowException)
                {
                    isValid = false;
                    message = string.Format(App.GetUIString("ValidationRangeError", false), Min, Max);
                }
                catch (Exception)
                {
                    isValid = false;
                    message = App.GetUIString("ValidationDoubleError", false);
                }
            }
            return new ValidationResult(isValid, message);
        }
    }
}
