/*
 * Wizard page view model whose constructor keeps the injected model and sets the page description
 * and home-button action. Populate then blocks moving forward or back and refreshes the parent.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Diagnostics.Libraries.PL.Interfaces;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;

namespace Fenmerex.WP.Applications.Diagnostics.Libraries.PL.ViewModels.Pages
{
    /// <summary>
    /// Page with no actions of its own; population disables both wizard navigation buttons.
    /// </summary>
    public class CardAndVuDownloadViewModel : PageViewModel, ICardAndVuDownloadViewModel
    {
        private ICardAndVuDownloadModel _model;

        public CardAndVuDownloadViewModel(ICardAndVuDownloadModel model)
        {
            _model = model;
            // The description is a literal string here, unlike pages that read it from
            // WPResources.
            base.Description = "Card and VU download tool";
            HomeButtonAction = EnumHomeButtonAction.DiagnosticsChain;
        }

        public override void Populate()
        {
            CanNext = false;
            CanPrevious = false;
            // Both flags are false before the refresh runs, so the parent sees them already
            // cleared.
            ParentRefresh();
        }
    }
}
