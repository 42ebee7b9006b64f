/*
 * Defines a one-page sub-wizard showing DateUpdateViewModel over an ICompanyDetailsUpdateModel. It
 * declares INumberUpdateWizardDefinition, the same interface NumberUpdateWizardDefinition
 * declares, and differs from that class only in its page type.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces.WizardDefinitions;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.WizardDefinitions
{
    public class DateUpdateWizardDefinition : SubWizardDefinitionBase<ICompanyDetailsUpdateModel>, INumberUpdateWizardDefinition
    {
        public DateUpdateWizardDefinition(ICompanyDetailsUpdateModel model) : base(model)
        {
        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            // An empty description is passed for the single closing page.
            return MakeWizard()
                .EndsWithPageOfType<DateUpdateViewModel>()
                    .WithDescription("");
        }
    }
}
