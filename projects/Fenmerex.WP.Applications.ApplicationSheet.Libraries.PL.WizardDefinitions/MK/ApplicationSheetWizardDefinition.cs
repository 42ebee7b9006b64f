/*
 * Defines the ApplicationSheet wizard: a chainable wizard definition backed by an
 * IApplicationSheetModel, whose pages run from sheet-type selection through manufacturer and
 * vehicle choice to a PDF sheet page. The instance subscribes to EA when constructed and handles
 * wizard-finished and error-description messages. Its home handling forces landscape only when the
 * wizard is on its first page.
 */
namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.PL.WizardDefinitions.MK
{
	#region Using headers

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading;
    using System.Threading.Tasks;
    using Caliburn.Micro;
    using Fenmerex.WP.Applications.ApplicationSheet.Libraries.BL.Models;
    using Fenmerex.WP.Applications.ApplicationSheet.Libraries.PL.ViewModels.Pages.MKIII;
    using Fenmerex.WP.Applications.SensorTest.BL.Interfaces.Messages;
    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
    using Fenmerex.WP.Common.Services.Libraries.ScreenOrientationListener;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
    using Fenmerex.WP.Resources.Properties;

    #endregion
  
	/// <summary>
	/// Wizard definition class to initiialiaze the ApplicationSheet wizards
	/// </summary>
    public class ApplicationSheetWizardDefinition : ChainableWizardDefinitionBase<IApplicationSheetChainNextWizardMessage>, IDefaultWizardDefinition,
        IHandle<WizardFinishedMessage>, IHandle<ErrorDescriptionMessage>
    {
        /// <summary>
        /// Creates a new Instance of the wizard definition
        /// </summary>
        #region Ctor's, Dtor
        public ApplicationSheetWizardDefinition()
            : base(null)
        {
            // Passes this instance to EA at construction, and the two HandleAsync methods below
            // are the IHandle implementations for the message types the class declares.
            EA.Subscribe(this);
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Method for creation of a Wizard model 
        /// </summary>
        /// <returns></returns>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // The builder takes the model type first and then the pages in call order, with
            // EndsWithPageOfType naming the PDF sheet page as the last one; only that page gets an
            // empty description rather than a resource string.
            return
                WizardDefinitionBase.MakeWizard()

                .WithModelOfType<IApplicationSheetModel>()

                .AddPageOfType<ApplicationSheetTypeSelectionViewModel>().WithDescription(WPResources.WPApplicationSheetType)

                .AddPageOfType<ManufacturerSelectionViewModel>().WithDescription(WPResources.ChooseManufacturer)

                .AddPageOfType<VehicleSelectionViewModel>().WithDescription(WPResources.ChooseModel)

                .EndsWithPageOfType<PDFSheetViewModel>().WithDescription("");         
        }

        public Task HandleAsync(WizardFinishedMessage msg, CancellationToken cancellationToken)
        {
            // Completes at once without reading the message, so nothing happens when the wizard
            // finishes.
            return Task.CompletedTask;
        }
        public Task HandleAsync(ErrorDescriptionMessage message, CancellationToken cancellationToken)
        {
            // Writes the exception message, inner message and stack trace between two separator
            // lines; Debug.WriteLine calls are dropped in builds without the DEBUG symbol, so
            // release builds log nothing here.
            Debug.WriteLine("==================================");
            Debug.WriteLine("Error Description Message Caught: ");
            Debug.WriteLine(message.ExceptionMessage);
            Debug.WriteLine(message.ExceptionInnerMessage);
            Debug.WriteLine(message.ExceptionStackTrace);
            Debug.WriteLine("==================================");
            return Task.CompletedTask;
        }
        #endregion

        #region Private Methods
        protected override Tuple<IWizardDefinition, IPageViewModel> HomeCore(EnumHomeButtonAction action, bool originator, IWizardDefinition homeChainPredessor, EnumWizardHomeChainAction enumWizardHomeChnAct)
        {
            // Only on the first page (index 0) is the display reset to landscape before the base
            // home handling runs.
            if(CurrentPageIndex == 0)
            {
                DisplayManager.ResetToLandscape();
            }

            // The incoming predecessor and chain action are not forwarded: the base always
            // receives null and the zero value of EnumWizardHomeChainAction.
            return base.HomeCore(action, originator, null, 0);
        }
        #endregion

    }
}
