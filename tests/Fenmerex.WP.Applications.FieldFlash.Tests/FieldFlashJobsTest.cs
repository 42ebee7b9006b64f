using Castle.DynamicProxy;
using Fenmerex.WP.Applications.FieldFlash.Libraries.BL.Models;
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.DataTypes;
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces.DataTypes;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.FieldFlash.Tests
{
    [TestFixture]
    public class FieldFlashJobsTest
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();

        private sealed class Returns : IInterceptor
        {
            private readonly Func<IInvocation, object> answer;
            public Returns(Func<IInvocation, object> answer) { this.answer = answer; }
            public void Intercept(IInvocation invocation) { invocation.ReturnValue = answer(invocation); }
        }

        private static T Double<T>(Func<IInvocation, object> answer) where T : class =>
            Generator.CreateInterfaceProxyWithoutTarget<T>(new Returns(answer));

        [Test]
        public void IdentifyVU_ReadsFirmwareIdentityFromTheUnit()
        {
            var vu = new UpdateInfo { ECUSerialNumber = "0000012345", SoftwareId = "SW1" };
            var model = new TachoConnectModel(Double<IVUDataProvider>(i => vu), Double<ITachoDataProvider>(i => null));

            Assert.That(model.GetUpdateInfo()!.ECUSerialNumber, Is.EqualTo("0000012345"));
            Assert.That(model.UpdateInfo, Is.SameAs(vu));
        }

        [Test]
        public void FieldFlash_AsksTheUpgradeServiceForTheNextFirmware()
        {
            var next = new UpdateInfo { SoftwareId = "SW2" };
            IUpdateInfo asked = null;
            var service = Double<IUpgradeDataProvider>(i => { asked = (IUpdateInfo)i.Arguments[0]; return ((IUpdateInfo)next, "RUP-1"); });
            var model = new VUUpdateModel(Double<IVUUpdateProvider>(i => null), service) { CurrentUpdate = new UpdateInfo { SoftwareId = "SW1" } };

            var result = model.GetNewUpdateInfo();

            Assert.That(asked.SoftwareId, Is.EqualTo("SW1"));
            Assert.That(result.updateInfo.SoftwareId, Is.EqualTo("SW2"));
            Assert.That(result.revupId, Is.EqualTo("RUP-1"));
        }
    }
}
