/*
 * Defines the product upgrade wizard as a flow with one page, a USB detection page, whose model is
 * of type IUsbDiskModel.
 */
namespace Fenmerex.WP.Applications.ProductUpgrade.Libraries.PL.WizardDefinitions
{
    using System.Collections.Generic;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
    using BL.Interfaces.Models;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
    using ViewModels.Pages;

    public sealed class ProductUpgradeWizardDefinition : WizardDefinitionBase, IDefaultWizardDefinition
    {
        public ProductUpgradeWizardDefinition()
            : base()
        {
        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            // The builder's result is returned as the wizard's page list. The description is
            // attached to the detection page, which is both the only page and the last.
            return MakeWizard()
                .WithModelOfType<IUsbDiskModel>()
                .EndsWithPageOfType<DetectUsbViewModel>().WithDescription("Here are the Fenmerex compatible parts");
        }
    }
}
