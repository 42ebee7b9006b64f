/*
 * Checks that TimeScale snaps a seconds value up to the next allowed step and reports that step's
 * index, and checks the number its display text shows for the chosen value.
 */
using Fenmerex.WP.Applications.PowerManagementIcon;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.PowerManagementIcon.Tests
{
    [TestFixture]
    public class TimeScaleTest
    {
        /// <summary>
        /// Worked on the steps {0, 60, 120, 300, 7200}: 60 is allowed and stays, at index 1; 90
        /// lies between 60 and 120 and becomes 120, at index 2; 121 becomes 300, at index 3.
        /// </summary>
        [TestCase(60u, 60u, 1)]
        [TestCase(90u, 120u, 2)]
        [TestCase(121u, 300u, 3)]
        public void SecondsSnapToTheNextAllowedValue(uint given, uint expected, int position)
        {
            var scale = new TimeScale(new uint[] { 0, 60, 120, 300, 7200 }) { Seconds = given };
            Assert.AreEqual(expected, scale.Seconds);
            Assert.AreEqual(position, scale.Position);
        }

        [Test]
        public void DisplayValueCountsWholeMinutesAndHours()
        {
            // 150 s shows 2 (whole minutes, so 2.5 is cut to 2), 7200 s shows 2 (hours) and 30 s
            // shows 30; only the number before the space is checked.
            var scale = new TimeScale(new uint[] { 30, 150, 7200 }) { Seconds = 150 };
            StringAssert.StartsWith("2 ", scale.DisplayValue);
            scale.Seconds = 7200;
            StringAssert.StartsWith("2 ", scale.DisplayValue);
            scale.Seconds = 30;
            StringAssert.StartsWith("30 ", scale.DisplayValue);
        }
    }
}
