using System.Windows.Controls;
using System.Globalization;
using Belmeto.SymProCommon;
using System;
using System.Threading;

namespace Belmeto.LoggerApp.SymPro.AppCode
{

    /// <summary>
    /// The double decimal digits validation rule, using the current culture.
    /// </summary>
    public class DoubleDecimalDigitsValidationRuleCulture : ValidationRule
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleDecimalDigitsValidationRuleCulture"/> class.
        /// </summary>
        public DoubleDecimalDigitsValidationRuleCulture()
        {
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
        /// Gets or sets DecimalDigits, maximum number of allowable decimal digits.
        /// </summary>
        public double DecimalDigits { get; set; }

 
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

            // Only boxed int, short and double are also turned into text; other types leave text
            // null and pass.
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

                    // The separator shown in the error message and the Double.Parse below both use
                    // the thread culture.
                    CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;

                    if (!Utilities.TextHasValidNumericValuesCulture(text, true))
                    {
                        isValid = false;
                        // The message lists the characters allowed: digits and the culture's
                        // decimal separator.
                        message = App.GetUIString("invalidLowHighAlarmMsg", false) + "\n\n"
                             + "'0' to '9'\n"
                             + "'" + ci.NumberFormat.NumberDecimalSeparator + "'";
                    }
                    else if (text != "-" && text != ci.NumberFormat.NumberDecimalSeparator)
                    {
                        double d = Double.Parse(text);
                        // Range and digit count failures share one message that states min, max
                        // and digits together.
                        if (d > this.Max || d < this.Min || Utilities.DecimalDigits(text) > DecimalDigits)
                        {
                            isValid = false;
                            message = string.Format(
                            App.GetUIString("alarmLimitRangeDigits", false), this.Min, this.Max, this.DecimalDigits);

                        }

                    }
                }
                catch (System.OverflowException)
                {
                    // Double.Parse on .NET Framework throws OverflowException past about 1.8e308,
                    // which is reported as a range error.
                    isValid = false;
                    message = string.Format(
                            App.GetUIString("decimalDblRangeMessage", false), this.Min, this.Max);

                }
                catch (Exception)
                {
                    isValid = false;
                    message = App.GetUIString("decimalDblFormatMessage", false);
                }
            }

            return new ValidationResult(isValid, message);
        }

        #endregion
    }
}
