/*
 * Defines a one-page tool wizard chained from a menu. It checks that Home on the tool's page
 * returns to the menu wizard and its page, for both DiagnosticsChain and Cancel. ChainingWizard
 * drives the chain: Next gives a pair of wizard and page, and a published ChainNextWizardMessage
 * makes the following Next open the named tool.
 */
using System.Collections.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using NUnit.Framework;
using EA = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.Tests
{
    /// <summary>A tool chained from a menu, built (as the chain builds it) with the wizard it came from.</summary>
    public class ChainedTool : WizardDefinitionBase
    {
        public ChainedTool(WizardDefinitionBase previousDefinition) : base(previousDefinition) { }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            // A single page of type PageC with a placeholder model and the description tool.
            return MakeWizard().WithModelOfType(new object()).EndsWithPageOfType<PageC>().WithDescription("tool");
        }
    }

    public partial class WizardDefinitionTests
    {
        /// <summary>Diagnostics' tool pages (DiagnosticsChain); every page's default (Cancel), as Calibration's and SensorTest's tools keep it.</summary>
        [TestCase(EnumHomeButtonAction.DiagnosticsChain, TestName = "{m}(DiagnosticsChain)")]
        [TestCase(EnumHomeButtonAction.Cancel, TestName = "{m}(Cancel)")]
        public void HomeFromAChainedToolPageGoesBackToTheMenu(EnumHomeButtonAction action)
        {
            var menu = new ChainingWizard();
            // Item2 is the menu's page; it is kept to check that Home returns this very instance,
            // not a new one.
            var menuPage = menu.Next().Item2;
            EA.Publish(new ChainNextWizardMessage(typeof(ChainedTool)));
            var tool = menu.Next();

            // The action is set on the tool's page itself, so each case tests only that page's
            // setting.
            tool.Item2.HomeButtonAction = action;
            var home = tool.Item1.Home(false, EnumWizardHomeChainAction.DoNothing);

            Assert.AreSame(menu, home.Item1);
            Assert.AreSame(menuPage, home.Item2);
        }
    }
}
