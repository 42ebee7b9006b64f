/*
 * Defines a two-page wizard over an ICrossReferenceModel: a search page where a part number is
 * entered, then a final page listing compatible parts. InitialisePages builds the page list with
 * the base class's fluent builder and returns the pages as lazily created view models.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.CrossReference.BL.Interfaces.Models;
using Fenmerex.WP.Applications.CrossReference.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;

namespace Fenmerex.WP.Applications.CrossReference.Libraries.PL.WizardDefinitions
{
    public sealed class CrossReferenceWizardDefinition :
        WizardDefinitionBase,
        IDefaultWizardDefinition
    {
        public CrossReferenceWizardDefinition()
            : base(null)
        {
        }

        #region Protected Methods

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            // Pages appear in the order they are chained, and each WithDescription sets the text
            // shown for the page chained just before it.
            return MakeWizard()
                .WithModelOfType<ICrossReferenceModel>()
                .AddPageOfType<PageSearchForPartsViewModel>()
                    .WithDescription("Please enter the QUARIREX or Continental Part Number")
                .EndsWithPageOfType<PageFoundPartsViewModel>()
                    .WithDescription("Here are the Fenmerex compatible parts");
        }

        #endregion
    }
}
