/*
 * Runs a two-page wizard over an IPinNumberModel: a PinNumberViewModel page, then
 * CalibrationSettingsViewModel. It also launches nested sub-wizards while subscribed. A
 * CalibrationSettingsUpdateWizardMessage opens CalibrationSettingsUpdateWizardDefinition, and a
 * CalibrationSettingsCorrectionFactorWizardMessage opens
 * CalibrationSettingCorrectionFactorWizardDefinition, each with this instance passed first. An
 * INestedSubWizardDoneMessage makes the instance call ResumeMainWizard to return to its own pages.
 * DoHomeActionCleanup ends the subscription before the base cleanup runs.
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
    public class CalibrationSettingsWizardDefinition : SubWizardDefinitionBase<IPinNumberModel>, ICalibrationSettingsWizardDefinition, IHandleSubWizard<CalibrationSettingsUpdateWizardMessage>,
                                             IHandle<INestedSubWizardDoneMessage>, IHandleSubWizard<CalibrationSettingsCorrectionFactorWizardMessage>
    {
        public CalibrationSettingsWizardDefinition(IPinNumberModel model)
                : base(model)
        {
            // Subscribes to receive update, correction factor and done messages; the subscription
            // is removed in the home action cleanup, or by the base when Next leaves the last page.
            EA.Subscribe(this);
        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            // The PIN page comes first with an empty description. The closing calibration page
            // carries the text that Resources.Utils.Translate returns for "WorkshopSettings".
            return MakeWizard()
                .AddPageOfType<PinNumberViewModel>()
                        .WithDescription("")
                    .EndsWithPageOfType<CalibrationSettingsViewModel>()
                        .WithDescription(Resources.Utils.Translate("WorkshopSettings"));
        }

        /// <summary>
        /// The override must keep the base.DoHomeActionCleanup call, because overriding replaces
        /// the base behaviour rather than adding to it.
        /// </summary>
        public override void DoHomeActionCleanup()
        {
            EA.Unsubscribe(this);
            base.DoHomeActionCleanup();
        }

        /// <summary>
        /// None of the three handlers awaits anything or reads cancellationToken; each one finishes
        /// when its synchronous call returns and then hands back Task.CompletedTask.
        /// </summary>
        public Task HandleAsync(
            CalibrationSettingsUpdateWizardMessage message,
            CancellationToken cancellationToken)
        {
            InvokeSubWizard< CalibrationSettingsUpdateWizardDefinition >(this, message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(
            INestedSubWizardDoneMessage message,
            CancellationToken cancellationToken)
        {
            Trace.WriteLine($@"{GetType().Name}.Handle(INestedSubWizardDoneMessage) -> Calling ResumMainWizard()");
            ResumeMainWizard();
            return Task.CompletedTask;
        }

        public Task HandleAsync(
            CalibrationSettingsCorrectionFactorWizardMessage message,
            CancellationToken cancellationToken)
        {
            InvokeSubWizard<CalibrationSettingCorrectionFactorWizardDefinition>(this, message);
            return Task.CompletedTask;
        }
    }
}
