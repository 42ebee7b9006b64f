/*
 * Holds two wizard definitions for the Ixladex correction table.
 * IxladexCorrectionTableWizardDefinition runs a PIN page followed by
 * IxladexCorrectionTableViewModel over an IPinNumberModel. While subscribed, an
 * IxladexCorrectionTableUpdateWizardMessage makes it open
 * IxladexCorrectionTableUpdateWizardDefinition, a one-page sub-wizard over an
 * IIxladexCorrectionTableModel. An INestedSubWizardDoneMessage makes the parent call
 * ResumeMainWizard to return to its own pages. The parent follows the same subscribe, handle and
 * cleanup pattern as CalibrationSettingsWizardDefinition.
 */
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
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.WizardDefinitions
{
    /// <summary>
    /// This is the nested update step. It declares ICalibrationSettingsUpdateWizardDefinition, the
    /// interface the calibration update and correction factor definitions also declare, and it is
    /// built on an IIxladexCorrectionTableModel rather than the parent's IPinNumberModel.
    /// </summary>
    public class IxladexCorrectionTableUpdateWizardDefinition : SubWizardDefinitionBase<IIxladexCorrectionTableModel>, ICalibrationSettingsUpdateWizardDefinition
    {
        public IxladexCorrectionTableUpdateWizardDefinition(IIxladexCorrectionTableModel model) : base(model)
        {
        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            return MakeWizard()
                    .EndsWithPageOfType<IxladexCorrectionUpdateViewModel>()
                        .WithDescription("");
        }
    }

    public class IxladexCorrectionTableWizardDefinition : SubWizardDefinitionBase<IPinNumberModel>, IIxladexCorrectionTableWizardDefinition,
                                             IHandle<INestedSubWizardDoneMessage>, IHandleSubWizard<IxladexCorrectionTableUpdateWizardMessage>
    {
        public IxladexCorrectionTableWizardDefinition(IPinNumberModel model)
                : base(model)
        {
            // Subscribes here so that the done and update messages are handled; the subscription
            // lasts until the home action cleanup, or until Next leaves the last page (the base).
            EA.Subscribe(this);
        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            return MakeWizard()
                .AddPageOfType<PinNumberViewModel>()
                        .WithDescription("")
                    .EndsWithPageOfType<IxladexCorrectionTableViewModel>()
                        .WithDescription(Resources.Utils.Translate("WorkshopSettings"));
        }

        /// <summary>
        /// Keep base.DoHomeActionCleanup after the EA step; dropping it would skip whatever cleanup
        /// the base performs.
        /// </summary>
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
        /// Passes this instance and the message to InvokeSubWizard. Nothing is awaited and
        /// cancellationToken is unused, so the returned task is already complete.
        /// </summary>
        public Task HandleAsync(
            IxladexCorrectionTableUpdateWizardMessage message,
            CancellationToken cancellationToken)
        {
            InvokeSubWizard<IxladexCorrectionTableUpdateWizardDefinition>(this, message);
            return Task.CompletedTask;
        }
    }
}
