/*
 * Defines the wireless photocell test wizard as a WizardDefinitionBase that other code can request
 * as the default wizard definition, and builds its page list with the base class's fluent builder.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.BL.Models;
using Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.PL.ViewModels.Pages;

namespace Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.PL.WizardDefinitions
{
    public sealed class WirelessPhotocellTestWizardDefinition : WizardDefinitionBase, IDefaultWizardDefinition
    {
        public WirelessPhotocellTestWizardDefinition()
            : base(null)
        {
        }

        /// <summary>
        /// Builds a wizard backed by a WirelessPhotocellTestModel whose only page is
        /// WirelessPhotocellTestViewModel with the given description. The pages come back wrapped
        /// in Lazy, so each page view model is created only when first accessed.
        /// </summary>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            //  Define wizard pages here
            return MakeWizard()
                .WithModelOfType<WirelessPhotocellTestModel>()
                .EndsWithPageOfType<WirelessPhotocellTestViewModel>()
                    .WithDescription("Here are the Fenmerex compatible parts");
        }
    }
}
