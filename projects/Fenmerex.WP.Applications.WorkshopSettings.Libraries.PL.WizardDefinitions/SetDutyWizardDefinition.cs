/*
 * Defines a one-page sub-wizard showing SetDutyViewModel over an ISetDutyModel.
 * CustomBenchTestSettingsWizardDefinition opens it through InvokeSubWizard when a
 * CustomBenchTestDutyWizardMessage arrives; it declares no interface of its own and handles no
 * messages.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.WizardDefinitions
{
    public class SetDutyWizardDefinition : SubWizardDefinitionBase<ISetDutyModel>
    {
        public SetDutyWizardDefinition(ISetDutyModel model) : base(model)
        {
        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            return
                MakeWizard()
                    .EndsWithPageOfType<SetDutyViewModel>()
                    .WithDescription("");
        }
    }
}
