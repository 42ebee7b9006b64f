/*
 * Defines a three-step wizard over an IDsrcRSE651Model: a device-detection page, a signal-strength
 * page and a final transaction page, each labelled with a translated description. InitialisePages
 * sets the page order through chained builder calls, and EndsWithPageOfType marks the last page.
 */
using System;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Applications.DSRC651.BL.Interfaces.Models;
using Fenmerex.WP.Applications.DSRC651.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Applications.DSRC651.Libraries.PL.WizardDefinitions
{
    public class DSRC651WizardDefinition : WizardDefinitionBase, IDefaultWizardDefinition
    {
        public DSRC651WizardDefinition()
            : base(null)
        {

        }

        protected override System.Collections.Generic.IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            // Pages come back wrapped in Lazy, so each view model is built only when first needed;
            // reordering these calls changes the order the user steps through.
            return MakeWizard().WithModelOfType<IDsrcRSE651Model>()
                               .AddPageOfType<DetectRSE651ViewModel>().WithDescription(Utils.Translate("DetectDSRCDevice"))
                               .AddPageOfType<DetectDsrcRSE651ViewModel>().WithDescription(Utils.Translate("DsrcSignalStrength"))
                               .EndsWithPageOfType<DsrcRSE651TransactionViewModel>().WithDescription(Utils.Translate("DSRCTransaction"));
        }
    }
}
