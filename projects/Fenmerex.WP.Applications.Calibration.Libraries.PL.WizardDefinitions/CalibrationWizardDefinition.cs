/*
 * Defines the default calibration wizard: a single-page flow that uses an ICalibrationModel and
 * ends on CalibrationViewModel. The constructor calls EA.Subscribe with the instance, and the two
 * HandleAsync methods take wizard-finished and error-description messages. Finishing is
 * acknowledged without any action, while error details are only written to debug output.
 */
namespace Fenmerex.WP.Applications.Calibration.Libraries.PL.WizardDefinitions.MK
{
    using System.Collections.Generic;
    using Fenmerex.WP.Applications.Calibration.BL.Interfaces.Messages;
    using Fenmerex.WP.Applications.Calibration.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.Calibration.Libraries.PL.ViewModels.Pages.MKIII;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
    using Common.XCut.Enum;
    using Caliburn.Micro;
    using Common.Helpers.CaliburnMicroExtensions;

    /// <summary>
    /// Implementing IDefaultWizardDefinition lets the plugin bootstrapper register this type as the
    /// default definition. Chaining messages for it are typed as
    /// ICalibrationChainNextWizardMessage.
    /// </summary>
    public class CalibrationWizardDefinition : ChainableWizardDefinitionBase<ICalibrationChainNextWizardMessage>,
                                               IDefaultWizardDefinition, 
                                               IHandle<Frameworks.WizardFramework.Libraries.Messages.WizardFinishedMessage>,
                                               IHandle<Frameworks.WizardFramework.Libraries.Messages.ErrorDescriptionMessage>
    {
        #region Constructors

        public CalibrationWizardDefinition()
            :base(null)
        {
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
        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            // No page is added before EndsWithPageOfType, so the resulting list holds exactly one
            // page, CalibrationViewModel, described with the Calibration resource string.
            return
                MakeWizard()
                    .WithModelOfType<ICalibrationModel>()

                    .EndsWithPageOfType<CalibrationViewModel>()
                        .WithDescription(Resources.Properties.WPResources.Calibration);
        }


        public System.Threading.Tasks.Task HandleAsync(Frameworks.WizardFramework.Libraries.Messages.WizardFinishedMessage msg, System.Threading.CancellationToken cancellationToken)
        {
            // Nothing is done when the wizard finishes, and an already completed task is returned,
            // so the caller never waits on this handler.
            return System.Threading.Tasks.Task.CompletedTask;
        }
        #endregion

        #region Implementation of IHandle<ErrorDescriptionMessage>

        /// <summary>
        /// Handles the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        public System.Threading.Tasks.Task HandleAsync(Frameworks.WizardFramework.Libraries.Messages.ErrorDescriptionMessage message, System.Threading.CancellationToken cancellationToken)
        {
            // Debug.WriteLine is compiled only when DEBUG is defined, so in release builds this
            // handler writes nothing and just returns.
            System.Diagnostics.Debug.WriteLine("==================================");
            System.Diagnostics.Debug.WriteLine( "Error Description Message Caught: ");
            // The message, inner message and stack trace are written in that order between the two
            // separator lines.
            System.Diagnostics.Debug.WriteLine(message.ExceptionMessage);
            System.Diagnostics.Debug.WriteLine(message.ExceptionInnerMessage);
            System.Diagnostics.Debug.WriteLine(message.ExceptionStackTrace);
            System.Diagnostics.Debug.WriteLine("==================================");
            // The error is not rethrown or shown here, and the handler completes at once.
            return System.Threading.Tasks.Task.CompletedTask;
        }
        #endregion
    }
}
