/*
 * Defines a one-page sub-wizard over an ICompanyDetailsUpdateModel whose page is
 * NumberUpdateViewModel, the same page type CalibrationSettingsUpdateWizardDefinition builds. The
 * two differ in the interface declared, which here is INumberUpdateWizardDefinition.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces.WizardDefinitions;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.WizardDefinitions
{
    public class NumberUpdateWizardDefinition : SubWizardDefinitionBase<ICompanyDetailsUpdateModel>, INumberUpdateWizardDefinition
    {
        public NumberUpdateWizardDefinition(ICompanyDetailsUpdateModel model) : base(model)
        {
        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            // Only the closing page is named; it has an empty description and no home button
            // action.
            return MakeWizard()
                    .EndsWithPageOfType<NumberUpdateViewModel>()
                        .WithDescription("");
        }
    }
}
