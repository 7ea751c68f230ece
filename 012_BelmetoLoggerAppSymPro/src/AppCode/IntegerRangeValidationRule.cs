using System.Windows.Controls;
using System.Globalization;
using System;

namespace Belmeto.LoggerApp.SymPro.AppCode
{

    /// <summary>
    /// The integer range validation rule.
    /// </summary>
    public class IntegerRangeValidationRule : ValidationRule
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegerRangeValidationRule"/> class.
        /// </summary>
        public IntegerRangeValidationRule()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegerRangeValidationRule"/> class.
        /// </summary>
        /// <param name="min">
        /// min value.
        /// </param>
        /// <param name="max">
        /// max value.
        /// </param>
        public IntegerRangeValidationRule(int min, int max)
        {
            this.Min = min;
            this.Max = max;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets Max (Maximum) value.
        /// </summary>
        public int Max { get; set; }

        /// <summary>
        /// Gets or sets Min (Minimum) value.
        /// </summary>
        public int Min { get; set; }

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
                    // Int32.Parse rejects decimals like "1.5", so they get the integer format
                    // message.
                    int i2 = Int32.Parse(text);
                    if (i2 > this.Max || i2 < this.Min)
                    {
                        // With Min at -40, -99 is accepted outside the range, for example min -40
                        // and max 80 still allow -99.
                        if (i2 == -99 && this.Min == -40)
                        {
                            isValid = true;
                        }
                        else
                        {
                            isValid = false;
                            message = string.Format(
                                App.GetUIString("decimalDblRangeMessage", false), this.Min, this.Max);
                        }
                    }
                }               
                catch (System.OverflowException)
                {
                    // Values beyond Int32's range, past 2147483647, get the range message.
                    isValid = false;
                    message = string.Format(
                            App.GetUIString("decimalDblRangeMessage", false), this.Min, this.Max);
                }                
                catch (Exception)
                {
                    isValid = false;
                    message = App.GetUIString("decimalIntFormatMessage", false);
                }
            }

            return new ValidationResult(isValid, message);
        }

        #endregion
    }
}
