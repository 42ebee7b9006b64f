/*
 * Defines a one-page wizard that shows stored tachograph data. Its Next and Previous step through
 * the data inside that single page instead of moving between wizard pages. When the data can go no
 * further forward, it chains back to the root wizard. When it can go no further back, it goes to a
 * fresh root wizard through Home. Home replaces this wizard with a new
 * TachoSwapRootWizardDefinition, whose constructor calls EA.Subscribe on it.
 */
using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces;
using Fenmerex.WP.Applications.TachographSwap.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.TachographSwap.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using System;
using Fenmerex.WP.Applications.TachographSwap.Libraries.PL.Interfaces.WizardDefinitions;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.PL.WizardDefinitions
{
    public class TachoSwapViewStoredDataWizardDefinition : WizardDefinitionBase, ITachoSwapViewStoredDataWizardDefinition
    {
        /// <summary>
        /// Set from Current() at the start of Next and Previous before it is read.
        /// </summary>
        private IDataPageViewModel currentPage;

        public TachoSwapViewStoredDataWizardDefinition() : base(null)
        {
        }

        public TachoSwapViewStoredDataWizardDefinition(WizardDefinitionBase previousDefinition) : base(previousDefinition)
        {
        }

        protected override System.Collections.Generic.IList<System.Lazy<Frameworks.WizardFramework.Contracts.PL.Pages.Generic.IPageViewModel>> InitialisePages()
        {
            return MakeWizard()
                .WithModelOfType<ITachoSwapModel>()
                .EndsWithPageOfType<SwapViewStoredDataPageViewModel>()
                    .WithDescription(WPResources.TachoSwap);
        }

        public override Tuple<IWizardDefinition, Frameworks.WizardFramework.Contracts.PL.Pages.Generic.IPageViewModel> Next()
        {
            // The explicit cast throws InvalidCastException if the current page does not implement
            // IDataPageViewModel.
            Current().Do(
              (definition, page) => currentPage = (IDataPageViewModel)page
            );

            // While more data remains, the step happens inside the page and the same wizard/page
            // pair is returned, so the wizard itself does not advance.
            if (currentPage.CanDataPageNext)
            {
                currentPage.NextDataPage();

                return Current();
            }

            // At the end of the data, the root wizard is chained with this definition as its
            // predecessor, and null is returned in place of a wizard/page pair.
            InvokeChainedWizard<TachoSwapRootWizardDefinition>(this);


            return null;
        }

        public override Tuple<IWizardDefinition, Frameworks.WizardFramework.Contracts.PL.Pages.Generic.IPageViewModel> Previous()
        {
            Current().Do(
                (definition, page) => currentPage = (IDataPageViewModel)page
            );

            if (currentPage.CanDataPagePrevious)
            {
                currentPage.PreviousDataPage();

                return Current();
            }

            // Relies on the default ClearWizardHistory action of the Home override below.
            return Home(false);
        }

        public override Tuple<IWizardDefinition, Frameworks.WizardFramework.Contracts.PL.Pages.Generic.IPageViewModel> Home(bool homeButtonActionIsLastPageOfPreviousWizard, EnumWizardHomeChainAction enumWizardHomeChnAct = EnumWizardHomeChainAction.ClearWizardHistory)
        {
            // Both arguments are ignored, and a new root definition is built and paired with its
            // First page.
            IWizardDefinition newDefinition = new TachoSwapRootWizardDefinition();

            return new Tuple<IWizardDefinition, Frameworks.WizardFramework.Contracts.PL.Pages.Generic.IPageViewModel>(
                newDefinition,
                newDefinition.First);

        }
    }
}
