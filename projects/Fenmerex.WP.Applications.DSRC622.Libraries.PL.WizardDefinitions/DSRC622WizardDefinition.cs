// Written for the build: no part holds the DSRC622 wizard definition that the host loads from
// "*DSRC622.Libraries.PL.WizardDefinitions.dll". Written in the form of the DSRC651 one (part 106), with the
// DSRC622 pages in the order their view models hand over (detect device -> signal test -> transaction).
using System;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Applications.DSRC622.BL.Interfaces.Models;
using Fenmerex.WP.Applications.DSRC622.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.PL.WizardDefinitions
{
    public class DSRC622WizardDefinition : WizardDefinitionBase, IDefaultWizardDefinition
    {
        /// <summary>
        /// Passes null to the base constructor; the pages come from InitialisePages instead.
        /// </summary>
        public DSRC622WizardDefinition()
            : base(null)
        {

        }

        protected override System.Collections.Generic.IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            // Page order here is the wizard order: detection, then signal strength, then the
            // transaction page, which ends the wizard. All pages share one IDsrcRSE622Model
            // instance type.
            return MakeWizard().WithModelOfType<IDsrcRSE622Model>()
                               .AddPageOfType<DetectRSE622ViewModel>().WithDescription(Utils.Translate("DetectDSRCDevice"))
                               .AddPageOfType<DetectDsrcRSE622ViewModel>().WithDescription(Utils.Translate("DsrcSignalStrength"))
                               .EndsWithPageOfType<DsrcRSE622TransactionViewModel>().WithDescription(Utils.Translate("DSRCTransaction"));
        }
    }
}
