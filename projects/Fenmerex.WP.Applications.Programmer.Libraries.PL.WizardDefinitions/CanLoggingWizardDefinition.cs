/*
 * Builds the CAN logging wizard, which CanBusDataTestWizardDefinition opens as a chained wizard.
 * Its CanLoggingViewModel page is followed by CanLoggingConfigViewModel, on a model named only by
 * the type CanLoggingModel. Keyboard requests open the keypad sub-wizard. Home always targets this
 * wizard's own start, whatever the caller asks. Dispose unsubscribes from EA once, guarded by the
 * disposing flag.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Unity;


namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    public class CanLoggingWizardDefinition : ChainableWizardDefinitionBase<ChainNextWizardMessage>,
        IHandle<ISubWizardDoneMessage>, IHandleSubWizard<InvokeKeyboardSubWizardMessage>
    {
        public CanLoggingWizardDefinition(WizardDefinitionBase previousDefinition)
            : base(previousDefinition)
        {
            HelpFileSection = Common.XCut.Enum.EnumHelpFileSection.Bluetooth;
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // No instance is chosen here, unlike the bench test and CAN bus wizards; only the
            // model type is given.
            var wizard = MakeWizard().WithModelOfType<CanLoggingModel>();


            wizard =
                wizard.AddPageOfType<CanLoggingViewModel>().WithDescription("");

            // The config page is the last page, reached after the logging page.
            return wizard.EndsWithPageOfType<CanLoggingConfigViewModel>().WithDescription(string.Empty);
        }

        public override void Dispose(bool disposeManagedObjects)
        {
            if (!disposing)
            {
                disposing = true;
                EA.Unsubscribe(this);
            }
        }

        /// <summary>
        /// The enumWizardHomeChnAct argument is ignored, and every call passes GoToHomeOfThisWizard
        /// to the base. homeButtonActionIsLastPageOfPreviousWizard is passed through unchanged.
        /// </summary>
        public override Tuple<IWizardDefinition, IPageViewModel> Home(bool homeButtonActionIsLastPageOfPreviousWizard,
            EnumWizardHomeChainAction enumWizardHomeChnAct)
        {
            return base.Home(homeButtonActionIsLastPageOfPreviousWizard, EnumWizardHomeChainAction.GoToHomeOfThisWizard);
        }

        /// <summary>
        /// Completes without doing anything, so a done message does not call ResumeMainWizard in
        /// this wizard.
        /// </summary>
        public Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Opens the keypad sub-wizard directly, without setting the help section on the parameter
        /// the way CanBusDataTestWizardDefinition does.
        /// </summary>
        public Task HandleAsync(InvokeKeyboardSubWizardMessage message, CancellationToken cancellationToken)
        {
            InvokeSubWizard<KeypadSubWizardDefintion>(this, message);
            return Task.CompletedTask;
        }
    }
}
