/*
 * Checks that UpDownAsStringValueConverter formats a TimeSpan as a minutes:seconds string and
 * parses one back, with the converter parameter changing which parts are written or read, as the
 * expected strings show.
 */
using NUnit.Framework;
using System;
using Belmeto.LoggerApp.SymPro.Wpf.UI.Binding;
using System.Windows.Data;
using System.Windows;

namespace SymPROUnitTests.Ui.Binding
{
    [TestFixture()]
    public class UpDownAsStringValueConverterTest
    {
        UpDownAsStringValueConverter target;

        /// <summary>
        /// One converter instance is created for the whole fixture and shared by all tests.
        /// </summary>
        [TestFixtureSetUp]
        public void BeforeClass()
        {
            target = new UpDownAsStringValueConverter();
        }

        [Test()]
        public void ConvertTestFormatTimespan()
        {
            var actual = target.Convert(new TimeSpan(0, 1, 5), null, "mm:ss", null);
            Assert.AreEqual("01:05",actual );
        }

        /// <summary>
        /// With a parameter of only "mm" or only "ss", that part stays as literal text and the
        /// other part is filled in. A parameter naming neither, such as "aa", gives the full
        /// "01:05".
        /// </summary>
        [Test()]
        public void ConvertTestJustText()
        {
            var actual = target.Convert(new TimeSpan(0, 1, 5), null, "mm", null);
            Assert.AreEqual("mm:05", actual);

            actual = target.Convert(new TimeSpan(0, 1, 5), null, "ss", null);
            Assert.AreEqual("01:ss", actual);

            actual = target.Convert(new TimeSpan(0, 1, 5), null, "aa", null);
            Assert.AreEqual("01:05", actual);

        }

        /// <summary>
        /// With "mm", only the minutes of "01:05" are kept, giving 1 min, and with "ss" only the
        /// seconds, giving 5 s. "01:ss" under "mm:ss" is still expected to give 1 min 5 s.
        /// </summary>
        [Test()]
        public void ConvertBackTestFormat()
        {
            var actual = target.ConvertBack("01:05", null, "mm:ss", null);
            Assert.AreEqual(new TimeSpan(0, 1, 5), actual);

            actual = target.ConvertBack("01:05", null, "mm", null);
            Assert.AreEqual(new TimeSpan(0, 1, 0), actual);

            actual = target.ConvertBack("01:05", null, "ss", null);
            Assert.AreEqual(new TimeSpan(0, 0, 5), actual);

            actual = target.ConvertBack("01:ss", null, "mm:ss", null);
            Assert.AreEqual(new TimeSpan(0, 1, 5), actual);

            actual = target.ConvertBack("10:02", null, "mm:ss", null);
            Assert.AreEqual(new TimeSpan(0, 10, 2), actual);

        }

    }
}
