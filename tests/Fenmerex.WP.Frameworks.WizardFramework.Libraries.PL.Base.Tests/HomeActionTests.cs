using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using NUnit.Framework;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.Tests
{
    /// <summary>The names pages set for Home reach the HomeCore case that does what they ask.</summary>
    public partial class WizardDefinitionTests
    {
        /// <summary>SE5000CS's menu page (Back), ApplicationSheet's PDF page (BACK): one page back.</summary>
        [Test]
        public void Back_GoesToThePreviousPage()
        {
            var wizard = new ThreePageWizard();
            wizard.Next();
            wizard.Next();
            wizard.Next().Item2.HomeButtonAction = EnumHomeButtonAction.Back;

            Assert.AreEqual("second", wizard.Home(false, EnumWizardHomeChainAction.None).Item2.Description);
        }

        /// <summary>The Programmer's menu (ExitApp), GNSS after its result (Validate): the program closes (no page).</summary>
        [Test]
        public void ExitApp_ClosesFromAnyPageOfTheRootWizard()
        {
            var wizard = new ThreePageWizard();
            wizard.Next();
            wizard.Next().Item2.HomeButtonAction = EnumHomeButtonAction.ExitApp;

            Assert.IsNull(wizard.Home(false, EnumWizardHomeChainAction.None));
        }

        /// <summary>
        /// ApplicationSheet's vehicle page (Restart), the Taximeter's pages (Home) and its measurements page (Back_Cancel,
        /// the shell's Cancel on a root): the wizard starts again on fresh pages.
        /// </summary>
        [TestCase(EnumHomeButtonAction.Restart, TestName = "{m}(Restart)")]
        [TestCase(EnumHomeButtonAction.Back_Cancel, TestName = "{m}(Back_Cancel)")]
        public void Restart_StartsTheWizardAgainOnFreshPages(EnumHomeButtonAction action)
        {
            var wizard = new ThreePageWizard();
            var first = wizard.Next().Item2;
            wizard.Next().Item2.HomeButtonAction = action;

            var home = wizard.Home(false, EnumWizardHomeChainAction.None);

            Assert.AreEqual("first", home.Item2.Description);
            Assert.AreNotSame(first, home.Item2);
        }

        /// <summary>
        /// The Programmer's read/modify parameters page (Reset): back to the same group page, whose model still holds the
        /// session an edit opened.
        /// </summary>
        [Test]
        public void Reset_GoesBackToTheSameFirstPage()
        {
            var wizard = new ThreePageWizard();
            var first = wizard.Next().Item2;
            wizard.Next().Item2.HomeButtonAction = EnumHomeButtonAction.Reset;

            Assert.AreSame(first, wizard.Home(false, EnumWizardHomeChainAction.None).Item2);
        }
    }
}
