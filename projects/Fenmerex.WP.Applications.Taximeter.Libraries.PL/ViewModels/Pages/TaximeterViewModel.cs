/*
 * Builds the wizard page view model for the taximeter screen: the constructor takes its
 * description text from the shared resources and sets the inherited navigation flags so that
 * finishing is the only enabled action.
 */
using Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Taximeter.Libraries.PL.Interfaces.ViewModel;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Taximeter.Libraries.PL.ViewModels.Pages
{
    /// <summary>
    /// Taximeter ViewModel class.
    /// </summary>
    public sealed class TaximeterViewModel : PageViewModel, ITaximeterViewModel
    {
        #region Public Properties

        public string PleaseRemoveThisReallyLongProperty { get; set; }

        #endregion

        #region CTOR

        /// <summary>
        /// CTOR for Taximeter ViewModel.
        /// </summary>
        public TaximeterViewModel(ITaximeterModel model)
        {
            PleaseRemoveThisReallyLongProperty = "REMOVE ME!!";

            // The text comes from the resource class rather than a literal, so it follows the
            // resource lookup.
            this.Description = WPResources.Taximeter;

            // Previous, next and help are all turned off while finish stays on.
            CanPrevious = false;
            CanNext = false;
            CanFinish = true;
            CanHelp = false;
        }

        #endregion
    }
}
