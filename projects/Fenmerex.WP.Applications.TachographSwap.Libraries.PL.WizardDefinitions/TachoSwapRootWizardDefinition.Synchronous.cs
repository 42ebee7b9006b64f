/*
 * Runs the entry wizard of the tachograph swap flow: three pages over a shared ITachoSwapModel,
 * plus handlers that hand control to the stored-data viewing or writing wizard when their message
 * types arrive. The instance registers itself with EA when it is built and again each time Home
 * runs. The two chained wizards build a fresh instance of this class for their own Home, so
 * control returns here.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.TachographSwap.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Applications.TachographSwap.Libraries.PL.Messages;
using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.PL.WizardDefinitions
{
    public sealed class TachoSwapRootWizardDefinition : WizardDefinitionBase
    {
        /// <summary>
        /// Passing null gives this wizard no previous definition, so it starts any chain.
        /// </summary>
        public TachoSwapRootWizardDefinition()
            : base(null)
        {
            // subscribe to catch internal chained wizard messages through the single instance
            EA.Subscribe(this);
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // Pages run in the order added and end on the read result page; the two swap pages
            // share one description text.
            return MakeWizard()
                    .WithModelOfType<ITachoSwapModel>()
                    .AddPageOfType<TachoSelectViewModel>()
                        .WithDescription(WPResources.TachographSelection)
                    .AddPageOfType<SwapActionPageViewModel>()
                        .WithDescription(WPResources.TachoSwap)
                    .EndsWithPageOfType<SwapReadResultPageViewModel>()
                        .WithDescription(WPResources.TachoSwap);
        }

        public override Tuple<IWizardDefinition, IPageViewModel> Home(bool homeButtonActionIsLastPageOfPreviousWizard, EnumWizardHomeChainAction enumWizardHomeChnAct)
        {
            // The base result is kept and returned unchanged, so Home behaves as the base does
            // apart from the re-subscription below.
            var definition = base.Home(homeButtonActionIsLastPageOfPreviousWizard, enumWizardHomeChnAct);

            // subscribe to catch internal chained wizard messages through the single instance
            EA.Subscribe(this);

            return definition;
        }

        #region Handlers

        public void Handle(InvokeViewStoredDataChainedWizardMessage message)
        {
            // The message content is not read; only its type decides which wizard is chained, with
            // this instance passed along.
            InvokeChainedWizard<TachoSwapViewStoredDataWizardDefinition>(this);
        }

        public void Handle(InvokeWriteStoredDataToTachoChainedWizardMessage message)
        {
            // Same pattern as above, selecting the write wizard instead.
            InvokeChainedWizard<TachoSwapWriteStoredDataToTachoWizardDefinition>(this);
        }

        #endregion
    }
}
