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
            var model = UpdateModel();
            upgradeCentral.Answer(400, "{\"Errors\":{\"Messages\":[\"VU not found.\"]}}");

            Exception? thrown = Assert.Catch(() => model.GetNewUpdateInfo());
            while (thrown != null && thrown is not SyleliaException)
                thrown = thrown.InnerException;

            Assert.That(((SyleliaException)thrown!).ErrorCode, Is.EqualTo(EnumErrorCode.SoftCanceled));
            Assert.That(((SyleliaException)thrown!).FriendlyDescription, Is.EqualTo(WPResources.UnknownVU));
        }
    }
}
