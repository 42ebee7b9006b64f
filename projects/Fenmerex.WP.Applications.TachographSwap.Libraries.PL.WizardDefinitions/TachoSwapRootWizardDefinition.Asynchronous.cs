/*
 * Defines the top-level tachograph swap wizard: three pages for tachograph selection, the swap
 * action and a read result, all built on an ITachoSwapModel. It also implements Caliburn.Micro
 * IHandle for two messages. Each handler chains into a separate wizard, one for viewing stored
 * data and one for writing stored data to a tachograph, and passes itself as the previous
 * definition. The instance is passed to EA.Subscribe both when it is constructed and each time
 * Home is taken.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.TachographSwap.Libraries.PL.Messages;
using Fenmerex.WP.Applications.TachographSwap.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces;
using Fenmerex.WP.Applications.TachographSwap.Libraries.PL.Interfaces.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.PL.WizardDefinitions
{
    public sealed class TachoSwapRootWizardDefinition : WizardDefinitionBase, IDefaultWizardDefinition, ITachoSwapRootWizardDefinition,
        IHandle<InvokeViewStoredDataChainedWizardMessage>, 
        IHandle<InvokeWriteStoredDataToTachoChainedWizardMessage>

    {
        /// <summary>
        /// Passes null to the base, whereas the chained definitions pass the definition that
        /// invoked them.
        /// </summary>
        public TachoSwapRootWizardDefinition()
            : base(null)
        {
            EA.Subscribe(this);
        }

        protected override IList<System.Lazy<Frameworks.WizardFramework.Contracts.PL.Pages.Generic.IPageViewModel>> InitialisePages()
        {
            // Pages are listed in the order they are shown, and the read-result page is the last
            // one.
            return MakeWizard()
                .WithModelOfType<ITachoSwapModel>()
                .AddPageOfType<TachoSelectViewModel>()
                    .WithDescription(WPResources.TachographSelection)
                .AddPageOfType<SwapActionPageViewModel>()
                    .WithDescription(WPResources.TachoSwap)
                .EndsWithPageOfType<SwapReadResultPageViewModel>()
                    .WithDescription(WPResources.TachoSwap);
        }

        public override System.Tuple<IWizardDefinition, Frameworks.WizardFramework.Contracts.PL.Pages.Generic.IPageViewModel> Home(bool homeButtonActionIsLastPageOfPreviousWizard, Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums.EnumWizardHomeChainAction enumWizardHomeChnAct)
        {
            System.Tuple<IWizardDefinition, Frameworks.WizardFramework.Contracts.PL.Pages.Generic.IPageViewModel> retValue = base.Home(homeButtonActionIsLastPageOfPreviousWizard, enumWizardHomeChnAct);

            // Subscribe is called again after base.Home has run, and the base result is returned
            // unchanged.
            EA.Subscribe(this);

            return retValue;
        }

        public Task HandleAsync(InvokeViewStoredDataChainedWizardMessage message, CancellationToken cancellationToken)
        {
            // Chains to the view-stored-data wizard synchronously and returns an already completed
            // task, so there is nothing for the caller to await.
            InvokeChainedWizard<TachoSwapViewStoredDataWizardDefinition>(this);

            return Task.CompletedTask;
        }

        public Task HandleAsync(InvokeWriteStoredDataToTachoChainedWizardMessage message, CancellationToken cancellationToken)
        {
            // Same pattern as the other handler, but it chains to the wizard that writes stored
            // data back to a tachograph.
            InvokeChainedWizard<TachoSwapWriteStoredDataToTachoWizardDefinition>(this);

            return Task.CompletedTask;
        }
    }
}
