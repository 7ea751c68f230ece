using System.Globalization;
using System.IO;
using System.Windows.Controls;
using Belmeto.LoggerApp.SymPro.Models;

namespace Belmeto.LoggerApp.SymPro.AppCode
{
    /// <summary>
    /// The file exist validation rule.
    /// </summary>
    public class FileExistValidationRule : ValidationRule
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FileExistValidationRule"/> class.
        /// </summary>
        public FileExistValidationRule()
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
            // Only string values are checked; any other bound type becomes null here and passes.
            string text = ValidationHelper.GetBoundValue(value) as string;

            // An empty path passes, so the field is optional.
            if (string.IsNullOrWhiteSpace(text))
            {
                return new ValidationResult(true, null);
            }

            // File.Exists also returns false for directories, for invalid paths and when access is
            // denied.
            return File.Exists(text) ? new ValidationResult(true, null) : new ValidationResult(false, App.GetUIString("File_does_not_exis",false));
        }

        #endregion
    }
}
