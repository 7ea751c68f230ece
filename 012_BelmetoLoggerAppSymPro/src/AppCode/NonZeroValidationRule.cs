using System.Windows.Controls;
using System.Globalization;
using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.SymPro.AppCode
{
    /// <summary>
    /// The non zero validation rule.
    /// </summary>
    public class NonZeroValidationRule : ValidationRule
    {
       
        #region Variables

        /// <summary>
        /// The error message
        /// </summary>
        private readonly string errorMessage;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NonZeroValidationRule"/> class.
        /// </summary>
        public NonZeroValidationRule()
        {
        }

        /// <summary>
        /// The stored text is returned as the message when the value is 0; the parameterless
        /// constructor leaves it null.
        /// </summary>
        public NonZeroValidationRule(string ifZeroErrorMessage)
        {
            this.errorMessage = ifZeroErrorMessage;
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
        /// The Validate Result.
        /// </returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            bool isValid = true;
            string message = null;

            string text = ValidationHelper.GetBoundValue(value) as string;

            if (ValidationHelper.GetBoundValue(value) != null)
            {
                if (ValidationHelper.GetBoundValue(value) is int || ValidationHelper.GetBoundValue(value) is short || ValidationHelper.GetBoundValue(value) is double)
                {
                    text = ValidationHelper.GetBoundValue(value).ToString();
                }
            }

            if (!string.IsNullOrEmpty(text))
            {

                try
                {
                    // Text that is not an integer is ignored and passes; this rule only rejects 0.
                    var number = System.Int32.Parse(text);

                    // "0", "-0" and "00" all parse to 0 and fail.
                    if (number == 0)
                    {
                        isValid = false;
                        message = this.errorMessage;
                    }
                }
                catch
                {
                    
                }
            }

            return new ValidationResult(isValid, message);
        }

        #endregion
    }
}
