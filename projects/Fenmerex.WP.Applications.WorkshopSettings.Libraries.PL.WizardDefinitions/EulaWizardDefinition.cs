/*
 * Defines a one-page sub-wizard over an IEulaModel whose only page is EulaViewModel; the
 * constructor just forwards the model to SubWizardDefinitionBase.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces.WizardDefinitions;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.WizardDefinitions
{
    public class EulaWizardDefinition : SubWizardDefinitionBase<IEulaModel>, IEulaWizardDefinition
    {
        public EulaWizardDefinition(IEulaModel model) : base(model)
        {
        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            // No AddPageOfType comes before EndsWithPageOfType, so the EULA page is both the first
            // and the last page, and its description is empty.
            return MakeWizard()
                .EndsWithPageOfType<EulaViewModel>()
                    .WithDescription("");
        }
    }
}
