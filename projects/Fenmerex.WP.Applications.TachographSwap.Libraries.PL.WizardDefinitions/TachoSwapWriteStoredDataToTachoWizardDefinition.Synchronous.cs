/*
 * Defines a two-page wizard over the shared ITachoSwapModel: first choose stored data to write,
 * then show the write result. It keeps the base Next and Previous behaviour and overrides only
 * Home, which returns a newly built root wizard at its first page.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces;
using Fenmerex.WP.Applications.TachographSwap.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.PL.WizardDefinitions
{
    public class TachoSwapWriteStoredDataToTachoWizardDefinition : WizardDefinitionBase
    {
        public TachoSwapWriteStoredDataToTachoWizardDefinition()
            : base(null)
        {
        }

        /// <summary>
        /// Takes the wizard it was chained from as its previous definition.
        /// </summary>
        public TachoSwapWriteStoredDataToTachoWizardDefinition(WizardDefinitionBase previousDefinition)
            : base(previousDefinition)
        {
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            return MakeWizard()
                .WithModelOfType<ITachoSwapModel>()
                .AddPageOfType<SwapSelectDataForWritePageViewModel>()
                    .WithDescription(WPResources.TachoSwap)
                .EndsWithPageOfType<SwapWriteResultPageViewModel>()
                    .WithDescription(WPResources.TachoSwap);
        }

        /// <summary>
        /// Both arguments are ignored; the new root wizard's constructor registers it with EA, so
        /// its chained-wizard handlers can run again, and its first page is shown.
        /// </summary>
        public override Tuple<IWizardDefinition, IPageViewModel> Home(bool homeButtonActionIsLastPageOfPreviousWizard, EnumWizardHomeChainAction enumWizardHomeChnAct)
        {
            IWizardDefinition wizardDef = new TachoSwapRootWizardDefinition();
            return new Tuple<IWizardDefinition, IPageViewModel>(wizardDef, wizardDef.First);
        }
    }
}
