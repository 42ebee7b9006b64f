/*
 * Runs the send-user-configuration sub-wizard: a write-parameters page followed by the final page
 * also used by the create-new flow. The definition is on the event aggregator from construction
 * until Home. It handles only sub-wizard-done messages, which hand control back to the main
 * wizard, and declares no keyboard handler.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Attributes;
using CaliburnMicroExtensions = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Resources.Properties;
using System.Threading.Tasks;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.WizardDefinitions.MK
{
    [SE5000CS("SendUserConfiguration")]
    public class SE5000SendUserConfigurationWizardDefinition : SubWizardDefinitionBase<ISE5000WriteUserConfigurationModel>, IHandle<ISubWizardDoneMessage>
    {
        public SE5000SendUserConfigurationWizardDefinition(ISE5000WriteUserConfigurationModel model)
            : base(model)
        {
            // Subscribes in the constructor; leaving through Home unsubscribes.
            CaliburnMicroExtensions.EA.Subscribe(this);
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // SE5000WriteParametersViewModel is also the last page of the user-configs flow, and
            // SE5000FinalWizardPageViewModel also ends the create-new flow. Changes to either page
            // type affect those flows as well.
            return base.MakeWizard()
                       .AddPageOfType<SE5000WriteParametersViewModel>()
                       .WithDescription(WPResources.NoResource)
                       .EndsWithPageOfType<SE5000FinalWizardPageViewModel>()
                       .WithDescription(WPResources.NoResource);
        }

        /// <summary>
        /// Leaving through Home unsubscribes first, so a later sub-wizard's end does not resume
        /// through this finished flow as well.
        /// </summary>
        public override Tuple<IWizardDefinition, IPageViewModel> Home(bool homeButtonActionIsLastPageOfPreviousWizard, EnumWizardHomeChainAction enumWizardHomeChnAct)
        {
            CaliburnMicroExtensions.EA.Unsubscribe(this);
            return base.Home(homeButtonActionIsLastPageOfPreviousWizard, enumWizardHomeChnAct);
        }

        /// <summary>
        /// Resumes the invoking wizard once a sub-wizard is done.
        /// </summary>
        public Task HandleAsync(ISubWizardDoneMessage message, System.Threading.CancellationToken cancellationToken)
        {
            // The message content is not inspected, so any done message delivered while this
            // definition is subscribed triggers a resume.
            ResumeMainWizard();           
            return Task.CompletedTask;
        }
    }
}
