/*
 * Runs a two-page wizard, a PinNumberViewModel page then PinNumberStorageViewModel, and opens
 * CardHolderDetailsUpdateWizardDefinition as a nested sub-wizard when a
 * CardHolderDetailsUpdateWizardMessage arrives. An INestedSubWizardDoneMessage makes it call
 * ResumeMainWizard to return to its own pages. As in the calibration and correction table parents,
 * the constructor calls EA.Subscribe and DoHomeActionCleanup calls EA.Unsubscribe ahead of the
 * base cleanup.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces.WizardDefinitions;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.WizardDefinitions
{
    public class PinNumberStorageWizardDefinition : SubWizardDefinitionBase<IPinNumberModel>, IPinNumberStorageWizardDefinition, IHandle<INestedSubWizardDoneMessage>,
                                                    IHandle<CardHolderDetailsUpdateWizardMessage>
    {
        /// <summary>
        /// Accepts an IPinNumberStorageModel even though the base type argument is IPinNumberModel.
        /// IPinNumberStorageModel is also the model type CardHolderDetailsUpdateWizardDefinition is
        /// built on.
        /// </summary>
        public PinNumberStorageWizardDefinition(IPinNumberStorageModel model)
                : base(model)
        {
            EA.Subscribe(this);
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            return MakeWizard()
                .AddPageOfType<PinNumberViewModel>()
                        .WithDescription("")
                    .EndsWithPageOfType<PinNumberStorageViewModel>()
                        .WithDescription(Resources.Utils.Translate("WorkshopSettings"));
        }

        public override void DoHomeActionCleanup()
        {
            EA.Unsubscribe(this);
            base.DoHomeActionCleanup();
        }

        public Task HandleAsync(
            INestedSubWizardDoneMessage message,
            CancellationToken cancellationToken)
        {
            Trace.WriteLine($@"{GetType().Name}.Handle(INestedSubWizardDoneMessage) -> Calling ResumMainWizard()");
            ResumeMainWizard();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Both handlers ignore cancellationToken and await nothing. This one passes itself and the
        /// message to InvokeSubWizard and returns an already completed task.
        /// </summary>
        public Task HandleAsync(
            CardHolderDetailsUpdateWizardMessage message,
            CancellationToken cancellationToken)
        {
            InvokeSubWizard<CardHolderDetailsUpdateWizardDefinition>(this, message);
            return Task.CompletedTask;
        }
    }
}
