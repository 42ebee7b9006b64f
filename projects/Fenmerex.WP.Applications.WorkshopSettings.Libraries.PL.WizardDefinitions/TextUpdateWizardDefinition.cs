/*
 * Defines a one-page sub-wizard showing TextUpdateViewModel over an ICompanyDetailsUpdateModel,
 * the model type the number, date and calibration update definitions also use. It is declared as
 * ITextUpdateWizardDefinition.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces.WizardDefinitions;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.WizardDefinitions
{
    public class TextUpdateWizardDefinition : SubWizardDefinitionBase<ICompanyDetailsUpdateModel>, ITextUpdateWizardDefinition
    {
        public TextUpdateWizardDefinition(ICompanyDetailsUpdateModel model) : base(model)
        {
        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            // The lone page is the closing page and carries an empty description.
            return MakeWizard()
                    .EndsWithPageOfType<TextUpdateViewModel>()
                        .WithDescription("");
        }
    }
}
