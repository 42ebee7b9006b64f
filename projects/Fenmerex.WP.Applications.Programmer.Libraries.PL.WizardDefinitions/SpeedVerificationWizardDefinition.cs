using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using System;
using System.Collections.Generic;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    /// <summary>
    /// A class for the Speed Verification Sub-Wizard Definition
    /// </summary>
    public class SpeedVerificationWizardDefinition : XSubWizardDefinitionBase<ISpeedVerificationModel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SpeedVerificationWizardDefinition"/> class.
        /// </summary>
        /// <param name="model">The wizard-global model.</param>
        public SpeedVerificationWizardDefinition(ISpeedVerificationModel model) : base(model)
        {
            // The same half-back, half-home action as the French sub wizard, so Home from the
            // speed check lands partly back in its caller.
            WizardHomeChainAction = EnumWizardHomeChainAction.HalfBackAndHalfHome;
            HelpFileSection = Common.XCut.Enum.EnumHelpFileSection.RollingRoadFenmerex;
        }


        /// <summary>
        /// The method that has to be overriden in order to initialize and fill up the Pages property of BL wizard definition class.
        /// Order of pages in the wizard is the order in which they are added into the Pages property, through calls 
        /// of AddPageOfType method of the wizard model.
        /// </summary>
        /// <returns>Enumeration of pages to be inserted into the Pages property.</returns>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // A single page, which is also the last page, is all this sub wizard shows.
            return MakeWizard()
                    .EndsWithPageOfType<SpeedVerificationViewModel>()
                        .WithDescription(string.Empty);
        }

        /// <summary>
        /// Dispose any resources
        /// </summary>
        /// <param name="disposeManagedObjects">If true, dispose managed objects.</param>
        public override void Dispose(bool disposeManagedObjects)
        {
            // This class never subscribes itself, so the unsubscribe here only keeps it in line
            // with the other definitions; the flag still stops it running twice.
            if (!disposing)
            {
                disposing = true;
                EA.Unsubscribe(this);
            }
        }
    }
}
