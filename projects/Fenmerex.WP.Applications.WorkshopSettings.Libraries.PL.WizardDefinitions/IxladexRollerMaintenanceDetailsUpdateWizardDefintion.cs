/*
 * Defines a one-page sub-wizard showing IxladexRollerMaintenanceDetailsUpdateViewModel over an
 * IIxladexRollerMaintenanceDetailsModel, declared as
 * IIxladexRollerMaintenanceDetailsUpdateWizardDefinition. It subscribes to nothing and handles no
 * messages; the constructor only forwards the model.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces.WizardDefinitions;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.WizardDefinitions
{
    public class IxladexRollerMaintenanceDetailsUpdateWizardDefintion : SubWizardDefinitionBase<IIxladexRollerMaintenanceDetailsModel>, IIxladexRollerMaintenanceDetailsUpdateWizardDefinition
    {
        public IxladexRollerMaintenanceDetailsUpdateWizardDefintion(IIxladexRollerMaintenanceDetailsModel model) : base(model)
        {
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // The single page is also the closing one, so this wizard has no earlier step such as
            // the PIN page the parent definitions start with.
            return MakeWizard()
                    .EndsWithPageOfType<IxladexRollerMaintenanceDetailsUpdateViewModel>()
                        .WithDescription("");
        }
    }
}
