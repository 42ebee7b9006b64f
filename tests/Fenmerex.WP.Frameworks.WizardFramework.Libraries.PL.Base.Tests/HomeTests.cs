using System.Collections.Generic;
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using NUnit.Framework;
using Unity;
using EA = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.Tests
{
    /// <summary>A tool chained from a menu, built (as the chain builds it) with the wizard it came from.</summary>
    public class ChainedTool : WizardDefinitionBase
    {
        public ChainedTool(WizardDefinitionBase previousDefinition) : base(previousDefinition) { }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            return MakeWizard().WithModelOfType(new object()).EndsWithPageOfType<PageC>().WithDescription("tool");
        }
    }

    [TestFixture]
    public class HomeTests
    {
        [Test]
        public void HomeFromAChainedToolPageMarkedDiagnosticsChainGoesBackToTheMenu()
        {
            IUnityContainer container = new UnityContainer();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterType<IPageViewContext, TestContext>();
            IoC.GetInstance = (type, key) => container.Resolve(type, key);
            var menu = new ChainingWizard();
            var menuPage = menu.Next().Item2;
            EA.Publish(new ChainNextWizardMessage(typeof(ChainedTool)));
            var tool = menu.Next();

            tool.Item2.HomeButtonAction = EnumHomeButtonAction.DiagnosticsChain;
            var home = tool.Item1.Home(false, EnumWizardHomeChainAction.DoNothing);

            Assert.AreSame(menu, home.Item1);
            Assert.AreSame(menuPage, home.Item2);
        }
    }
}
