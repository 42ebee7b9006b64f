/*
 * Drives the sensor divider page over its real model and data provider, through the Box helper's
 * manager and comms double, covering one read, one acknowledged set and one refused set.
 */
using Fenmerex.WP.Applications.SensorTest.Libraries.BL.Models;
using Fenmerex.WP.Applications.SensorTest.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.SensorTest.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Applications.SensorTest.Libraries.PL.ViewModels.Pages.MKIII;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.SensorTest.Tests
{
    public partial class SensorTestJobTests
    {
        /// <summary>The divider page over its model and data provider.</summary>
        [Test]
        public void TheDividerPageShowsTheRatioReadAndTheRatioSet()
        {
            // The box answers the read with the single byte 4, which the page shows as "4".
            var manager = Box(new byte[] { 4 }, out var comms, out _);
            var page = new SensorDividerViewModel(new SensorDividerModel(new SensorDividerDataProvider(manager)));

            page.GetDivider();
            Assert.AreEqual("4", page.Options[0].Value);

            comms.Returns["get_ReceivedData"] = a => new byte[] { 0 }; // the box acknowledges the new ratio
            page.SetDividerRatio(EnumSensorDividerRatio.DivideBy2);
            // After the acknowledgement, the one option is named DivisionRatio and shows 2 for
            // DivideBy2.
            Assert.AreEqual(new[] { "DivisionRatio", "2" }, new[] { page.Options[0].Name, page.Options[0].Value });

            comms.Returns["get_ReceivedData"] = a => new byte[] { 1 }; // refused
            page.SetDividerRatio(EnumSensorDividerRatio.DivideBy8);
            // On refusal, the option's value becomes "Failed" rather than the requested ratio.
            Assert.AreEqual("Failed", page.Options[0].Value);
        }
    }
}
