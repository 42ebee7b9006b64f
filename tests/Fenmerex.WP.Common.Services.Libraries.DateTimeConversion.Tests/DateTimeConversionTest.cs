/*
 * Checks DateTimeConversion in two ways. A date structure converts to seconds since 1970 UTC and
 * back unchanged. RemoveLocalisationSeparator writes dd.MM.yyyy with dots even when the thread
 * culture's date separator is two characters. The culture is thread state, so it is swapped in and
 * restored around the call.
 */
using System;
using System.Globalization;
using System.Threading;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.DateTimeConversion.Tests
{
    [TestFixture]
    public class DateTimeConversionTest
    {
        /// <summary>
        /// A leap day and the last second of 2000; the second case gives 978307199, one second
        /// before 2001 began.
        /// </summary>
        [TestCase(2024, 2, 29, 12, 34, 56)]
        [TestCase(2000, 12, 31, 23, 59, 59)]
        public void DateConvertsToSecondsSince1970AndBack(int year, int month, int day, int hour, int minute, int second)
        {
            var conversion = new DateTimeConversion();
            var time = new DateTimeConversion.TimeStruct { years = (ushort)year, months = (byte)month, days = (byte)day, hours = (byte)hour, minutes = (byte)minute, seconds = (byte)second };
            // The expected count comes from DateTime subtraction in UTC, truncated to whole
            // seconds by the ulong cast.
            var expected = (ulong)(new DateTime(year, month, day, hour, minute, second, DateTimeKind.Utc) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;

            var seconds = conversion.SecondsFromDate(time);
            Assert.AreEqual(expected, seconds);

            var back = conversion.DateFromSeconds(seconds);
            // The fields are widened to int so one array comparison checks all six.
            Assert.AreEqual(new[] { year, month, day, hour, minute, second }, new int[] { back.years, back.months, back.days, back.hours, back.minutes, back.seconds });
        }

        /// <summary>A culture whose date separator is ". " (two characters) still stores the date as dd.MM.yyyy.</summary>
        [Test]
        public void DateIsStoredWithDotsUnderATwoCharacterSeparator()
        {
            var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            culture.DateTimeFormat.DateSeparator = ". ";
            var previous = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = culture;
            try
            {
                Assert.AreEqual("05.03.2024", new DateTimeConversion().RemoveLocalisationSeparator("05/03/2024"));
            }
            finally
            {
                // Restored in finally because the culture stays on the test thread and would
                // affect later tests.
                Thread.CurrentThread.CurrentCulture = previous;
            }
        }
    }
}
