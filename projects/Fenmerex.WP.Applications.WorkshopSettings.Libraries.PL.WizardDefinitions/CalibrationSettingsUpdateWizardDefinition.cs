/*
 * Defines a one-page sub-wizard over an ICompanyDetailsUpdateModel whose page is
 * NumberUpdateViewModel, the same page type NumberUpdateWizardDefinition builds.
 * CalibrationSettingsWizardDefinition opens it through InvokeSubWizard on a
 * CalibrationSettingsUpdateWizardMessage and passes itself as the first argument.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces.WizardDefinitions;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.WizardDefinitions
{
    public class CalibrationSettingsUpdateWizardDefinition : SubWizardDefinitionBase<ICompanyDetailsUpdateModel>, ICalibrationSettingsUpdateWizardDefinition
    {
        public CalibrationSettingsUpdateWizardDefinition(ICompanyDetailsUpdateModel model) : base(model)
        {
        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            // Only the closing page is named, and it has an empty description, so the chain holds
            // a single page.
            return MakeWizard()
                    .EndsWithPageOfType<NumberUpdateViewModel>()
                        .WithDescription("");
        }
    }
}
