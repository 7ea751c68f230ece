using System.Windows.Controls;
using System.Globalization;
using Belmeto.LoggerApp.SymPro.Models;

namespace Belmeto.LoggerApp.SymPro.AppCode
{
    /// <summary>
    /// The URL or IP validation rule.
    /// </summary>
    public class UrlOrIpValidationRule : ValidationRule
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UrlOrIpValidationRule"/> class.
        /// </summary>
        public UrlOrIpValidationRule()
        {
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The validate.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="cultureInfo">
        /// The culture info.
        /// </param>
        /// <returns>
        /// The validation result.
        /// </returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string text = ValidationHelper.GetBoundValue(value) as string;
            // Accepts an empty value, a trimmed IP address or a trimmed URL.
            if (string.IsNullOrWhiteSpace(text) || text.Trim().IsValidIPAddress() ||
                text.Trim().IsValidURL())
            {
                return new ValidationResult(true, null);
            }

            return new ValidationResult(false, App.GetUIString("InvalidIP_or_URL",false));
        }

        #endregion
    }
}
