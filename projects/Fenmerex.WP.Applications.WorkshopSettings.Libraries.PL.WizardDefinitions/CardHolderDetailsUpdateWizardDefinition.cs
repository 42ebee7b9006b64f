/*
 * Defines a one-page sub-wizard showing CardHolderDetailsViewModel for an IPinNumberStorageModel.
 * PinNumberStorageWizardDefinition opens it through InvokeSubWizard when a
 * CardHolderDetailsUpdateWizardMessage arrives. Beyond its base class, it declares no
 * wizard-definition interface of its own.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.WizardDefinitions
{
    public class CardHolderDetailsUpdateWizardDefinition : SubWizardDefinitionBase<IPinNumberStorageModel>
    {
        public CardHolderDetailsUpdateWizardDefinition(IPinNumberStorageModel model) : base(model)
        {
        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            return MakeWizard()
                    .EndsWithPageOfType<CardHolderDetailsViewModel>()
                        .WithDescription("");
        }
    }
}
