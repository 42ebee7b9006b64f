/*
 * Defines the wizard that PluginBootstrapper registers as IDefaultWizardDefinition. It starts a
 * chain rather than continuing one, since its base receives no previous definition. The generic
 * argument ties the chain to IDiagnosticsChainNextWizardMessage. The constructor subscribes the
 * instance to the event aggregator for WizardFinishedMessage, and InitialisePages builds one page
 * bound to IDiagnosticsModel.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Interfaces.Messages;
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Diagnostics.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using static Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA;

namespace Fenmerex.WP.Applications.Diagnostics.Libraries.PL.WizardDefinitions
{
    public class DiagnosticsWizardDefinition : ChainableWizardDefinitionBase<IDiagnosticsChainNextWizardMessage>, IDefaultWizardDefinition, IHandle<WizardFinishedMessage>
    {
        /// <summary>
        /// Passing null marks this as the first definition, with nothing before it.
        /// </summary>
        public DiagnosticsWizardDefinition() : base(null)
        {
            // Subscribing here means every constructed instance is registered with the aggregator,
            // including each one the container resolves.
            Subscribe(this);
        }

        /// <summary>
        /// Returns an already completed task and reads neither the message nor the token.
        /// </summary>
        public Task HandleAsync(WizardFinishedMessage message, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        protected override IList<Lazy<Frameworks.WizardFramework.Contracts.PL.Pages.Generic.IPageViewModel>> InitialisePages()
        {
            // The description is the fixed text "Diagnostics" and is not taken from the resources.
            return MakeWizard().WithModelOfType<IDiagnosticsModel>()
                               .EndsWithPageOfType<DiagnosticsViewModel>()
                               .WithDescription("Diagnostics");
        }
    }
}
