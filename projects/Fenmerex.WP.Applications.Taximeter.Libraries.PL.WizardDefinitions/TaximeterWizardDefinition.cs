namespace Fenmerex.WP.Applications.Taximeter.Libraries.PL.WizardDefinitions
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading;
    using System.Threading.Tasks;

    using Caliburn.Micro;

    using Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.Taximeter.Libraries.PL.Messages;
    using Fenmerex.WP.Applications.Taximeter.Libraries.PL.ViewModels.Pages;
    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;

    /// <summary>
    /// The taximeter wizard definition.
    /// </summary>
    public sealed class TaximeterWizardDefinition : WizardDefinitionBase, 
        IDefaultWizardDefinition, 
        IHandleSubWizard<InvokeKeyboardSubWizardMessage>, 
        IHandle<InvokeKeyboardSubWizardMessage>, 
        IHandle<ISubWizardDoneMessage>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TaximeterWizardDefinition"/> class.
        /// </summary>
        public TaximeterWizardDefinition()
            : base(null)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// The implementation must initialise the IPageViewModels for each step (page) in the wizard.
        /// This can/should be done lazily to improve the applications' startup time.
        /// </summary>
        /// <returns>
        /// The list.
        /// </returns>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // Subscribing here rather than in the constructor ties message handling to page setup;
            // DoHomeActionCleanup undoes it, so each initialisation must be paired with that
            // cleanup or the instance stays subscribed.
            EA.Subscribe(this);

            // Page order is the order the operator walks through: factor entry, vehicle
            // identifiers, factor correction, tariff selection, tariff entry, then measurements as
            // the final page.
            return
                MakeWizard().WithModelOfType<ITaximeterModel>().AddPageOfType<TaximeterEnterLFactorViewModel>()
                    .WithDescription(
                        string.Empty).AddPageOfType<TaximeterEnterVinVrnViewModel>().WithDescription(
                            string.Empty).AddPageOfType<TaximeterCorrectingLFactorViewModel>().WithDescription(
                                string.Empty).AddPageOfType<TaximeterSelectTariffsViewModel>().WithDescription(
                                    string.Empty).AddPageOfType<TaximeterEnterTariffsViewModel>().WithDescription(
                                        string.Empty).EndsWithPageOfType<TaximeterMeasurementsViewModel>().WithDescription(
                                            "TaximeterMeasurementsViewModel");
        }

        /// <summary>
        /// Handles the specified message.
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        public Task HandleAsync(InvokeKeyboardSubWizardMessage message, CancellationToken cancellationToken)
        {
            // The message is passed on unchanged, so the keypad step works on the same model the
            // page sent and reads the help section the sender set.
            InvokeSubWizard<KeypadSubWizardDefintion>(this, message);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Handles the specified message.
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        public Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
        {
            Trace.WriteLine("Resuming Main Wizard");
            // Any sub-wizard completion resumes this wizard, since the handler does not check
            // which sub-wizard finished.
            ResumeMainWizard();
            return Task.CompletedTask;
        }

        /// <summary>
        /// The do home action cleanup.
        /// </summary>
        public override void DoHomeActionCleanup()
        {
            // Unsubscribe before base cleanup so no keypad or completion message reaches this
            // instance while it is being torn down.
            EA.Unsubscribe(this);
            base.DoHomeActionCleanup();
        }

        #endregion
    }
}
