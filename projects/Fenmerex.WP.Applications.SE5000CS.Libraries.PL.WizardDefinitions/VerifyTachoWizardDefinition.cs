/*
 * Sets up a single-page sub-wizard on the verify-tacho model type. Building its pages subscribes
 * it to the shared event aggregator and returns a wizard holding only the verification page.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Attributes;
using CaliburnMicroExtensions = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.WizardDefinitions.MK
{
    /// <summary>
    /// Single-page sub-wizard that checks the connected tachograph.
    /// </summary>
    [SE5000CS("VerifyTacho")]
    public class VerifyTachoWizardDefinition : SubWizardDefinitionBase<IVerifyTachoModel>
    {
        /// <summary>
        /// Passes the model straight to the base and does not subscribe here, unlike the
        /// definitions that subscribe in their constructors.
        /// </summary>
        public VerifyTachoWizardDefinition(IVerifyTachoModel model)
            : base(model)
        {
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // Subscribes while building pages and never unsubscribes in this class.
            CaliburnMicroExtensions.EA.Subscribe(this);
            // EndsWithPageOfType alone yields a one-page list, and it reuses the VerifyTachograph
            // description that the part-number sub-wizard also shows.
            return base.MakeWizard()
            .EndsWithPageOfType<VerifyTachoViewModel>()
            .WithDescription(WPResources.VerifyTachograph);
        }
    }
}
