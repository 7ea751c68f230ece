/*
 * Tests SensorConfigurationViewModel against mock logger processors. One fixture-wide target is
 * bound to a 1k test site in BeforeClass and watched by a PropertyChangedListener, and AfterClass
 * removes both. ProcessorLoadAndUpdate drives a load and then a save through two processors. It
 * checks which property changes each step raises and that the loaded channel configuration bytes
 * equal a binary test file. A separate test checks the daily-maximum flag on channel rates built
 * directly from raw records.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NUnit.Framework;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Wpf.Convert;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Interfaces;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.Logger.Communication;
using Belmeto.Logger.Repository.SymphoniePro;
using System.Threading;
using System.IO;

namespace SymPROUnitTests.ViewModel.Device
{
    [TestFixture()]
    public class SensorConfigurationViewModelTest
    {
        /// <summary>
        /// Four flags are passed, so supportsLongControlStartingAddress takes its default of true.
        /// </summary>
        private readonly SensorConfigurationViewModel _Target = new SensorConfigurationViewModel(true, true, true, true);
        private readonly PropertyChangedListener _PropertyChangedListener = new PropertyChangedListener();

        [TestFixtureSetUp]
        public void BeforeClass()
        {
            _Target.PropertyChanged += _PropertyChangedListener.PropertyChanged;

            _Target.SymPROSite = SymPROSiteTest.CreateSymPROSite1k();
        }

        [TestFixtureTearDown]
        public void AfterClass()
        {
            _Target.PropertyChanged -= _PropertyChangedListener.PropertyChanged;

            SymPROSiteTest.DeleteSymPROSite1000();
        }

        /// <summary>
        /// The first processor serves the load and a new ComReadingsProcessor around
        /// processorBuilder serves the save. fileName is both the mock's data source and the source
        /// of the expected configuration bytes.
        /// </summary>
        private async Task ProcessorLoadAndUpdate(ComReadingsProcessor processor, ComReadingsProcessor processorBuilder, string fileName)
        {
            _Target.SymPROSite.LoggerServices.Processor = processor;
            await _Target.LoadChannelRatesAsync();
            _PropertyChangedListener.AssertGetPropertiesTouched(new[] {"ChannelRates", "ExcPulseDurationMs", "ReportingPeriod"});
            _PropertyChangedListener.AssertNumberOfCallsTo("ChannelRates", 1);
            _PropertyChangedListener.AssertNumberOfCallsTo("ExcPulseDurationMs", 1);
            _PropertyChangedListener.AssertNumberOfCallsTo("ReportingPeriod", 1);
            _PropertyChangedListener.AssertAllPropertiesNotTouched(new[] {"SelectedChannelId", "SelectedChannelRate", "SelectedChannelType"});

            // BitConverter.ToString turns the bytes into dash-separated hex pairs such as 0A-FF,
            // so a mismatch shows as a readable string difference.
            string expectedConfig1k = BitConverter.ToString(File.ReadAllBytes(fileName));
            string actualConfig1k = BitConverter.ToString(_Target.ChannelRates.ChannelConfigData);

            Assert.AreEqual(expectedConfig1k, actualConfig1k);

            _Target.SymPROSite.LoggerServices.Processor =
                new ComReadingsProcessor(processorBuilder, new FrameProcessorLogger());
            // Channel 0 is switched off before saving. Afterwards the configuration bytes are
            // still expected to match the file.
            _Target.ChannelRates[0].ChannelInUse = false;
            await _Target.UpdateChannelRatesAsync();
            WaitFor1SecondAndThrowExceptionIfError();
            _PropertyChangedListener.AssertNoPropertiesTouched();

            expectedConfig1k = BitConverter.ToString(File.ReadAllBytes(fileName));
            actualConfig1k = BitConverter.ToString(_Target.ChannelRates.ChannelConfigData);

            Assert.AreEqual(expectedConfig1k, actualConfig1k);
        }

        /// <summary>
        /// The one-second sleep comes before ThrowExceptionIfTaskSaveFileExceptionHappened, so the
        /// check runs only after the update has had that long to finish.
        /// </summary>
        private void WaitFor1SecondAndThrowExceptionIfError()
        {
            Thread.Sleep(TimeSpan.FromSeconds(1));
            _Target.ThrowExceptionIfTaskSaveFileExceptionHappened();
        }

        #region Calc Sum Channel validation

        [Test]
        public void ChannelRatesTest_CalcSumChannelWhenDailySumCalculationIsNotSupported()
        {
            // Arrange
            ChannelRates channelRates = new ChannelRates();
            // These rates are built directly, apart from the view model. Each one is expected to
            // have DailyMaximumIsEnabled false, whether its calculation is Indep or CalcSum.
            channelRates.TestInitialize(new List<SVChannelRecord>
            {
                new TestSVChannelRecord(1, SVChannelType.TotExt, 5, 0, SVCalculation.Indep, 0, false),
                new TestSVChannelRecord(2, SVChannelType.TotExt, 5, 0, SVCalculation.CalcSum, 0, false),
                new TestSVChannelRecord(3, SVChannelType.TotExt, 5, 0, SVCalculation.CalcSum, 0, false)
            });
            // Assert
            Assert.IsFalse(channelRates[0].DailyMaximumIsEnabled);
            Assert.IsFalse(channelRates[1].DailyMaximumIsEnabled);
            Assert.IsFalse(channelRates[2].DailyMaximumIsEnabled);
        }

        /// <summary>
        /// Passes every argument straight to the SVChannelRecord base constructor, giving the test
        /// a concrete record type to build.
        /// </summary>
        internal class TestSVChannelRecord : SVChannelRecord
        {
            public TestSVChannelRecord(int id, SVChannelType type, int rate, byte testType,
                SVCalculation calcType, byte calcArgument, bool channelInUse) :
                base(id, type, rate, testType, calcType, calcArgument, channelInUse)
            {
            }
        }

        #endregion

        #region Channel Rates

        [Test]
        public async Task ProcessorLoadAndUpdate_ReadsChannelsFrom1kSuperRec2TimesAndUpdates1k()
        {
            // The path is relative, so it resolves against the test run's working directory.
            const string fileName = @"Model\_logger\Testdata\SLTRMTo1k.bin";
            MockProcessor mockProcessor = MockProcessor.Create1kMockProcessorToSuperRec(fileName);
            ComReadingsProcessor processor = ComReadingsProcessorTest.CreateComReadingsProcessor(mockProcessor);
            // The builder mock starts empty and backs the processor that is swapped in for the
            // save step.
            MockProcessor mockProcessorBuilder = new MockProcessor();
            ComReadingsProcessor processorBuilder = ComReadingsProcessorTest.CreateComReadingsProcessor(mockProcessorBuilder);

            await ProcessorLoadAndUpdate(processor, processorBuilder, fileName);
        }

        #endregion Channel Rates
    }
}
