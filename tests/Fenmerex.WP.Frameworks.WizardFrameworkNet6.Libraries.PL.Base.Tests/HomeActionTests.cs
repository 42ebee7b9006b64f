using Caliburn.Micro;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums;
using NUnit.Framework;
using Unity;
using Unity.Injection;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.Tests
{
    [TestFixture]
    public class HomeActionTests
    {
        /// <summary>CardAndVUDownloader's card result page asks HOME_ACTION_BACK: the HomeCore case for one page back.</summary>
        [Test]
        public void HomeActionBack_GoesToThePreviousPage()
        {
            IUnityContainer unity = new UnityContainer();
            unity.RegisterInstance<IEventAggregator>(new EventAggregator());
            unity.RegisterType<IPageViewContext, TestContext>(new InjectionConstructor(typeof(string)));
            IoC.GetInstance = (type, key) => unity.Resolve(type, key);
            var wizard = new WalkWizard();
            _ = wizard.First;
            wizard.Next();
            wizard.Next().Item2.HomeButtonAction = EnumHomeButtonAction.HOME_ACTION_BACK;

            Assert.AreEqual("two", wizard.Home(false, EnumWizardHomeChainAction.NoAction).Item2.Description);
        }
    }
}
