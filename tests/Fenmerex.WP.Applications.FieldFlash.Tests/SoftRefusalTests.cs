using System.Reflection;
using Fenmerex.WP.Applications.FieldFlash.Libraries.BL.Models;
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA;
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.DataTypes;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.FieldFlash.Tests
{
    public partial class FieldFlashJobsTest
    {
        /// <summary>
        /// Upgrade Central's refusal meant for the user reaches the page's update-info continuation
        /// (FieldFlashViewModel.GetSoftException) as the soft error it shows in place of the error page.
        /// </summary>
        [Test]
        public void AnUnknownUnitIsTheSoftErrorThePageShowsInPlace()
        {
            using var upgradeCentral = new LocalService();
            var upgrade = new UpgradeDataProvider();
            typeof(UpgradeDataProvider).GetField("ucService", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(upgrade, new LocalUpgradeCentralService());
            var model = new VUUpdateModel(new VUUpdateProvider("fingerprint"), upgrade)
            {
                CurrentUpdate = new UpdateInfo { ECUSerialNumber = "0000012345", SoftwareId = "SW1", HardwareId = "HW\0" },
            };
            upgradeCentral.Answer(400, "{\"Errors\":{\"Messages\":[\"VU not found.\"]}}");

            Exception? thrown = Assert.Catch(() => model.GetNewUpdateInfo());
            while (thrown != null && thrown is not SyleliaException)
                thrown = thrown.InnerException;

            Assert.That(((SyleliaException)thrown!).ErrorCode, Is.EqualTo(EnumErrorCode.SoftCanceled));
            Assert.That(((SyleliaException)thrown!).FriendlyDescription, Is.EqualTo(WPResources.UnknownVU));
        }
    }
}
