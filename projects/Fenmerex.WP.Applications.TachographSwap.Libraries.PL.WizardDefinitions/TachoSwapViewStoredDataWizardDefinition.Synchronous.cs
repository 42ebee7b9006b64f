/*
 * Shows stored swap data on a single page that pages through the data itself. Next and Previous
 * first ask that page to move within its data, and leave it only when it cannot. Moving past the
 * last data page chains back to the root wizard. Moving before the first, or pressing Home,
 * returns a newly built root wizard at its first page.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces;
using Fenmerex.WP.Applications.TachographSwap.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.TachographSwap.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.PL.WizardDefinitions
{
    public partial class TachoSwapViewStoredDataWizardDefinition : WizardDefinitionBase
    {
        public TachoSwapViewStoredDataWizardDefinition()
            : base(null)
        {
        }

        /// <summary>
        /// Takes the wizard it was chained from as its previous definition.
        /// </summary>
        public TachoSwapViewStoredDataWizardDefinition(WizardDefinitionBase previousDefinition)
            : base(previousDefinition)
        {
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // With only one page, the paging in Next and Previous happens inside that page rather
            // than between wizard pages.
            return MakeWizard()
                .WithModelOfType<ITachoSwapModel>()
                .EndsWithPageOfType<SwapViewStoredDataPageViewModel>()
                .WithDescription(WPResources.TachoSwap);
        }

        /// <summary>
        /// The current page must implement IDataPageViewModel or the cast throws; it is stored in
        /// currentPage before its paging flags are read.
        /// </summary>
        public override Tuple<IWizardDefinition, IPageViewModel> Next()
        {
            // pages are handling viemodel data this wizard shows no data
            Current().Do((definition, page) => currentPage = (IDataPageViewModel)page);

            // move to next data page if possible
            if (currentPage.CanDataPageNext)
            {
                // Returning Current keeps the same wizard and page in view, now on the next data
                // page.
                currentPage.NextDataPage();
                return Current();
            }

            // remove from chain
            InvokeChainedWizard<TachoSwapRootWizardDefinition>(this);
            // Null is returned once control has been handed to a new root wizard.
            return null;
        }

        public override Tuple<IWizardDefinition, IPageViewModel> Previous()
        {
            // pages are handling viemodel data this wizard shows no data
            Current().Do((definition, page) => currentPage = (IDataPageViewModel)page);

            // move to previous data page if possible
            if (currentPage.CanDataPagePrevious)
            {
                currentPage.PreviousDataPage();
                // As in Next, the same page stays in view, now showing the earlier data.
                return Current();
            }

            // At the first data page, going back leads to a new root wizard's first page rather
            // than back along the chain.
            return Home(false);
        }

        /// <summary>
        /// Both arguments are ignored; a new root wizard is built on each call, and its constructor
        /// subscribes it with EA.
        /// </summary>
        public override Tuple<IWizardDefinition, IPageViewModel> Home(bool homeButtonActionIsLastPageOfPreviousWizard, EnumWizardHomeChainAction enumWizardHomeChnAct = default(EnumWizardHomeChainAction))
        {
            IWizardDefinition wizardDef = new TachoSwapRootWizardDefinition();
            return new Tuple<IWizardDefinition, IPageViewModel>(wizardDef, wizardDef.First);
        }
    }
}
