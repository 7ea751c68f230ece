/*
 * Fails with ErrorRequired unless the bound value is a string that contains at least one
 * non-whitespace character.
 */
using System.Windows.Controls;
using System.Globalization;

namespace Belmeto.LoggerApp.SymPro.AppCode
{
    public class RequiredStringValidationRule : ValidationRule
    {
        public RequiredStringValidationRule()
        {

        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Non-string values cast to null and so fail.
            if (!string.IsNullOrWhiteSpace(ValidationHelper.GetBoundValue(value) as string))
            {
                return new ValidationResult(true, null);
            }

            return new ValidationResult(false, App.GetUIString("ErrorRequired",false));
        }
    }
}
