/*
 * Accepts blank input, or text that is a valid email address once trimmed; any other text gets the
 * localized InvalidEmail message.
 */
using System.Windows.Controls;
using System.Globalization;
using Belmeto.LoggerApp.SymPro.Models;

namespace Belmeto.LoggerApp.SymPro.AppCode
{
    public class EmailValidationRule : ValidationRule
    {
        public EmailValidationRule()
        {

        }

        public override ValidationResult Validate(object value,CultureInfo cultureInfo)
        {
            string text = ValidationHelper.GetBoundValue(value) as string;

            // Blank is valid here; pair with a required rule to force a value.
            if (string.IsNullOrWhiteSpace(text) || text.Trim().IsValidEmailAddress())
            {
                return new ValidationResult(true, null);
            }

            return new ValidationResult(false, App.GetUIString("InvalidEmail",false));
        }
    }
}
