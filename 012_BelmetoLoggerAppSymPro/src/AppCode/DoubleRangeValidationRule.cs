using System.Windows.Controls;
using System.Globalization;
using Belmeto.SymProCommon;
using System;

namespace Belmeto.LoggerApp.SymPro.AppCode
{

    /// <summary>
    /// The double range validation rule.
    /// </summary>
    public class DoubleRangeValidationRule : ValidationRule
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleRangeValidationRule"/> class.
        /// </summary>
        public DoubleRangeValidationRule()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleRangeValidationRule"/> class.
        /// </summary>
        /// <param name="min">
        /// min value.
        /// </param>
        /// <param name="max">
        /// max value.
        /// </param>
        /// <param name="maxDecimalDigits">
        /// The max Decimal Digits.
        /// </param>
        public DoubleRangeValidationRule(double min, double max, int maxDecimalDigits)
        {
            this.Min = min;
            this.Max = max;
            this.MaxDecimalDigits = maxDecimalDigits;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets Max (Maximum) value.
        /// </summary>
        public double Max { get; set; }

        /// <summary>
        /// Gets or sets Min (Minimum) value.
        /// </summary>
        public double Min { get; set; }

        /// <summary>
        /// Gets or sets MaxDecimalDigits,  maximum number of allowable decimal digits.
        /// </summary>
        public double MaxDecimalDigits { get; set; }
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

            // Boxed double or decimal values are turned into text so the decimal digits can be
            // counted.
            string text = ValidationHelper.GetBoundValue(value) as string;

            if (ValidationHelper.GetBoundValue(value) != null)
            {                
                if (ValidationHelper.GetBoundValue(value) is double || ValidationHelper.GetBoundValue(value) is decimal)
                {
                    text = ValidationHelper.GetBoundValue(value).ToString();
                }
            }

            // Null or empty text passes; only non-empty input is checked.
            if (!string.IsNullOrEmpty(text))
            {
                try
                {
                    // Parsed with the current culture; the cultureInfo argument is not used.
                    double d = Double.Parse(text);
                    if (d > this.Max || d < this.Min)
                    {
                        isValid = false;
                        message = string.Format(
                            App.GetUIString("decimalDblRangeMessage", false), this.Min, this.Max);
                    }
                    // The digit check runs after the range check, so its message wins when both
                    // fail.
                    if (Utilities.DecimalDigits(text) > MaxDecimalDigits)
                    {
                        isValid = false;
                        message = string.Format(
                            App.GetUIString("decimalDecimalDigitsMessage", false), this.MaxDecimalDigits);
                    }
                }
                catch (System.OverflowException)
                {
                    // Input beyond double's range is reported with the range message.
                    isValid = false;
                    message = string.Format(
                            App.GetUIString("decimalDblRangeMessage", false), this.Min, this.Max);
                }
                catch (Exception)
                {
                    // Any other parse failure, such as letters, gets the format message.
                    isValid = false;
                    message = App.GetUIString("decimalFormatMessage",false);
                }
            }

            return new ValidationResult(isValid, message);
        }

        #endregion
    }
}
