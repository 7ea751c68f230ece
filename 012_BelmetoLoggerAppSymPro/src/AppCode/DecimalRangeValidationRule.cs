using System.Windows.Controls;
using System.Globalization;
using Belmeto.SymProCommon;
using System;

namespace Belmeto.LoggerApp.SymPro.AppCode
{

    /// <summary>
    /// The decimal range validation rule.
    /// </summary>
    public class DecimalRangeValidationRule : ValidationRule
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DecimalRangeValidationRule"/> class.
        /// </summary>
        public DecimalRangeValidationRule()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DecimalRangeValidationRule"/> class.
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
        public DecimalRangeValidationRule(decimal min, decimal max, int maxDecimalDigits)
        {
            // maxDecimalDigits is stored in a decimal property so it compares directly with the
            // digit count.
            this.Min = min;
            this.Max = max;
            this.MaxDecimalDigits = maxDecimalDigits;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets Max (Maximum) value.
        /// </summary>
        public decimal Max { get; set; }

        /// <summary>
        /// Gets or sets Min (Minimum) value.
        /// </summary>
        public decimal Min { get; set; }

        /// <summary>
        /// Gets or sets MaxDecimalDigits,  maximum number of allowable decimal digits.
        /// </summary>
        public decimal MaxDecimalDigits { get; set; }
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

            // Text input is used as is; the boxed decimal or double branch below replaces a null
            // text.
            string text = ValidationHelper.GetBoundValue(value) as string;

            if (ValidationHelper.GetBoundValue(value) != null)
            {                
                if (ValidationHelper.GetBoundValue(value) is double || ValidationHelper.GetBoundValue(value) is decimal)
                {
                    // Number-to-text conversion uses the current culture, matching the
                    // Decimal.Parse call below.
                    text = ValidationHelper.GetBoundValue(value).ToString();
                }
            }

            // Empty or null input passes; use a required rule to reject empty values.
            if (!string.IsNullOrEmpty(text))
            {
                try
                {
                    // Parses with the current culture, not the cultureInfo argument.
                    decimal dVal = Decimal.Parse(text);
                    if (dVal > this.Max || dVal < this.Min)
                    {
                        isValid = false;
                        message = string.Format(
                            App.GetUIString("decimalDblRangeMessage", false), this.Min, this.Max);
                    }
                    // Checked after the range test, so when both fail the digits message replaces
                    // the range message.
                    if ((decimal)Utilities.DecimalDigits(text) > MaxDecimalDigits)
                    {
                        isValid = false;
                        message = string.Format(
                            App.GetUIString("decimalDecimalDigitsMessage", false), this.MaxDecimalDigits);
                    }
                }
                catch (System.OverflowException)
                {
                    // Values outside decimal's range, about 7.9e28, are reported as out of range,
                    // not as bad format.
                    isValid = false;
                    message = string.Format(
                            App.GetUIString("decimalDblRangeMessage", false), this.Min, this.Max);
                }
                catch (Exception)
                {
                    isValid = false;
                    message = App.GetUIString("decimalFormatMessage", false);
                }
            }

            return new ValidationResult(isValid, message);
        }

        #endregion
    }
}
