using System.Windows.Controls;
using System.Globalization;
using Belmeto.LoggerApp.SymPro.Models;

namespace Belmeto.LoggerApp.SymPro.AppCode
{
    /// <summary>
    /// The IP validation rule.
    /// </summary>
    public class IpValidationRule : ValidationRule
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IpValidationRule"/> class.
        /// </summary>
        public IpValidationRule()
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

            // An empty or whitespace address passes; surrounding spaces are trimmed first.
            if (string.IsNullOrWhiteSpace(text) || text.Trim().IsValidIPAddress())
            {
                return new ValidationResult(true, null);
            }

            return new ValidationResult(false, App.GetUIString("InvalidIp",false));
        }

        #endregion
    }
}
