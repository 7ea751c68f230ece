/*
 * A WPF ValidationRule for numeric input. The bound value is taken as a string, or as the ToString
 * of an int, short or double, and passes when it parses as a double within Minimum..Maximum with
 * no more decimal digits than DecimalPlaces. Null or empty input passes, as do two special strings
 * read from StringTable; every failure carries a localized message.
 */
using Belmeto.LoggerApp.SymPro.AppCode;
using Belmeto.SymProCommon;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro
{
    internal sealed class RangeValidationRule : ValidationRule
    {
        private double maximum;

        private double minimum;

        private double decimalPlaces;
        public RangeValidationRule()
        {
        }

        /// <summary>
        /// The limits are plain getter and setter methods backed by fields that default to 0. With
        /// Minimum 0, Maximum 10 and DecimalPlaces 2, "3.14" passes, "3.141" fails on decimals and
        /// "11" fails on range.
        /// </summary>
        public double Maximum()
        {
            return this.maximum;
        }

        public void Maximum(double value)
        {
            this.maximum = value;
        }

        public double Minimum()
        {
            return this.minimum;
        }

        public void Minimum(double value)
        {
            this.minimum = value;
        }

        public double DecimalPlaces()
        {
            return this.decimalPlaces;
        }

        public void DecimalPlaces(double value)
        {
            this.decimalPlaces = value;
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            bool self = true;
            string empty = null;
            string str = ValidationHelper.GetBoundValue(value) as string;
            if (ValidationHelper.GetBoundValue(value) != null && (ValidationHelper.GetBoundValue(value) is int || ValidationHelper.GetBoundValue(value) is short || ValidationHelper.GetBoundValue(value) is double))
            {
                str = ValidationHelper.GetBoundValue(value).ToString();
            }
            if (!string.IsNullOrEmpty(str))
            {
                try
                {
                    if (str != StringTable.Get(-391303930) && str != StringTable.Get(-391303922))
                    {
                        // Parses with the thread's current culture, not the cultureInfo argument.
                        double number = double.Parse(str);
                        if (number > this.Maximum() || number < this.Minimum() || Utilities.DecimalDigits(str) > this.DecimalPlaces())
                        {
                            self = false;
                            // The message is filled with the minimum, maximum and decimal places,
                            // in that order.
                            empty = string.Format(App.GetUIString(StringTable.Get(-391303914), new Nullable<bool>(false)), this.Minimum(), this.Maximum(), this.DecimalPlaces());
                        }
                    }
                }
                catch (OverflowException overflowException)
                {
                    // An OverflowException from parsing gets the range-only message, with no
                    // decimal count.
                    self = false;
                    empty = string.Format(App.GetUIString(StringTable.Get(-391303830), new Nullable<bool>(false)), this.Minimum(), this.Maximum());
                }
                catch (Exception exception)
                {
                    // Any other error, such as a FormatException for "abc", gets a generic
                    // localized message.
                    self = false;
                    empty = App.GetUIString(StringTable.Get(-391303902), new Nullable<bool>(false));
                }
            }
            return new ValidationResult(self, empty);
        }
    }
}
