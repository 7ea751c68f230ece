/*
 * Tests the MinMaxValidationRule from the Wpf.ValidationRule namespace, whose Min and Max are
 * nullable. Three rules show up in the tests. Setting a Min later than Max, or a Max earlier than
 * Min, throws ArgumentException; a null bound is ignored; and a value equal to a bound passes.
 * Validate is fed DateTimes and, in the last test, an ArrayList of ChannelRateRow objects. Each
 * test builds its own rule, so no state is shared between them.
 */
using System;
using System.Windows.Controls;
using System.Globalization;

using NUnit.Framework;
using Belmeto.LoggerApp.SymPro.Wpf.ValidationRule;
using System.Collections;

namespace SymPROUnitTestsWin.ValidationRule
{
    [TestFixture()]
    public class MinMaxValidationRuleTest
    {
        /// <summary>
        /// The exception is expected from the pair of assignments, since after the second one Min
        /// lies a day after Max. The attribute accepts it from any line in the method.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(ArgumentException))]
        public void TestMinInvalid()
        {
            MinMaxValidationRule rule = new MinMaxValidationRule();
            rule.Min = DateTime.Now.AddDays(1); ;
            rule.Max = DateTime.Now;
        }

        [Test()]
        [ExpectedException(typeof(ArgumentException))]
        public void TestMaxInvalid()
        {
            MinMaxValidationRule rule = new MinMaxValidationRule();
            rule.Min = DateTime.Now;
            rule.Max = DateTime.Now.AddDays(-1);
        }

        /// <summary>
        /// There is no assert: the test passes as long as neither setter throws.
        /// </summary>
        [Test()]
        public void TestMinMaxValid()
        {
            MinMaxValidationRule rule = new MinMaxValidationRule();
            rule.Min = DateTime.Now.AddDays(-2);
            rule.Max = DateTime.Now;
        }

        /// <summary>
        /// Every mix of null and non-null bounds must be assignable without an exception, including
        /// switching a bound back to null.
        /// </summary>
        [Test()]
        public void TestMinMaxNullableValid()
        {
            MinMaxValidationRule rule = new MinMaxValidationRule();
            rule.Min = null;
            rule.Max = DateTime.Now;

            rule.Min = DateTime.Now;
            rule.Max = null;

            rule.Min = null;
            rule.Max = null;
        }

        [Test()]
        public void TestMinDateTimeIsValid()
        {
            MinMaxValidationRule rule = new MinMaxValidationRule();
            rule.Min = DateTime.Now.AddDays(-1);
            ValidationResult result = rule.Validate(DateTime.Now, CultureInfo.CurrentCulture);

            Assert.AreEqual(true, result.IsValid);
        }

        [Test()]
        public void TestMaxDateTimeIsValid()
        {
            MinMaxValidationRule rule = new MinMaxValidationRule();
            rule.Max = DateTime.Now.AddDays(1);
            ValidationResult result = rule.Validate(DateTime.Now, CultureInfo.CurrentCulture);

            Assert.AreEqual(true, result.IsValid);
        }

        [Test()]
        public void TestMinDateTimeIsValid2()
        {
            MinMaxValidationRule rule = new MinMaxValidationRule();
            rule.Min = DateTime.Now.AddDays(-1);
            rule.Max = DateTime.Now.AddDays(1);

            ValidationResult result = rule.Validate(DateTime.Now, CultureInfo.CurrentCulture);
            Assert.AreEqual(true, result.IsValid);
        }

        /// <summary>
        /// Min is taken from DateTime.Now before the value reads DateTime.Now again, so the value
        /// equals Min or is a few ticks later. Either way it must pass.
        /// </summary>
        [Test()]
        public void TestMinDateTimeEqualIsValid()
        {
            MinMaxValidationRule rule = new MinMaxValidationRule();
            rule.Min = DateTime.Now;
            rule.Max = DateTime.Now.AddDays(1);

            ValidationResult result = rule.Validate(DateTime.Now, CultureInfo.CurrentCulture);
            Assert.AreEqual(true, result.IsValid);
        }

        [Test()]
        public void TestMaxDateTimeEqualIsValid()
        {
            // now is captured once so that Max and the validated value are the exact same instant,
            // which checks that the upper bound is inclusive.
            DateTime now = DateTime.Now;

            MinMaxValidationRule rule = new MinMaxValidationRule();
            rule.Min = DateTime.Now.AddDays(-1);
            rule.Max = now;
            ValidationResult result = rule.Validate(now, CultureInfo.CurrentCulture);

            Assert.AreEqual(true, result.IsValid);
        }

        [Test()]
        public void TestMaxMinDateTimeEqualIsValid()
        {
            // The same instant is used as Min with no Max, then as Max with no Min, so each bound
            // is shown to be inclusive on its own.
            DateTime now = DateTime.Now;

            MinMaxValidationRule rule = new MinMaxValidationRule();
            rule.Min = now;
            rule.Max = null;
            ValidationResult result = rule.Validate(now, CultureInfo.CurrentCulture);

            Assert.AreEqual(true, result.IsValid);

            rule.Min = null;
            rule.Max = now;
            result = rule.Validate(now, CultureInfo.CurrentCulture);

            Assert.AreEqual(true, result.IsValid);
        }

        /// <summary>
        /// The value lies one day before Min, so it must fail.
        /// </summary>
        [Test()]
        public void TestMinDateTimeEqualInvalid()
        {
            MinMaxValidationRule rule = new MinMaxValidationRule();
            rule.Min = DateTime.Now;
            ValidationResult result = rule.Validate(DateTime.Now.AddDays(-1), CultureInfo.CurrentCulture);

            Assert.AreEqual(false, result.IsValid);
        }

        [Test()]
        public void TestMinDateTimeInvalid()
        {
            MinMaxValidationRule rule = new MinMaxValidationRule();
            rule.Min = DateTime.Now;
            ValidationResult result = rule.Validate(DateTime.Now.AddDays(-1), CultureInfo.CurrentCulture);

            Assert.AreEqual(false, result.IsValid);
        }

        [Test()]
        public void TestMaxDateTimeInvalid()
        {
            MinMaxValidationRule rule = new MinMaxValidationRule();
            rule.Max = DateTime.Now;
            ValidationResult result = rule.Validate(DateTime.Now.AddDays(1), CultureInfo.CurrentCulture);

            Assert.AreEqual(false, result.IsValid);
        }

        /// <summary>
        /// A rule without bounds accepts any DateTime, whether it comes from the parameterless
        /// constructor or from the two-argument one given nulls. Setting a Min afterwards makes the
        /// rule reject an earlier value.
        /// </summary>
        [Test()]
        public void TestMinDateTimeNullableIsValid()
        {
            MinMaxValidationRule rule = new MinMaxValidationRule();
            rule.Min = null;
            ValidationResult result = rule.Validate(DateTime.Now, CultureInfo.CurrentCulture);

            Assert.AreEqual(true, result.IsValid, "Nulable in this test should always be valid");

            rule = new MinMaxValidationRule(null, null);
            result = rule.Validate(DateTime.Now, CultureInfo.CurrentCulture);

            Assert.AreEqual(true, result.IsValid, "Nulable in this test should always be valid");

            rule.Min = DateTime.Now;
            result = rule.Validate(DateTime.Now.AddDays(-1), CultureInfo.CurrentCulture);
            Assert.AreEqual(false, result.IsValid, "Non Nulable in this test should NOT always be valid");
        }

        [Test()]
        public void TestMaxDateTimeNullableIsValid()
        {
            MinMaxValidationRule rule = new MinMaxValidationRule();
            rule.Max = null;
            ValidationResult result = rule.Validate(DateTime.Now, CultureInfo.CurrentCulture);

            Assert.AreEqual(true, result.IsValid, "Nulable in this test should always be valid");
            rule.Max = DateTime.Now;
            result = rule.Validate(DateTime.Now.AddDays(1), CultureInfo.CurrentCulture);
            Assert.AreEqual(false, result.IsValid, "Non Nulable in this test should NOT always be valid");
        }

        [Test()]
        public void TestMinDateTimeNullableIsValid2()
        {
            MinMaxValidationRule rule = new MinMaxValidationRule();
            rule.Min = null;
            rule.Max = DateTime.Now.AddDays(1);

            ValidationResult result = rule.Validate(DateTime.Now, CultureInfo.CurrentCulture);
            Assert.AreEqual(true, result.IsValid, "Nulable in this test should always be valid");

            rule.Min = DateTime.Now.AddDays(-1);
            result = rule.Validate(DateTime.Now.AddDays(-2), CultureInfo.CurrentCulture);
            Assert.AreEqual(false, result.IsValid, "Non Nulable in this test should NOT always be valid");
        }

        /// <summary>
        /// With Min two days back, the current time must pass and a time three days back must fail.
        /// </summary>
        [Test()]
        public void TestNotAcceptSubClassValid()
        {
            MinMaxValidationRule rule = new MinMaxValidationRule();
            rule.Min = DateTime.Now.AddDays(-2);

            ValidationResult result = rule.Validate(DateTime.Now, CultureInfo.CurrentCulture);
            Assert.AreEqual(true, result.IsValid);

            result = rule.Validate(DateTime.Now.AddDays(-3), CultureInfo.CurrentCulture);
            Assert.AreEqual(false, result.IsValid, "Non Nulable in this test should always be valid");
        }

        [Test()]
        public void ValidatonCumulativeRatesByCreateRatesClass()
        {
            // The rows carry cumulative rates 1, 2 and 4, a total of 7. The rule is expected to
            // pass with Min 5 and fail with Min 10.
            ArrayList arr = new ArrayList { 
                new ChannelRateRow(1, Belmeto.LoggerApp.SymPro.Wpf.Convert.SVChannelType.RAIN, null, 0, 
                    Belmeto.LoggerApp.SymPro.Wpf.Convert.SVCalculation.INDEPWAVEFORM, 0, cumulativeRate:1),
                new ChannelRateRow(2, Belmeto.LoggerApp.SymPro.Wpf.Convert.SVChannelType.IPRESS, null, 0,
                    Belmeto.LoggerApp.SymPro.Wpf.Convert.SVCalculation.INDEPWAVEFORM, 0, cumulativeRate:2),
                new ChannelRateRow(3, Belmeto.LoggerApp.SymPro.Wpf.Convert.SVChannelType.IPRESS, null, 0,
                    Belmeto.LoggerApp.SymPro.Wpf.Convert.SVCalculation.INDEPWAVEFORM, 0, cumulativeRate:4),
                
            };

            MinMaxValidationRule rule = new MinMaxValidationRule();
            rule.Min = 5;

            ValidationResult result = rule.Validate(arr, CultureInfo.CurrentCulture);
            Assert.AreEqual(true, result.IsValid);

            rule.Min = 10;
            result = rule.Validate(arr, CultureInfo.CurrentCulture);
            Assert.AreEqual(false, result.IsValid);

            // The first RemoveAt(1) drops the rate-2 row and shifts the rate-4 row into index 1,
            // so the second call removes that row. Only the rate-1 row is left, and it must still
            // fail Min 10.
            arr.RemoveAt(1);
            arr.RemoveAt(1);
            rule.Min = 10;
            result = rule.Validate(arr, CultureInfo.CurrentCulture);
            Assert.AreEqual(false, result.IsValid);
        }
    }
}
