using System;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.DateTimeConversion.Tests
{
    [TestFixture]
    public class DateTimeConversionTest
    {
        [TestCase(2024, 2, 29, 12, 34, 56)]
        [TestCase(2000, 12, 31, 23, 59, 59)]
        public void DateConvertsToSecondsSince1970AndBack(int year, int month, int day, int hour, int minute, int second)
        {
            var conversion = new DateTimeConversion();
            var time = new DateTimeConversion.TimeStruct { years = (ushort)year, months = (byte)month, days = (byte)day, hours = (byte)hour, minutes = (byte)minute, seconds = (byte)second };
            var expected = (ulong)(new DateTime(year, month, day, hour, minute, second, DateTimeKind.Utc) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;

            var seconds = conversion.SecondsFromDate(time);
            Assert.AreEqual(expected, seconds);

            var back = conversion.DateFromSeconds(seconds);
            Assert.AreEqual(new[] { year, month, day, hour, minute, second }, new int[] { back.years, back.months, back.days, back.hours, back.minutes, back.seconds });
        }
    }
}
