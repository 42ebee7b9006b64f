/*
 * Defines a one-page sub-wizard showing SetSpeedViewModel over an ISpeedTestModel.
 * CustomBenchTestSettingsWizardDefinition opens it through InvokeSubWizard on a
 * CustomBenchTestSpeedWizardMessage; it declares no interface of its own and handles no messages.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.WizardDefinitions
{
    public class SpeedTestWizardDefinition : SubWizardDefinitionBase<ISpeedTestModel>
    {
        public SpeedTestWizardDefinition(ISpeedTestModel model) : base(model)
        {
        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            return
                MakeWizard()
                    .EndsWithPageOfType<SetSpeedViewModel>()
                    .WithDescription("");
        }
    }
}
