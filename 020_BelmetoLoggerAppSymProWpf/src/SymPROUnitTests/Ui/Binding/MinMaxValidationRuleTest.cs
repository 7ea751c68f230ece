/*
 * Exercises the TimeSpan form of MinMaxValidationRule by calling Validate with TimeSpans, and in
 * two tests with plain integers, and asserting only IsValid. Some rules are also given a
 * measurement configuration, the session collection interval, a percentage and sometimes a second
 * configuration. BeforeClass builds every rule once for the fixture from the session and the two
 * channel record configurations in the field initializers. The tests then share those rules, so
 * they rely on Validate leaving a rule unchanged. The one test that needs other settings builds
 * its own rule.
 */
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using NUnit.Framework;
using Belmeto.LoggerApp.SymPro.Model.Logger;
using Belmeto.LoggerApp.SymPro.Models.Logger;
using Belmeto.LoggerApp.SymPro.Wpf.UI.Binding;
using Belmeto.LoggerApp.SymPro.Wpf.Utility;
using Belmeto.SymProCommon;

namespace SymPROUnitTests.Ui.Binding
{
    [TestFixture()]
    public class MinMaxValidationRuleTest
    {
        /// <summary>
        /// Runs once before any test of the fixture, as NUnit's TestFixtureSetUp, and after the
        /// field initializers. That order means session.Model and
        /// measurement_configuration_testRates already exist when it reads them.
        /// </summary>
        [TestFixtureSetUp]
        public void BeforeClass()
        {
            // Wraps the Model of the Session made in the field initializer. This one instance is
            // handed to every rule that takes a session interval.
            session_collectionInterval = new SessionCollectionInterval(session.Model);
            // Built from the Battery record at index 0. It becomes the configuration of
            // maxChannelWaveformSamplesLessThanCollInt and the extra last argument of
            // maxChannelWaveformSamplesEventRate.
            measurement_configuration_collectionInterval =
                new MeasurementConfiguration(measurement_configuration_testRates[0]);

            // Built from the Defined record at index 1. The 0-percent, 20-percent and event-rate
            // waveform rules all take it as their configuration.
            measurement_configuration_datapointperiod = new MeasurementConfiguration(measurement_configuration_testRates[1]);



            // The first argument is 20 minutes, the second is zero and the mode is Min. The tests
            // expect 19 min 59 s rejected and 21 min 1 s accepted.
            min20MinRule = new MinMaxValidationRule(new System.TimeSpan(0, 20, 0), new System.TimeSpan(0, 0, 0),
                MinMaxValidationRule.MinMax.Min);
            min10MinRule = new MinMaxValidationRule(new System.TimeSpan(0, 10, 0), new System.TimeSpan(0, 0, 0),
                MinMaxValidationRule.MinMax.Min);
            // new TimeSpan(0, 0, 2) is two seconds. The tests expect 3 s accepted and 59 s
            // rejected by this rule.
            min2Rule = new MinMaxValidationRule(new System.TimeSpan(0, 0, 2), new System.TimeSpan(0, 0, 0),
                MinMaxValidationRule.MinMax.Min);
            // Both TimeSpans come from DAYSTOTIMESPAN(5, Days) and the mode is Max.
            // TestMaxTotalRecordsValid1 expects a zero TimeSpan accepted, and
            // TestMaxTotalRecordsInvalid expects 1, 3, 5 and 6 hours rejected.
            maxTotalRecordsRule = new MinMaxValidationRule(SymproUnits.DAYSTOTIMESPAN(5, DateTimeComponentType.Days),
                SymproUnits.DAYSTOTIMESPAN(5, DateTimeComponentType.Days),MinMaxValidationRule.MinMax.Max);

            // The three waveform-sample rules share a one-hour first TimeSpan, a zero second
            // TimeSpan, the Defined-channel configuration and the session interval. They differ
            // only in the trailing percentage, 0 or .2, and in whether the battery configuration
            // is added as a last argument.
            maxChannelWaveformSamples0Percent = new MinMaxValidationRule(
                    new System.TimeSpan(1, 0, 0), new System.TimeSpan(),
                    MinMaxValidationRule.MinMax.Max, measurement_configuration_datapointperiod, session_collectionInterval, 0);
            maxChannelWaveformSamples20Percent = new MinMaxValidationRule(
                new System.TimeSpan(1, 0, 0), new System.TimeSpan(),
                MinMaxValidationRule.MinMax.Max, measurement_configuration_datapointperiod, session_collectionInterval, .2);
            maxChannelWaveformSamplesEventRate = new MinMaxValidationRule(
                new System.TimeSpan(1, 0, 0), new System.TimeSpan(),
                MinMaxValidationRule.MinMax.Max, measurement_configuration_datapointperiod, session_collectionInterval, .2, measurement_configuration_collectionInterval);

            // Built like maxChannelWaveformSamples0Percent except that the battery configuration
            // takes the Defined one's place. The tests put its boundary between 8 h 20 min, which
            // is accepted, and 8 h 20 min 1 s, which is rejected.
            maxChannelWaveformSamplesLessThanCollInt = new MinMaxValidationRule(
                    new System.TimeSpan(1, 0, 0), new System.TimeSpan(),
                    MinMaxValidationRule.MinMax.Max, measurement_configuration_collectionInterval, session_collectionInterval, 0);

            // Built like maxTotalRecordsRule but from DAYSTOTIMESPAN of 2 days.
            // TestOpenLoopEventRateValid expects 2 hours accepted and TestOpenLoopEventRateInvalid
            // expects 3 hours rejected.
            openLoopEventsRule = new MinMaxValidationRule(SymproUnits.DAYSTOTIMESPAN(2, DateTimeComponentType.Days), SymproUnits.DAYSTOTIMESPAN(2, DateTimeComponentType.Days),MinMaxValidationRule.MinMax.Max);

            // The five-argument TimeSpan constructor takes milliseconds last, so 2000 ms is a
            // two-second first argument. The tests on this rule pass the integers 1 and 3 rather
            // than TimeSpans and expect 1 accepted and 3 rejected.
            max2RuleLongValue = new MinMaxValidationRule(new System.TimeSpan(0, 0, 0, 0, 2000), new System.TimeSpan(0, 0, 0), MinMaxValidationRule.MinMax.Max);

            // 7 years
            tooLargeValue = new MinMaxValidationRule(SymproUnits.DAYSTOTIMESPAN(2557, DateTimeComponentType.Days), new System.TimeSpan(0, 0, 0), MinMaxValidationRule.MinMax.Max);
            // less than 6 days
            maxTotalRecordsRuleGood = new MinMaxValidationRule(SymproUnits.DAYSTOTIMESPAN(5, DateTimeComponentType.Days), SymproUnits.DAYSTOTIMESPAN(5, DateTimeComponentType.Days),MinMaxValidationRule.MinMax.Max);
            // 6 days
            maxTotalRecordsAlmostRule = new MinMaxValidationRule(SymproUnits.DAYSTOTIMESPAN(6, DateTimeComponentType.Days), SymproUnits.DAYSTOTIMESPAN(6, DateTimeComponentType.Days), MinMaxValidationRule.MinMax.Max);

            // TimeSpan(0, 6, 40) is 6 min 40 s, 400 s in all. TestMaxActivateTimeValid expects a
            // value equal to it to pass and 7 min 40 s to fail, so the Max bound is inclusive.
            maxActivateTimeRule = new MinMaxValidationRule(new System.TimeSpan(0, 6, 40), new System.TimeSpan(0, 0, 0),
                MinMaxValidationRule.MinMax.Max);
        }

        /// <summary>
        /// Field initializers run when NUnit creates the fixture instance, which happens before
        /// BeforeClass. This Session and its Model are therefore ready when BeforeClass passes the
        /// Model to SessionCollectionInterval.
        /// </summary>
        Belmeto.LoggerApp.SymPro.Models.DataAccess.Session session = new Belmeto.LoggerApp.SymPro.Models.DataAccess.Session() { Model = new Session() };
        SessionCollectionInterval session_collectionInterval;
        /// <summary>
        /// Index 0 is a Battery record and index 1 a Defined record, both with SVCalculation.Sum.
        /// BeforeClass wraps each in its own MeasurementConfiguration.
        /// </summary>
        SvChannelRecordConfiguration[] measurement_configuration_testRates = new SvChannelRecordConfiguration[] {
                new SvChannelRecordConfiguration(1, SVChannelType.Battery, 7, 0, SVCalculation.Sum, 0, true),
                new SvChannelRecordConfiguration(2, SVChannelType.Defined, 0x1310, 0, SVCalculation.Sum, 0, true)
        };
        Belmeto.LoggerApp.SymPro.Models.Logger.MeasurementConfiguration measurement_configuration_datapointperiod;
        Belmeto.LoggerApp.SymPro.Models.Logger.MeasurementConfiguration measurement_configuration_collectionInterval;

        /// <summary>
        /// Each rule field is assigned once in BeforeClass and afterwards only read by the tests.
        /// </summary>
        MinMaxValidationRule min20MinRule;
        MinMaxValidationRule max2RuleLongValue;
        MinMaxValidationRule tooLargeValue;
        MinMaxValidationRule maxTotalRecordsRule;
        MinMaxValidationRule min10MinRule;
        MinMaxValidationRule min2Rule;
        MinMaxValidationRule maxTotalRecordsRuleGood;
        MinMaxValidationRule maxTotalRecordsAlmostRule;
        MinMaxValidationRule maxActivateTimeRule;

        MinMaxValidationRule maxChannelWaveformSamples0Percent;
        MinMaxValidationRule maxChannelWaveformSamples20Percent;
        MinMaxValidationRule maxChannelWaveformSamplesEventRate;

        MinMaxValidationRule maxChannelWaveformSamplesLessThanCollInt;

        MinMaxValidationRule openLoopEventsRule;

        /// <summary>
        /// The 20-percent rule is probed on both sides of two hours. 1 h 59 min 59 s must fail
        /// here, while 2 h 0 min 1 s must pass in TestMinutesEqualDatapointValid.
        /// </summary>
        [Test()]
        public void TestMinutesLessThanDatapointInvalid()
        {
            var result = maxChannelWaveformSamples20Percent.Validate(new System.TimeSpan(1, 59, 59), CultureInfo.InvariantCulture);
            Assert.AreEqual(false, result.IsValid, "Validation error expected Length > (600 * .9)");
        }

        [Test()]
        public void TestMinutesLessThanDatapointWithEventRateInvalid()
        {
            var result = maxChannelWaveformSamples20Percent.Validate(new System.TimeSpan(1, 59, 59), CultureInfo.InvariantCulture);
            Assert.AreEqual(false, result.IsValid, "Validation error expected Length > (600 * .9 * 10)");
        }

        [Test()]
        public void TestMinutesEqualDatapointValid()
        {
            var result = maxChannelWaveformSamples20Percent.Validate(new System.TimeSpan(2, 0, 1), CultureInfo.InvariantCulture);
            Assert.AreEqual(true, result.IsValid, "Validation error expected Length > (600 * .9)");
        }

        [Test()]
        public void TestMinutesGreaterThanDatapointInvalid()
        {
            var result = maxChannelWaveformSamples20Percent.Validate(new System.TimeSpan(3, 0, 1), CultureInfo.InvariantCulture);
            Assert.AreEqual(false, result.IsValid, "Validation error expected Length > (600 * .9)");
        }

        /// <summary>
        /// Uses the parameterless constructor with an object initializer, so only Max (30 min) and
        /// SessionCollectionInterval are set. A value 10 s over Max is expected to fail.
        /// </summary>
        [Test()]
        public void CalculateOpenLoopAlarm_Invalid()
        {
            MinMaxValidationRule rule = new MinMaxValidationRule
            {
                Max = new System.TimeSpan(0, 30, 0),
                SessionCollectionInterval = session_collectionInterval
            };
            // InstalledUICulture is used here, whereas the other tests pass the invariant culture.
            var err = rule.Validate(new System.TimeSpan(0, 30, 10), CultureInfo.InstalledUICulture);
            Assert.AreEqual(err.IsValid, false);
        }

        [Test()]
        public void TestMinLowerThanTimespanInvalid()
        {
            var result = min20MinRule.Validate(new System.TimeSpan(0, 19, 59), CultureInfo.InvariantCulture);
            Assert.AreEqual(false, result.IsValid, "Validation error expected");
        }

        /// <summary>
        /// 59 seconds against the two-second Min rule is expected to fail.
        /// </summary>
        [Test()]
        public void TestMinLowerThanTimespanInvalid2()
        {
            var result = min2Rule.Validate(new System.TimeSpan(0, 0, 59), CultureInfo.InvariantCulture);
            Assert.AreEqual(false, result.IsValid, "Validation error expected");
        }

        [Test()]
        public void TestMinEqualToTimespanValid()
        {
            var result = min20MinRule.Validate(new System.TimeSpan(0, 21, 1), CultureInfo.InvariantCulture);
            Assert.AreEqual(true, result.IsValid, "Validation error not expected");
        }

        [Test()]
        public void TestMinGreaterTimespanValid()
        {
            var result = min10MinRule.Validate(new System.TimeSpan(0, 21, 3), CultureInfo.InvariantCulture);
            Assert.AreEqual(true, result.IsValid, "Validation error not expected");
        }

        [Test()]
        public void TestMinGreaterTimespanValid2()
        {
            var result = min10MinRule.Validate(new System.TimeSpan(0, 11, 18), CultureInfo.InvariantCulture);
            Assert.AreEqual(true, result.IsValid, "Validation error not expected");
        }

        [Test()]
        public void TestMinGreaterTimespanValid3()
        {
            var result = min2Rule.Validate(new System.TimeSpan(0, 0, 3), CultureInfo.InvariantCulture);
            Assert.AreEqual(true, result.IsValid, "Validation error not expected");
        }

        [Test()]
        public void TestMaxTotalRecordsValid1()
        {
            var result = maxTotalRecordsRule.Validate(new System.TimeSpan(0, 0, 0), CultureInfo.InvariantCulture);
            Assert.AreEqual(true, result.IsValid, "Validation error not expected on {0}", 0);
        }

        /// <summary>
        /// Runs maxTotalRecordsRuleGood, built from 5 days, and maxTotalRecordsAlmostRule, built
        /// from 6 days, over values from 0 to 6 hours and expects every value accepted. The extra
        /// format arguments only feed the failure messages.
        /// </summary>
        [Test()]
        public void TestMaxTotalRecordsValid()
        {
            var result = maxTotalRecordsRuleGood.Validate(new System.TimeSpan(0, 0, 0), CultureInfo.InvariantCulture);
            Assert.AreEqual(true, result.IsValid, "Validation error not expected on {0}", 0);


            var resultTotalRec = maxTotalRecordsRuleGood.Validate(new System.TimeSpan(1, 0, 0), CultureInfo.InvariantCulture);
            Assert.AreEqual(true, resultTotalRec.IsValid);

            var result2 = maxTotalRecordsAlmostRule.Validate(new System.TimeSpan(1, 0, 0), CultureInfo.InvariantCulture);
            Assert.AreEqual(true, result2.IsValid, "Validation error not expected 2 {0}", 4 * 24);

            var result3 = maxTotalRecordsAlmostRule.Validate(new System.TimeSpan(3, 0, 0), CultureInfo.InvariantCulture);
            Assert.AreEqual(true, result3.IsValid, "Validation error not expected 3 {0}", 4 * 24);

            var result4 = maxTotalRecordsAlmostRule.Validate(new System.TimeSpan(5, 0, 0), CultureInfo.InvariantCulture);
            Assert.AreEqual(true, result4.IsValid, "Validation error not expected 4 {0}", 4 * 24);

            var result5 = maxTotalRecordsAlmostRule.Validate(new System.TimeSpan(6, 0, 0), CultureInfo.InvariantCulture);
            Assert.AreEqual(true, result5.IsValid, "Validation error not expected 5 {0}", 4 * 24);
        }

        [Test()]
        public void TestMaxActivateTimeValid()
        {
            var result = maxActivateTimeRule.Validate(new System.TimeSpan(0, 6, 40), CultureInfo.InvariantCulture);
            Assert.AreEqual(true, result.IsValid, "Validation error  expected on");
            var result2 = maxActivateTimeRule.Validate(new System.TimeSpan(0, 7, 40), CultureInfo.InvariantCulture);
            Assert.AreEqual(false, result2.IsValid, "Validation error  not expected on");
        }

        /// <summary>
        /// Validate receives an int here, so the rule has to take a non-TimeSpan value and return a
        /// result without throwing.
        /// </summary>
        [Test()]
        public void TestMaxValidLongValue()
        {
            var result = max2RuleLongValue.Validate(1, CultureInfo.InvariantCulture);
            Assert.AreEqual(true, result.IsValid, "Validation error  not expected on");
        }

        [Test()]
        public void TestMaxValidLongValueFalse()
        {
            var result = max2RuleLongValue.Validate(3, CultureInfo.InvariantCulture);
            Assert.AreEqual(false, result.IsValid, "Validation error expected on");
        }

        /// <summary>
        /// A zero TimeSpan is expected to fail against the rule built from 2557 days.
        /// </summary>
        [Test()]
        public void TestMaxTooLargeValue()
        {
            var result = tooLargeValue.Validate(new System.TimeSpan(0, 0, 0), CultureInfo.InvariantCulture);
            Assert.AreEqual(false, result.IsValid, "Validation error expected 1 on {0}", 1);
        }

        [Test()]
        public void TestMaxTotalRecordsInvalid()
        {
            var result = maxTotalRecordsRule.Validate(new System.TimeSpan(1, 0, 0), CultureInfo.InvariantCulture);
            Assert.AreEqual(false, result.IsValid, "Validation error expected 1 on {0}", 1);

            var result2 = maxTotalRecordsRule.Validate(new System.TimeSpan(3, 0, 0), CultureInfo.InvariantCulture);
            Assert.AreEqual(false, result2.IsValid, "Validation error expected 3 on {0}", 3);

            var result3 = maxTotalRecordsRule.Validate(new System.TimeSpan(5, 0, 0), CultureInfo.InvariantCulture);
            Assert.AreEqual(false, result3.IsValid, "Validation error expected 5 on {0}", 5);

            var result4 = maxTotalRecordsRule.Validate(new System.TimeSpan(6, 0, 0), CultureInfo.InvariantCulture);
            Assert.AreEqual(false, result4.IsValid, "Validation error expected 6 on {0}", 6);
        }

        /// <summary>
        /// The same 2 h 30 min value must pass both the 20-percent and the 0-percent rule.
        /// </summary>
        [Test()]
        public void TestMaxSamplesNo20PercentDatapointValid()
        {
            var result = maxChannelWaveformSamples20Percent.Validate(new System.TimeSpan(2, 30, 0), CultureInfo.InvariantCulture);
            Assert.AreEqual(true, result.IsValid, "Validation error not expected when only ajusting for primary channel");

            result = maxChannelWaveformSamples0Percent.Validate(new System.TimeSpan(2, 30, 0), CultureInfo.InvariantCulture);
            Assert.AreEqual(true, result.IsValid, "should not have ajusted addl channels for data point Period. RecordCount Percent 0");
        }

        [Test()]
        public void TestMaxSamplesNo100PercentDatapointValid()
        {
            // Twelve hours is expected to pass the 20-percent rule, while sixteen hours fails it
            // in TestMaxSamples20PercentDatapointInValid.
            var result = maxChannelWaveformSamples20Percent.Validate(new System.TimeSpan(12, 00, 0), CultureInfo.InvariantCulture);
            Assert.AreEqual(true, result.IsValid, "Validation error not expected");
        }

        [Test()]
        public void TestMaxSamplesNo2ndChannelValid()
        {

            // 55 minutes is probed against the two percentages. 55 min 0 s must pass the 0-percent
            // rule, and 55 min 1 s must fail the 20-percent rule in the next test.
            var result = maxChannelWaveformSamples0Percent.Validate(new System.TimeSpan(0, 55, 00), CultureInfo.InvariantCulture);
            Assert.AreEqual(true, result.IsValid, "Validation error not expected for 0 percent");
        }

        [Test()]
        public void TestMaxSamples2ndChannel20PercentInValid()
        {
            var result = maxChannelWaveformSamples20Percent.Validate(new System.TimeSpan(0, 55, 01), CultureInfo.InvariantCulture);
            Assert.AreEqual(false, result.IsValid, "Validation error expected for 20%");
        }

        [Test()]
        public void TestMaxEventRateChannelValid()
        {
            // The event-rate rule is probed 9 s apart: 2 h 30 min 1 s must pass here and 2 h 30
            // min 10 s must fail in the next test.
            var result = maxChannelWaveformSamplesEventRate.Validate(new System.TimeSpan(2, 30, 1), CultureInfo.InvariantCulture);
            Assert.AreEqual(true, result.IsValid, "Validation error not expected for was was for event rate, now should be all channels");

        }

        [Test()]
        public void TestMaxEventRateChannelInValid()
        {
            var result = maxChannelWaveformSamplesEventRate.Validate(new System.TimeSpan(2, 30, 10), CultureInfo.InvariantCulture);
            Assert.AreEqual(false, result.IsValid, "Validation error expected for 20% + event rate");
        }

        [Test()]
        public void TestMaxSamples20PercentDatapointInValid()
        {
            var result = maxChannelWaveformSamples20Percent.Validate(new System.TimeSpan(16, 00, 0), CultureInfo.InvariantCulture);
            Assert.AreEqual(false, result.IsValid, "Validation error expected 20% ");
        }

        [Test()]
        public void TestLessThanNewCollectionValid()
        {
            var result = maxChannelWaveformSamplesLessThanCollInt.Validate(new System.TimeSpan(8, 20, 0), CultureInfo.InvariantCulture);
            Assert.AreEqual(true, result.IsValid, "Validation error not expected 20% ");
        }

        [Test()]
        public void TestLessThanNewCollectionInValid()
        {
            var result = maxChannelWaveformSamplesLessThanCollInt.Validate(new System.TimeSpan(8, 20, 1), CultureInfo.InvariantCulture);
            Assert.AreEqual(false, result.IsValid, "Validation error expected 20%");
        }

        [Test()]
        public void TestOpenLoopEventRateInvalid()
        {
            var result = openLoopEventsRule.Validate(new System.TimeSpan(3, 0, 0), CultureInfo.InvariantCulture);
            Assert.AreEqual(false, result.IsValid, "Validation error open loop expected 2");
        }

        [Test()]
        public void TestOpenLoopEventRateValid()
        {
            var result = openLoopEventsRule.Validate(new System.TimeSpan(2, 0, 0), CultureInfo.InvariantCulture);
            Assert.AreEqual(true, result.IsValid, "Validation error open loop event expected valid 2");
        }
    }
}
