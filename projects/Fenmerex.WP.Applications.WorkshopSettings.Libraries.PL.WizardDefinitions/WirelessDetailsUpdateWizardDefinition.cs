/*
 * Defines a one-page sub-wizard for wireless details, built around an IWirelessDetailsModel handed
 * in through the constructor and passed straight to the base class.
 */
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces.WizardDefinitions;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using System;
using System.Collections.Generic;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.WizardDefinitions
{
    public class WirelessDetailsUpdateWizardDefinition
        : SubWizardDefinitionBase<IWirelessDetailsModel>
        , IWirelessDetailsUpdateWizardDefinition
    {
        #region Ctor
        /// <summary>
        /// The model goes directly to SubWizardDefinitionBase, and this class keeps no field of its
        /// own for it.
        /// </summary>
        public WirelessDetailsUpdateWizardDefinition(IWirelessDetailsModel model)
            : base(model)
        {
        }
        #endregion
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // Because EndsWithPageOfType has no AddPageOfType before it,
            // WirelessDetailsUpdateViewModel is both the first and the last page, and its
            // description is an empty string.
            return MakeWizard()
                .EndsWithPageOfType<WirelessDetailsUpdateViewModel>().WithDescription("");
        }
    }
}
