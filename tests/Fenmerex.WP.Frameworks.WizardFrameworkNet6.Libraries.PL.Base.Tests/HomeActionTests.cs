/*
 * Walks WalkWizard to its third page, marks that page HOME_ACTION_BACK and checks that Home
 * without finishing returns the page before it.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums;
using NUnit.Framework;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.Tests
{
    public partial class WizardWalkTests
    {
        /// <summary>CardAndVUDownloader's card result page asks HOME_ACTION_BACK: the HomeCore case for one page back.</summary>
        [Test]
        public void HomeActionBack_GoesToThePreviousPage()
        {
            var wizard = new WalkWizard();
            _ = wizard.First;
            wizard.Next();
            // After First ("one") and two Nexts the wizard is on "three"; the action is set on
            // that page, so Home must step back to "two".
            wizard.Next().Item2.HomeButtonAction = EnumHomeButtonAction.HOME_ACTION_BACK;

            Assert.AreEqual("two", wizard.Home(false, EnumWizardHomeChainAction.NoAction).Item2.Description);
        }
    }
}
