/*
 * Defines a one-page sub-wizard that shows RollingRoadSelectViewModel over an
 * IRollingRoadSelectModel. The page is described with the text Utils.Translate returns for
 * "RollingRoadRBTType", where Utils is the alias for Fenmerex.WP.Resources.Utils.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces.WizardDefinitions;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Utils = Fenmerex.WP.Resources.Utils;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.WizardDefinitions
{
    public class RollingRoadWizardDefinition : SubWizardDefinitionBase<IRollingRoadSelectModel>, IRollingRoadWizardDefinition
    {
        public RollingRoadWizardDefinition(IRollingRoadSelectModel model) : base(model)
        {
        }

        protected override IList<System.Lazy<IPageViewModel>>InitialisePages()
        {
            // Writes a trace line each time InitialisePages runs, before MakeWizard is called.
            Trace.WriteLine("RollingRoadWizardDefinition ::: InitialisePages");
            return
                MakeWizard()
                    .EndsWithPageOfType<RollingRoadSelectViewModel>()
                        .WithDescription(Utils.Translate("RollingRoadRBTType"));
        }
    }
}
