namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using System.Threading.Tasks;

	using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
	using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
	using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
	using Fenmerex.WP.Common.Attributes;
	using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
	using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
	using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
	using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
	using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
	using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
	using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
	using CommonHelpFile = Fenmerex.WP.Common.XCut.Enum.EnumHelpFileSection;

    /// <summary>
    /// France / Italy '1,000 Meter Test' Rolling Road Wizard Definition.
    /// </summary>
    [TachographWizardInfo(Country = "France;Italy;Spain",IsDigital = true)]
    [TachoMenu("OneThousandMeterTestRR", ButtonGroup.Group2, "/Images/T5/T5", "svg_rr_btn_up", "svg_rr_btn_down", "svg_rr_btn_disabled", 3, "FRANCEITALYTESTSELECTION")]
    public sealed class OneThousandMeterTestFranceItalyRollingRoadWizardDefinition 
        : WizardDefinitionBase
          , IHandleSubWizard<LFactorSubWizardRequestedMessage>
          , Caliburn.Micro.IHandle<ISubWizardDoneMessage>
    {
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="OneThousandMeterTestFranceItalyRollingRoadWizardDefinition"/> class.
		/// </summary>
		/// <param name="previousDefinition">
		/// The previous definition.
		/// </param>
		public OneThousandMeterTestFranceItalyRollingRoadWizardDefinition(WizardDefinitionBase previousDefinition)
            : base(previousDefinition)
		{
            // This class subscribes in the constructor so it receives both L-factor requests and
            // sub-wizard completion.
            EA.Subscribe(this); // Subscribe so as we can receive the wizard done message.
            HelpFileSection = CommonHelpFile.ODO_RR;
        }
        #endregion

        /// <inheritdoc/>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // The accept-L-factor page comes before the rolling-road test page. That page can
            // request the manual-entry sub-wizard, and the done handler below resumes this wizard.
            return
                MakeWizard().WithModelOfType<IOneThousandMeterTestFranceItalyPortugalRollingRoadModel>()
                            .AddPageOfType<OneThousandMeterTestAcceptLFactorViewModel>()
                            .WithDescription(string.Empty)
                            .EndsWithPageOfType<OneThousandMeterTestFranceItalyPortugalRollingRoadViewModel>()
                            .WithDescription(string.Empty);
        }

        /// <summary>
        /// Handles the <see cref="LFactorSubWizardRequestedMessage"/>
        /// </summary>
        /// <param name="message">The message</param>
        /// <param name="cancellationToken">The cancellation Token.</param>
        /// <returns>A <see cref="Task"/> representing the received message.</returns>
        /// <remarks>
        /// The manual input of L factor is required
        /// </remarks>
        public Task HandleAsync(LFactorSubWizardRequestedMessage message, CancellationToken cancellationToken)
        {
            // Opens manual L-factor entry. The message is passed along so the sub-wizard can be
            // set up from it.
            this.InvokeSubWizard<ManualLFactorEntryWizardDefinition>(message);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Handles the <see cref="ISubWizardDoneMessage"/>.
        /// </summary>
        /// <param name="message">The message</param>
        /// <param name="cancellationToken">The cancellation Token.</param>
        /// <returns>A <see cref="Task"/> representing the received message.</returns>
        public Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
        {
            // Goes back to the page that was showing before the L-factor sub-wizard opened.
            ResumeMainWizard();
            return Task.CompletedTask;
        }
    }
}
