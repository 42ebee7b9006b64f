/*
 * Defines a one-page sub-wizard for an IAddressUpdateModel whose only page is an
 * AddressUpdateViewModel; the constructor hands the model straight to SubWizardDefinitionBase and
 * adds nothing of its own.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces.WizardDefinitions;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.WizardDefinitions
{
    public class AddressUpdateWizardDefinition : SubWizardDefinitionBase<IAddressUpdateModel>, IAddressUpdateWizardDefinition
    {
        public AddressUpdateWizardDefinition(IAddressUpdateModel model) : base(model)
        {
        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            // MakeWizard starts the page chain and EndsWithPageOfType names the closing page; no
            // AddPageOfType step comes before it, so the chain names this one page, described by
            // the literal "Hello".
            return MakeWizard()
                    .EndsWithPageOfType<AddressUpdateViewModel>()
                        .WithDescription("Hello");
        }
    }
}
