/*
 * Unit tests pinning the text that FormatSendAnnex1bParameters.LocaliseTimeDate returns for a
 * "time date offset" string. Each test builds a fresh formatter, passes one input and compares the
 * whole result with a fixed string, so a change to padding, separators or offset handling shows up
 * as a mismatch. Inputs vary the date separator, leading zeros, the sign of the offset's hours and
 * minutes, a date alone, and a year-first date under the sv-SE culture. Every expected result has
 * two-digit hours, minutes, day and month, with dots between the date parts.
 */
namespace KLine.Parameters.TestFenmerex.WP.Common.Services.Libraries.KLine.Parameters.Test
{
    using System;
    using System.Globalization;
    using System.Threading;
    using NUnit.Framework;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;

    /// <summary>
    /// FormatSendAnnex1bParameters test class
    /// </summary>
    [TestFixture]
    public class FormatSendAnnex1bParametersTest
    {
        /// <summary>
        /// LocaliseTimeDate the valid returns string.
        /// </summary>
        [Test]
        public void LocaliseTimeDate_Valid_ReturnsString()
        {
            // The slash-separated date comes back with dots, while the time and the "00:00" offset
            // are unchanged.
            string expected = "09:09 01.01.2011 00:00";
            var info = new FormatSendAnnex1bParameters();
            string actual = info.LocaliseTimeDate("09:09 01/01/2011 00:00");
            Assert.AreEqual(expected, actual);
        }

        /// <summary>
        /// LocaliseTimeDate the negative offset returns string.
        /// </summary>
        [Test]
        public void LocaliseTimeDate_NegativeOffset_ReturnsString()
        {
            string expected = "09:09 01.01.2011 -01:00";
            var info = new FormatSendAnnex1bParameters();
            // Dashes are accepted as date separators the same way slashes are, and a negative hour
            // offset keeps its minus sign.
            string actual = info.LocaliseTimeDate("09:09 01-01-2011 -01:00");
            Assert.AreEqual(expected, actual);
        }

        /// <summary>
        /// LocaliseTimeDate the no padding req returns string.
        /// </summary>
        [Test]
        public void LocaliseTimeDate_NoPaddingReq_ReturnsString()
        {
            // The time, day and month already have two digits, so only the date separators differ
            // between the input and the expected text.
            string expected = "13:19 11.11.2011 -01:00";
            var info = new FormatSendAnnex1bParameters();
            string actual = info.LocaliseTimeDate("13:19 11-11-2011 -01:00");
            Assert.AreEqual(expected, actual);
        }

        /// <summary>
        /// LocaliseTimeDate the positive offset returns string.
        /// </summary>
        [Test]
        public void LocaliseTimeDate_PositiveOffset_ReturnsString()
        {
            string expected = "09:09 01.01.2011 01:00";
            var info = new FormatSendAnnex1bParameters();
            string actual = info.LocaliseTimeDate("09:09 01-01-2011 01:00");
            // Both strings are written to the console so a failing comparison can be read in the
            // test output.
            Console.Out.WriteLine(expected);
            Console.Out.WriteLine(actual);
            Assert.AreEqual(expected, actual);
        }

        /// <summary>
        /// LocaliseTimeDate the negative minutes offset returns string.
        /// </summary>
        [Test]
        public void LocaliseTimeDate_NegativeMinutesOffset_ReturnsString()
        {
            // The sign is carried on both parts of the offset, "-01:-30", and the expected text
            // keeps both signs as given.
            string expected = "09:09 01.01.2011 -01:-30";
            var info = new FormatSendAnnex1bParameters();
            string actual = info.LocaliseTimeDate("09:09 01-01-2011 -01:-30");
            Console.Out.WriteLine(expected);
            Console.Out.WriteLine(actual);
            Assert.AreEqual(expected, actual);
        }

        /// <summary>
        /// LocaliseTimeDate the positive minutes offset returns string.
        /// </summary>
        [Test]
        public void LocaliseTimeDate_PositiveMinutesOffset_ReturnsString()
        {
            // A positive minutes offset such as "01:30" passes through with no plus sign added.
            string expected = "09:09 01.01.2011 01:30";
            var info = new FormatSendAnnex1bParameters();
            string actual = info.LocaliseTimeDate("09:09 01-01-2011 01:30");
            Console.Out.WriteLine(expected);
            Console.Out.WriteLine(actual);
            Assert.AreEqual(expected, actual);
        }

        /// <summary>
        /// LocaliseTimeDate the unpadded date returns string.
        /// </summary>
        [Test]
        public void LocaliseTimeDate_UnpaddedDate_ReturnsString()
        {
            string expected = "09:09 01.01.2011 -01:-30";
            var info = new FormatSendAnnex1bParameters();
            // A single-digit hour, minute, day and month are each padded to two digits: "9:9
            // 1-1-2011" becomes "09:09 01.01.2011".
            string actual = info.LocaliseTimeDate("9:9 1-1-2011 -01:-30");
            Console.Out.WriteLine(expected);
            Console.Out.WriteLine(actual);
            Assert.AreEqual(expected, actual);
        }

        /// <summary>
        /// LocaliseTimeDate the date only returns string.
        /// </summary>
        [Test]
        public void LocaliseTimeDate_DateOnly_ReturnsString()
        {
            string expected = "01.01.2011";
            var info = new FormatSendAnnex1bParameters();
            // A bare date with no time or offset yields only the padded, dotted date, so the time
            // and offset parts are optional.
            string actual = info.LocaliseTimeDate("1-1-2011");
            Console.Out.WriteLine(expected);
            Console.Out.WriteLine(actual);
            Assert.AreEqual(expected, actual);
        }

        /// <summary>
        /// LocaliseTimeDate the swedish format returns string.
        /// </summary>
        [Test]
        public void LocaliseTimeDate_SwedishFormat_ReturnsString()
        {
            // Setting both the current culture and the UI culture to sv-SE makes this test check
            // the result under Swedish culture settings on the running thread.
            var culture = new CultureInfo("sv-SE");
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            string expected = "10:00 01.01.2011 01:00";
            var info = new FormatSendAnnex1bParameters();
            // The year-first input "2011/1/1" is expected as day.month.year, "01.01.2011", the
            // same order the other tests produce.
            string actual = info.LocaliseTimeDate("10:00 2011/1/1 01:00");
            Console.Out.WriteLine(expected);
            Console.Out.WriteLine(actual);
            Assert.AreEqual(expected, actual);
        }
    }
}
