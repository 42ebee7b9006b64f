/*
 * Defines a sub-wizard over an IRestartDialogModel whose single closing page launches a dialog of
 * type RestartDialogViewModel rather than showing a page view model directly.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces.WizardDefinitions;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Utils = Fenmerex.WP.Resources.Utils;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.WizardDefinitions
{
    public class RestartDialogWizardDefinition : SubWizardDefinitionBase<IRestartDialogModel>, IRestartDialogWizardDefinition
    {
        public RestartDialogWizardDefinition(IRestartDialogModel model) : base(model)
        {
        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            // Unlike the other definitions, no WithDescription follows, so the chain gives this
            // page no description text.
            return MakeWizard().EndWithDialogLauncherPageThatDisplaysADialogOfType<RestartDialogViewModel>();
        }
    }
}
