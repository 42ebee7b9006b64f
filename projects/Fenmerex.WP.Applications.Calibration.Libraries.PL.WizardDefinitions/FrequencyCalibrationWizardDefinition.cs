namespace Fenmerex.WP.Applications.Calibration.Libraries.PL.WizardDefinitions.MK
{
    using Messages;
    using Fenmerex.WP.Applications.Calibration.Libraries.BL.Interfaces;
    using Fenmerex.WP.Applications.Calibration.Libraries.BL.Interfaces;
    using Fenmerex.WP.Applications.Calibration.Libraries.PL.ViewModels.Pages.MKIII;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
    using System;
    using System.Collections.Generic;

    using Caliburn.Micro;
    using Common.Helpers.CaliburnMicroExtensions;



    /// <summary>
    /// This is the class that should be used by plugin developers
    /// to create a wizard that can be plugged into the main
    /// wizard framework.
    /// </summary>
    [CalibrationMenu("Calibration", ButtonGroup.BottomLeft, "/Images/T5/T5", "read_btn_up", "read_btn_down", "read_btn_disabled", 2)]
    public class FrequencyCalibrationWizardDefinition : WizardDefinitionBase, IHandle<InvokeKeyboardSubWizardMessage>, IHandle<ISubWizardDoneMessage>
    {
        #region Constructors

        /// <summary>
        /// Takes the definition that was active before this one, so the base class can keep track
        /// of the wizard this one was opened from.
        /// </summary>
        public FrequencyCalibrationWizardDefinition(WizardDefinitionBase previousDefinition)
            : base(previousDefinition)
        {
            // Subscribes in the constructor so that keypad requests and sub-wizard completion
            // messages reach this definition while it is running.
            EA.Subscribe(this);
        }

        #endregion

        #region Overrides of WizardDefinitionBase

        /// <summary>
        /// This is where the page options for the wizard should
        /// be defined.
        /// </summary>
        /// <returns>
        ///   An ordered list of page option defintions for the wizard.
        /// </returns>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // The order of the pages here sets the order the user sees: run the calibration, then
            // the results, then the confirmation page that ends the wizard. All three pages use
            // the single IFrequencyCalibrationModel.
            return MakeWizard()
                .WithModelOfType<IFrequencyCalibrationModel>()
                .AddPageOfType<FrequencyCalibrationViewModel>()
                .WithDescription(Resources.Properties.WPResources.Calibration)

                .AddPageOfType<FrequencyCalibrationResultsViewModel>()
                .WithDescription(Resources.Properties.WPResources.Calibration)
            
                .EndsWithPageOfType<FrequencyCalibrationConfirmationViewModel>()
                .WithDescription(Resources.Properties.WPResources.Calibration);
        }

        /// <summary>
        /// A page asks for on-screen input by publishing this message. The keypad then runs as a
        /// sub-wizard, and the message is passed through as its model.
        /// </summary>
        public System.Threading.Tasks.Task HandleAsync(InvokeKeyboardSubWizardMessage message, System.Threading.CancellationToken cancellationToken)
        {
            InvokeSubWizard<KeypadSubWizardDefintion>(this, message);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// This handles any ISubWizardDoneMessage, whichever sub-wizard sent it, and always resumes
        /// this wizard.
        /// </summary>
        public System.Threading.Tasks.Task HandleAsync(ISubWizardDoneMessage message, System.Threading.CancellationToken cancellationToken)
        {
            ResumeMainWizard();
            return System.Threading.Tasks.Task.CompletedTask;
        }
        #endregion
    }

    /// <summary>
    /// This shares the menu group, image path and button images with the calibration entry, and
    /// only the first argument differs.
    /// </summary>
    [CalibrationMenu("SoftwareVersion", ButtonGroup.BottomLeft, "/Images/T5/T5", "read_btn_up", "read_btn_down", "read_btn_disabled", 2)]
    public class FirmwareVerificationWizardDefinition : WizardDefinitionBase
    {
        #region Constructors
        public FirmwareVerificationWizardDefinition(WizardDefinitionBase previousDefinition)
            : base(previousDefinition)
        {
            
        }
        #endregion


        #region Overrides of WizardDefinitionBase

        /// <summary>
        /// This is where the page options for the wizard should
        /// be defined.
        /// </summary>
        /// <returns>
        ///   An ordered list of page option defintions for the wizard.
        /// </returns>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // This is a single-page wizard, so its only page is also the one that ends it.
            return MakeWizard()
                .WithModelOfType<IFirmwareVerificationModel>()
                .EndsWithPageOfType<FirmwareVerificationViewModel>()
                .WithDescription(Resources.Properties.WPResources.SoftwareVersion);
        }
        #endregion

    }
}
