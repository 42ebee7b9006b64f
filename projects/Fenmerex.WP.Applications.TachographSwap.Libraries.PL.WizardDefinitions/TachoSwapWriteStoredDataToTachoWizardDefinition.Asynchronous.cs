/*
 * Defines a two-page wizard for writing stored data to a tachograph: a page to select which stored
 * data to write, followed by a write-result page, both on an ITachoSwapModel. The root wizard
 * chains into it when it handles the write-stored-data message. Home leaves this wizard for a new
 * root wizard rather than for one of its own pages.
 */
using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces;
using Fenmerex.WP.Applications.TachographSwap.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.TachographSwap.Libraries.PL.Interfaces.WizardDefinitions;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.PL.WizardDefinitions
{
    public class TachoSwapWriteStoredDataToTachoWizardDefinition : WizardDefinitionBase, ITachoSwapWriteStoredDataToTachoWizardDefinition
    {
        public TachoSwapWriteStoredDataToTachoWizardDefinition() : base(null)
        {
        }

        /// <summary>
        /// Takes the definition that chained to it; the root wizard passes itself here.
        /// </summary>
        public TachoSwapWriteStoredDataToTachoWizardDefinition(WizardDefinitionBase previousDefinition) : base(previousDefinition)
        {
        }

        protected override IList<System.Lazy<Frameworks.WizardFramework.Contracts.PL.Pages.Generic.IPageViewModel>> InitialisePages()
        {
            return MakeWizard()
                .WithModelOfType<ITachoSwapModel>()
                .AddPageOfType<SwapSelectDataForWritePageViewModel>()
                    .WithDescription(WPResources.TachoSwap)
                .EndsWithPageOfType<SwapWriteResultPageViewModel>()
                    .WithDescription(WPResources.TachoSwap);
        }

        public override Tuple<IWizardDefinition, Frameworks.WizardFramework.Contracts.PL.Pages.Generic.IPageViewModel> Home(bool homeButtonActionIsLastPageOfPreviousWizard, EnumWizardHomeChainAction enumWizardHomeChnAct)
        {
            // Both arguments are ignored: Home answers with a new TachoSwapRootWizardDefinition
            // and its First page, and that constructor calls EA.Subscribe on the new instance.
            IWizardDefinition newDefinition = new TachoSwapRootWizardDefinition();

            return new Tuple<IWizardDefinition, Frameworks.WizardFramework.Contracts.PL.Pages.Generic.IPageViewModel>(
                newDefinition,
                newDefinition.First);
        }
    }

}
