namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces.WizardDefinitions;
    using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
    using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
    using Fenmerex.WP.Common.Attributes;
    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;

    using CommonHelpFile = Fenmerex.WP.Common.XCut.Enum.EnumHelpFileSection;
    using CommonSupportedCountry = Common.XCut.Enum.EnumSupportedCountry;

    /// <summary>
    /// K-Factor Wizard Definition.
    /// </summary>
    [TachoMenu("KFactorTest", ButtonGroup.Group1, "/Images/T5/T5", "svg_k_btn_up", "svg_k_btn_down", "svg_k_btn_disabled", 8)]
    public class KFactorWizardDefinition
        : WizardDefinitionBase
        , IKFactorWizardDefinition
        , Caliburn.Micro.IHandle<InvokeKFactorChainedWizardMessage>
    {
        /// <summary>
        /// Set in InitialisePages, then disposed when a chained re-run is requested; still null
        /// when the request arrives before the pages are built.
        /// </summary>
        private IKFactorModel _model;

        /// <summary>
        /// Initializes a new instance of the <see cref="KFactorWizardDefinition"/> class.
        /// </summary>
        /// <param name="previousDefinition">
        /// Previous definition, as KFactor Wizard MUST be chained to be executed.
        /// </param>
        public KFactorWizardDefinition(WizardDefinitionBase previousDefinition)
            : base(previousDefinition)
        {
            // This class subscribes in the constructor, so it can receive the chained-wizard
            // message before its pages are built.
            EA.Subscribe(this); // Subscribe so as we can receive the wizard done message.
            HelpFileSection = CommonHelpFile.K_FACTOR;
        }

        /// <summary>
        /// Initialises the pages that form part of the KFactor wizard.
        /// </summary>
        /// <returns>The pages from the wizard.</returns>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            this._model = IoC.Get<IKFactorModel>();
            // Only Italian locales turn printing on. WizardCleanup still publishes "off" for every
            // country.
            if (this._model.Locale.CountryId == CommonSupportedCountry.Italy)
            {
                EA.Publish(new DigiPrintEnableMessage(true));
            }
            return
                MakeWizard().WithModelOfType<IKFactorModel>(this._model)
                            .EndsWithPageOfType<KFactorViewModel>()
                            .WithDescription("K-Factor Test");
        }

        /// <summary>
        /// Performs the cleanup code when Home button is clicked.
        /// Allows the main menu to reset itself.
        /// Sets the <see cref="DigiPrintEnableMessage"/> to enable print option.
        /// </summary>
        public override void DoHomeActionCleanup()
        {
            // The print-off message and the unsubscribe have to happen before the base cleanup
            // resets the menu.
            WizardCleanup();
            base.DoHomeActionCleanup();
        }

        /// <summary>
        /// Cleans up the objects
        /// </summary>
        /// <param name="disposeManagedObjects">
        /// The dispose Managed Objects.
        /// </param>
        public override void Dispose(bool disposeManagedObjects)
        {
            // The disposing flag makes repeated calls do nothing, so the unsubscribe runs at most
            // once.
            if (!this.disposing)
            {
                this.disposing = true;

                if (disposeManagedObjects)
                {
                    EA.Unsubscribe(this); // Clean up.
                }
            }
        }

        /// <summary>
        /// WizardCleanup enables print options.
        /// It also unsubscribes the object from the EventAggregator;
        /// </summary>
        private void WizardCleanup()
        {
            EA.Publish(new DigiPrintEnableMessage(false));
            EA.Unsubscribe(this); // Clean up.
        }

        /// <summary>
        /// Handles the <see cref="InvokeKFactorChainedWizardMessage"/>
        /// </summary>
        /// <param name="message">
        /// The message which requests the <see cref="KFactorWizardDefinition"/> be invoked in chained mode.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation Token.
        /// </param>
        /// <returns>
        /// A <see cref="Task"/> representing the received message.
        /// </returns>
        public Task HandleAsync(InvokeKFactorChainedWizardMessage message, CancellationToken cancellationToken)
        {
            // Unsubscribing first stops this instance from also reacting to the chained wizard it
            // is about to start.
            EA.Unsubscribe(this); // Stop subscribing to <see cref="InvokeKFactorChainedWizardMessage"/> now we have received one.
            this._model?.Dispose();

            // The new K-factor wizard is chained to this instance's previous definition rather
            // than to this instance, so chains do not nest deeper with each re-run.
            InvokeChainedWizard<KFactorWizardDefinition>((WizardDefinitionBase)this.PreviousDefinition);
            // Dispose runs after the chained wizard has been invoked, so the previous definition
            // handed over is read before this instance is torn down.
            this.Dispose();
            return Task.CompletedTask;
        }
    }
}
