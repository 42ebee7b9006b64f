using Caliburn.Micro;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using NUnit.Framework;
using Unity;
using Unity.Injection;
using EA = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.Tests
{
    [TestFixture]
    public class HomeTests
    {
        [Test]
        public void HomeFromAChainedPageMarkedGotoMainScreenGoesBackToTheMainScreen()
        {
            IUnityContainer unity = new UnityContainer();
            unity.RegisterInstance<IEventAggregator>(new EventAggregator());
            unity.RegisterType<IPageViewContext, TestContext>(new InjectionConstructor(typeof(string)));
            IoC.GetInstance = (type, key) => unity.Resolve(type, key);
            var menu = new FirstOfChain();
            var menuPage = menu.First;
            EA.Publish(new ChainNextWizardMessage(typeof(SecondOfChain)));
            var chained = menu.Next();

            chained.Item2.HomeButtonAction = EnumHomeButtonAction.GotoMainScreen;
            var home = chained.Item1.Home(false, EnumWizardHomeChainAction.DoNothing);

            Assert.AreSame(menu, home.Item1);
            Assert.AreSame(menuPage, home.Item2);
        }
    }
}
