/*
 * For both GotoMainScreen and OnWizardFinishReturnToHomePage, Home called from the page of a
 * chained wizard must return the first wizard of the chain and the very page object it was
 * showing. The chain is set up by publishing ChainNextWizardMessage and then calling Next on the
 * first wizard.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using NUnit.Framework;
using EA = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.Tests
{
    public partial class WizardWalkTests
    {
        /// <summary>CardAndVUDownloader's configuration page (GotoMainScreen); every page's default (OnWizardFinishReturnToHomePage).</summary>
        [TestCase(EnumHomeButtonAction.GotoMainScreen, TestName = "{m}(GotoMainScreen)")]
        [TestCase(EnumHomeButtonAction.OnWizardFinishReturnToHomePage, TestName = "{m}(OnWizardFinishReturnToHomePage)")]
        public void HomeFromAChainedPageGoesBackToTheMainScreen(EnumHomeButtonAction action)
        {
            var menu = new FirstOfChain();
            // The page object is kept so the test can check that Home returns this same object and
            // not a rebuilt one.
            var menuPage = menu.First;
            // The message names SecondOfChain, so the following Next moves into a new
            // SecondOfChain.
            EA.Publish(new ChainNextWizardMessage(typeof(SecondOfChain)));
            var chained = menu.Next();

            chained.Item2.HomeButtonAction = action;
            // Home is called on the chained wizard, not on the menu, with finishing off and
            // DoNothing as the chain action.
            var home = chained.Item1.Home(false, EnumWizardHomeChainAction.DoNothing);

            Assert.AreSame(menu, home.Item1);
            Assert.AreSame(menuPage, home.Item2);
        }
    }
}
