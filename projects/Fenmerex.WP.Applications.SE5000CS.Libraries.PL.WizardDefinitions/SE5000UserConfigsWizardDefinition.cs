/*
 * Defines the user-configurations sub-wizard over the shared ISE5000CSModel: a page listing user
 * configurations followed by the write-parameters page. It subscribes to the event aggregator each
 * time its pages are initialised and declares no Home override or message handlers of its own.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using CaliburnMicroExtensions = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.WizardDefinitions.MK
{
    [SE5000CS("UserConfiguration")]
    public class SE5000UserConfigsWizardDefinition : SubWizardDefinitionBase<ISE5000CSModel>
    {
        public SE5000UserConfigsWizardDefinition(ISE5000CSModel model)
            : base(model)
        {
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            CaliburnMicroExtensions.EA.Subscribe(this);

            // Ends on SE5000WriteParametersViewModel, the same page type that opens the
            // send-configuration flow.
            return base.MakeWizard()
            .AddPageOfType<SE5000UserConfigsViewModel>()
            .WithDescription(WPResources.NoResource)
            .EndsWithPageOfType<SE5000WriteParametersViewModel>()
            .WithDescription(WPResources.NoResource);
        }
    }
}
